// Stand-in for UnityEngine.Camera (view component): keeps its projection settings and target texture;
// Camera.main is the first enabled camera on an active object tagged "MainCamera". Render draws nothing.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic { get; set; }

        public float orthographicSize { get; set; } = 5f;

        public RenderTexture targetTexture { get; set; }

        public static Camera main
        {
            get
            {
                foreach (Camera camera in Object.FindObjectsOfType<Camera>())
                {
                    if (camera.isActiveAndEnabled && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        // Nothing is drawn, so the target texture keeps its pixels.
        public void Render()
        {
        }
    }
}
