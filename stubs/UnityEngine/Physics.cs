// Stand-in for UnityEngine.Physics, Collider, BoxCollider and LayerMask (Unity engine): raycasts against oriented boxes.
namespace UnityEngine
{
    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
            {
                Collider collider = (Collider)o;
                RaycastHit hit;
                if ((layerMask & (1 << collider.gameObject.layer)) != 0 && collider.Raycast(ray, out hit, distance)
                    && (!found || hit.distance < hitInfo.distance))
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; }

        public Collider()
        {
            enabled = true;
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            if (!enabled || !gameObject.activeInHierarchy)
            {
                return false;
            }
            return HitTest(ray, ref hitInfo, distance);
        }

        internal virtual bool HitTest(Ray ray, ref RaycastHit hitInfo, float distance)
        {
            // Any collider other than a BoxCollider never reports a hit in this stub, whereas
            // Unity also tests sphere, capsule and mesh colliders by their shapes.
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; }

        public BoxCollider()
        {
            size = Vector3.one;
        }

        // slab test in the box's local space (scale included); the ray parameter stays in world units
        internal override bool HitTest(Ray ray, ref RaycastHit hitInfo, float distance)
        {
            Vector3 origin = transform.InverseTransformPoint(ray.origin);
            Vector3 direction = transform.InverseTransformPoint(ray.origin + ray.direction) - origin;
            float[] o = { origin.x, origin.y, origin.z };
            float[] d = { direction.x, direction.y, direction.z };
            float[] c = { center.x, center.y, center.z };
            float[] s = { size.x, size.y, size.z };
            float near = float.NegativeInfinity;
            float far = float.PositiveInfinity;
            int axis = -1;
            float side = 0f;
            for (int i = 0; i < 3; i++)
            {
                float min = c[i] - System.Math.Abs(s[i]) * 0.5f;
                float max = c[i] + System.Math.Abs(s[i]) * 0.5f;
                if (d[i] == 0f)
                {
                    if (o[i] < min || o[i] > max)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (min - o[i]) / d[i];
                float t2 = (max - o[i]) / d[i];
                float entrySide = -1f;
                if (t1 > t2)
                {
                    float t = t1;
                    t1 = t2;
                    t2 = t;
                    entrySide = 1f;
                }
                if (t1 > near)
                {
                    near = t1;
                    axis = i;
                    side = entrySide;
                }
                far = System.Math.Min(far, t2);
            }
            if (axis < 0 || near > far || near < 0f || near > distance)
            {
                return false;
            }
            Vector3 localNormal = new Vector3(axis == 0 ? side : 0f, axis == 1 ? side : 0f, axis == 2 ? side : 0f);
            hitInfo.point = ray.GetPoint(near);
            hitInfo.normal = (transform.TransformPoint(localNormal) - transform.TransformPoint(Vector3.zero)).normalized;
            hitInfo.distance = near;
            hitInfo.collider = this;
            return true;
        }
    }

    public struct LayerMask
    {
        public static int NameToLayer(string layerName)
        {
            // Layer names are a fixed table here, whereas Unity reads user layer names such as
            // WeaponPart from the project's Tags and Layers settings; both give -1 for an unknown
            // name.
            switch (layerName)
            {
                case "Default": return 0;
                case "TransparentFX": return 1;
                case "Ignore Raycast": return 2;
                case "Water": return 4;
                case "UI": return 5;
                case "WeaponPart": return 8;
                default: return -1;
            }
        }
    }
}
