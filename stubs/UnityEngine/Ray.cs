// Stand-in for UnityEngine.Ray and RaycastHit (Unity engine): a ray and what a raycast hit.
namespace UnityEngine
{
    public struct Ray
    {
        private Vector3 _origin;
        private Vector3 _direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            _origin = origin;
            _direction = direction.normalized;
        }

        public Vector3 origin { get { return _origin; } }
        public Vector3 direction { get { return _direction; } }

        public Vector3 GetPoint(float distance)
        {
            return _origin + _direction * distance;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        /// <summary>
        /// Unity gives the transform of the hit collider's rigidbody when it has one; this stub
        /// always gives the collider's.
        /// </summary>
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }
}
