// Stand-in of Unity's physics: Rigidbody, Collision, Ray, RaycastHit and Physics keep their values;
// nothing is simulated and a ray hits nothing.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float drag;
        public bool isKinematic;
        public bool useGravity = true;
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
        public Vector3 point { get; internal set; }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        /// <summary>
        /// maxDistance is ignored here, while Unity limits the cast to it; the result is false at
        /// any distance.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            return false;
        }
    }
}
