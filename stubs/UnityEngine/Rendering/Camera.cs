// Stands in for UnityEngine.Camera: an orthographic camera with no picture; its pixel size is the
// core's Screen size, and Camera.main is the enabled camera tagged "MainCamera".
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField] private float _orthographicSize = 5f;
        [SerializeField] private Color _backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);

        // The first enabled camera on an active object tagged "MainCamera", as in Unity; failing
        // that, the first enabled camera (a host scene may not tag its camera); else null.
        public static Camera main
        {
            get
            {
                var cameras = FindObjectsOfType<Camera>();
                foreach (var c in cameras)
                    if (c.CompareTag("MainCamera")) return c;
                return cameras.Length > 0 ? cameras[0] : null;
            }
        }

        public float orthographicSize { get { return _orthographicSize; } set { _orthographicSize = value; } }
        public Color backgroundColor { get { return _backgroundColor; } set { _backgroundColor = value; } }

        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        // Width over height of the view.
        public float aspect { get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; } }
    }
}
