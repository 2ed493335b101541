// Stand-in for the engine's Camera: the main camera look-up and real viewport projections (no rendering).
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        float fixedAspect = -1f;

        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;

        // The enabled camera on a live object tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.enabled && c.CompareTag("MainCamera"))
                        return c;
                return null;
            }
        }

        // Width over height; the screen's unless set.
        public float aspect
        {
            get
            {
                if (fixedAspect > 0f)
                    return fixedAspect;
                return Screen.height > 0 ? (float)Screen.width / Screen.height : 16f / 9f;
            }
            set { fixedAspect = value; }
        }

        // Half the view's height and width at one unit in front of the camera.
        float HalfHeight
        {
            get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }
        }

        // A ray from the camera through a viewport point (0,0 bottom left, 1,1 top right).
        public Ray ViewportPointToRay(Vector3 position)
        {
            Transform t = transform;
            float px = (position.x - 0.5f) * 2f;
            float py = (position.y - 0.5f) * 2f;
            if (orthographic)
            {
                Vector3 offset = t.right * (px * orthographicSize * aspect) + t.up * (py * orthographicSize);
                return new Ray(t.position + offset, t.forward);
            }
            float hh = HalfHeight;
            Vector3 local = new Vector3(px * hh * aspect, py * hh, 1f);
            return new Ray(t.position, t.rotation * local);
        }

        // Viewport x and y of a world point, and its distance in front of the camera as z.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
            if (orthographic)
            {
                float halfH = orthographicSize;
                float halfW = orthographicSize * aspect;
                return new Vector3(0.5f + 0.5f * Div(local.x, halfW), 0.5f + 0.5f * Div(local.y, halfH), local.z);
            }
            float hh = HalfHeight * local.z;
            float hw = hh * aspect;
            return new Vector3(0.5f + 0.5f * Div(local.x, hw), 0.5f + 0.5f * Div(local.y, hh), local.z);
        }

        static float Div(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }
    }
}
