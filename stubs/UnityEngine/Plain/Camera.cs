// Stand-in for Unity's Camera (plain: keeps its values and does the projection math, draws nothing).
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public int cullingMask = -1;

        public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); } }

        float Aspect { get { return (float)Screen.width / Screen.height; } }
        float HalfHeightAt(float z) { return orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

        /// <summary>
        /// Maps onto the whole screen. Unity uses the camera's own pixel rect, so a camera with a
        /// smaller viewport gives other points.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeightAt(v.z);
            if (h == 0f) return new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, v.z);
            return new Vector3((v.x / (h * Aspect) + 1f) * 0.5f * Screen.width, (v.y / h + 1f) * 0.5f * Screen.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float h = HalfHeightAt(position.z);
            var v = new Vector3((position.x / Screen.width * 2f - 1f) * h * Aspect, (position.y / Screen.height * 2f - 1f) * h, position.z);
            return transform.position + transform.rotation * v;
        }
    }
}
