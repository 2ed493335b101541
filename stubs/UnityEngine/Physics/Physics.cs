// Stand-in for the engine's Physics queries: Raycast and OverlapSphere against the colliders' boxes.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        public static bool Raycast(Ray ray)
        {
            RaycastHit hit;
            return Raycast(ray.origin, ray.direction, out hit, float.PositiveInfinity, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal);
        }

        public static bool Raycast(Ray ray, float maxDistance, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit hit;
            return Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, maxDistance, layerMask, queryTriggerInteraction);
        }

        // Nearest enabled collider on a live object in the mask; triggers only when asked to Collide.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = new RaycastHit();
            if (direction.sqrMagnitude <= 0f || maxDistance < 0f)
                return false;
            Vector3 dir = direction.normalized;
            bool found = false;
            float best = float.PositiveInfinity;
            foreach (Collider c in Candidates(layerMask, queryTriggerInteraction))
            {
                float distance;
                Vector3 normal;
                // Every collider is tested as a turned box here, whatever its kind, while the
                // engine tests a collider's own shape (sphere, capsule, mesh), so hits and
                // distances can differ from the engine for anything but box colliders.
                if (!c.WorldBox().Raycast(origin, dir, maxDistance, out distance, out normal))
                    continue;
                if (distance >= best)
                    continue;
                best = distance;
                found = true;
                hitInfo = new RaycastHit();
                hitInfo.collider = c;
                hitInfo.distance = distance;
                hitInfo.point = origin + dir * distance;
                hitInfo.normal = normal;
            }
            return found;
        }

        // Every enabled collider on a live object in the mask whose box touches the sphere.
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            List<Collider> result = new List<Collider>();
            foreach (Collider c in Candidates(layerMask, queryTriggerInteraction))
            {
                if (c.WorldBox().IntersectsSphere(position, radius))
                    result.Add(c);
            }
            return result.ToArray();
        }

        static IEnumerable<Collider> Candidates(int layerMask, QueryTriggerInteraction query)
        {
            // UseGlobal leaves triggers out here, while the engine then follows
            // Physics.queriesHitTriggers, which is true by default, so engine queries with
            // UseGlobal do hit triggers unless that setting is changed.
            bool withTriggers = query == QueryTriggerInteraction.Collide;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (c == null || !c.enabled || !c.gameObject.activeInHierarchy)
                    continue;
                if (c.isTrigger && !withTriggers)
                    continue;
                if ((layerMask & (1 << c.gameObject.layer)) == 0)
                    continue;
                yield return c;
            }
        }
    }
}
