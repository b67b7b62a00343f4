// A stand-in for the Unity engine: an orthographic camera that maps screen points to world points
// and back over the fixed 1280x800 screen. Nothing is drawn.
namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public bool orthographic = true;
        public float farClipPlane = 1000f;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go != null ? go.GetComponent<Camera>() : null;
            }
        }

        public bool isOrthoGraphic
        {
            get { return orthographic; }
            set { orthographic = value; }
        }

        private float _UnitsPerPixel
        {
            get { return 2f * orthographicSize / Screen.height; }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 center = transform.position;
            // Uses orthographic mapping even when orthographic is false and ignores the camera's
            // rotation, unlike Unity, which handles perspective cameras and rotated views.
            return new Vector3(center.x + (position.x - Screen.width * 0.5f) * _UnitsPerPixel,
                center.y + (position.y - Screen.height * 0.5f) * _UnitsPerPixel,
                center.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 center = transform.position;
            return new Vector3((position.x - center.x) / _UnitsPerPixel + Screen.width * 0.5f,
                (position.y - center.y) / _UnitsPerPixel + Screen.height * 0.5f,
                position.z - center.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            // The ray always points along Vector3.forward here, whereas Unity points it along the
            // camera's own forward direction.
            return new Ray(ScreenToWorldPoint(position), Vector3.forward);
        }
    }
}
