// Stand-in for the engine's RectTransform: a Transform with anchors, pivot and size for UI layout.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal = 0,
            Vertical = 1
        }

        RectTransform()
        {
        }

        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100f, 100f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        // The pivot's position relative to the anchor reference point in the parent rectangle.
        public Vector2 anchoredPosition
        {
            get
            {
                Vector3 p = localPosition;
                Vector2 r = AnchorReference();
                return new Vector2(p.x - r.x, p.y - r.y);
            }
            set
            {
                Vector2 r = AnchorReference();
                localPosition = new Vector3(value.x + r.x, value.y + r.y, localPosition.z);
            }
        }

        // The rectangle in local space, around the pivot.
        public Rect rect
        {
            get
            {
                Vector2 size = Size();
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }

        // Makes the size along the axis the given value, keeping the anchors.
        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            int i = (int)axis;
            Vector2 delta = sizeDelta;
            delta[i] = size - ParentSize()[i] * (anchorMax[i] - anchorMin[i]);
            sizeDelta = delta;
        }

        Vector2 ParentSize()
        {
            RectTransform p = parent as RectTransform;
            return p == null ? Vector2.zero : p.Size();
        }

        Vector2 Size()
        {
            Vector2 ps = ParentSize();
            return new Vector2(sizeDelta.x + ps.x * (anchorMax.x - anchorMin.x), sizeDelta.y + ps.y * (anchorMax.y - anchorMin.y));
        }

        Vector2 AnchorReference()
        {
            RectTransform p = parent as RectTransform;
            if (p == null)
                return Vector2.zero;
            Rect pr = p.rect;
            float ax = Mathf.Lerp(anchorMin.x, anchorMax.x, pivot.x);
            float ay = Mathf.Lerp(anchorMin.y, anchorMax.y, pivot.y);
            return new Vector2(pr.x + pr.width * ax, pr.y + pr.height * ay);
        }
    }
}
