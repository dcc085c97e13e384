// Stand-in of UnityEngine.Camera: Camera.main is the first active camera tagged "MainCamera"; it keeps
// its values and draws nothing.
namespace UnityEngine
{
    public enum TransparencySortMode
    {
        Default,
        Perspective,
        Orthographic
    }

    public class Camera : Behaviour
    {
        public TransparencySortMode transparencySortMode;
        public float fieldOfView = 60f;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera camera = go.GetComponent<Camera>();
                    if ((object)camera != null && camera.enabled) return camera;
                }
                return null;
            }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(transform.position, transform.rotation * Vector3.forward);
        }
    }
}
