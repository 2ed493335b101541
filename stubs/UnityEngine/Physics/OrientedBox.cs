// Stand-in helper for the engine's collision shapes: a turned box with the ray, sphere and box tests.
using System;

namespace UnityEngine
{
    internal struct OrientedBox
    {
        public Vector3 center;
        public Vector3[] axes;
        public float[] half;

        public OrientedBox(Vector3 center, Quaternion rotation, Vector3 halfExtents)
        {
            this.center = center;
            axes = new Vector3[]
            {
                (rotation * Vector3.right).normalized,
                (rotation * Vector3.up).normalized,
                (rotation * Vector3.forward).normalized
            };
            half = new float[] { halfExtents.x, halfExtents.y, halfExtents.z };
        }

        // Slab test; a ray starting inside the box does not hit it, like the engine.
        public bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            Vector3 d = origin - center;
            float tEnter = float.NegativeInfinity;
            float tExit = float.PositiveInfinity;
            int enterAxis = -1;
            float enterSign = 0f;
            for (int i = 0; i < 3; i++)
            {
                float e = Vector3.Dot(axes[i], d);
                float f = Vector3.Dot(axes[i], direction);
                if (Math.Abs(f) < 1e-9f)
                {
                    if (Math.Abs(e) > half[i])
                        return false;
                    continue;
                }
                float t1 = (-half[i] - e) / f;
                float t2 = (half[i] - e) / f;
                if (t1 > t2)
                {
                    float swap = t1;
                    t1 = t2;
                    t2 = swap;
                }
                if (t1 > tEnter)
                {
                    tEnter = t1;
                    enterAxis = i;
                    enterSign = f > 0f ? -1f : 1f;
                }
                if (t2 < tExit)
                    tExit = t2;
                if (tEnter > tExit)
                    return false;
            }
            if (enterAxis < 0 || tEnter < 0f || tEnter > maxDistance)
                return false;
            distance = tEnter;
            normal = axes[enterAxis] * enterSign;
            return true;
        }

        public bool IntersectsSphere(Vector3 position, float radius)
        {
            Vector3 d = position - center;
            Vector3 closest = center;
            for (int i = 0; i < 3; i++)
            {
                float e = Vector3.Dot(axes[i], d);
                if (e > half[i])
                    e = half[i];
                if (e < -half[i])
                    e = -half[i];
                closest += axes[i] * e;
            }
            return (position - closest).sqrMagnitude <= radius * radius;
        }

        // Separating axis test of two turned boxes; touching counts as overlapping.
        public bool Intersects(OrientedBox other)
        {
            const float eps = 1e-6f;
            float[,] r = new float[3, 3];
            float[,] absR = new float[3, 3];
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    r[i, j] = Vector3.Dot(axes[i], other.axes[j]);
                    absR[i, j] = Math.Abs(r[i, j]) + eps;
                }
            }
            Vector3 between = other.center - center;
            float[] t = new float[]
            {
                Vector3.Dot(between, axes[0]),
                Vector3.Dot(between, axes[1]),
                Vector3.Dot(between, axes[2])
            };
            float[] a = half;
            float[] b = other.half;
            float ra;
            float rb;

            for (int i = 0; i < 3; i++)
            {
                ra = a[i];
                rb = b[0] * absR[i, 0] + b[1] * absR[i, 1] + b[2] * absR[i, 2];
                if (Math.Abs(t[i]) > ra + rb)
                    return false;
            }
            for (int j = 0; j < 3; j++)
            {
                ra = a[0] * absR[0, j] + a[1] * absR[1, j] + a[2] * absR[2, j];
                rb = b[j];
                if (Math.Abs(t[0] * r[0, j] + t[1] * r[1, j] + t[2] * r[2, j]) > ra + rb)
                    return false;
            }
            for (int i = 0; i < 3; i++)
            {
                int i1 = (i + 1) % 3;
                int i2 = (i + 2) % 3;
                for (int j = 0; j < 3; j++)
                {
                    int j1 = (j + 1) % 3;
                    int j2 = (j + 2) % 3;
                    ra = a[i1] * absR[i2, j] + a[i2] * absR[i1, j];
                    rb = b[j1] * absR[i, j2] + b[j2] * absR[i, j1];
                    if (Math.Abs(t[i2] * r[i1, j] - t[i1] * r[i2, j]) > ra + rb)
                        return false;
                }
            }
            return true;
        }
    }
}
