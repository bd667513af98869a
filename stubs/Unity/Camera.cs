// Stand-in for Unity's UnityEngine.Camera: an orthographic camera centred on its transform, mapping screen points to world points.
namespace UnityEngine
{
    /// <summary>
    /// Maps screen pixels to world points and back by orthographic math around the transform's
    /// position; unlike Unity, it ignores rotation and the orthographic flag.
    /// </summary>
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public Color backgroundColor;

        /// <summary>The enabled Camera on an active GameObject tagged "MainCamera", looked up on each call.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject candidate in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera camera = candidate.GetComponent<Camera>();
                    if (camera != null && camera.enabled)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public float aspect
        {
            get { return Screen.width / (float)Screen.height; }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 centre = transform.position;
            float x = centre.x + (position.x / Screen.width * 2f - 1f) * orthographicSize * aspect;
            float y = centre.y + (position.y / Screen.height * 2f - 1f) * orthographicSize;
            return new Vector3(x, y, centre.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 centre = transform.position;
            float x = ((position.x - centre.x) / (orthographicSize * aspect) + 1f) / 2f * Screen.width;
            float y = ((position.y - centre.y) / orthographicSize + 1f) / 2f * Screen.height;
            return new Vector3(x, y, position.z - centre.z);
        }
    }
}
