// Stand-in for UnityEngine.Camera / RectTransformUtility (Unity engine): orthographic projection between world space and screen pixels.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        // The first active, enabled camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineHost.s_Objects)
                    if (!go.m_Dead && go.CompareTag("MainCamera") && go.activeInHierarchy)
                    {
                        Camera c = go.GetComponent<Camera>();
                        if (!(c is null) && c.m_Enabled) return c;
                    }
                return null;
            }
        }
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5;
        /// <summary>
        /// Always the screen's width over height here, with no setter, whereas Unity lets a script
        /// set a camera's aspect.
        /// </summary>
        public float aspect => (float)Screen.width / Screen.height;
        public Color backgroundColor { get; set; } = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0);
        public float nearClipPlane { get; set; } = 0.3f;

        // Projection is always orthographic here.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = orthographicSize;
            return new Vector3((v.x / (h * aspect) + 1) / 2 * Screen.width, (v.y / h + 1) / 2 * Screen.height, v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float h = orthographicSize;
            var v = new Vector3((position.x / Screen.width * 2 - 1) * h * aspect, (position.y / Screen.height * 2 - 1) * h, position.z);
            return transform.position + transform.rotation * v;
        }
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) =>
            cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);

        // The screen point's ray (through the camera, or straight along +z without one) meets the rect's plane.
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector3.zero;
            Vector3 origin = cam == null ? new Vector3(screenPoint.x, screenPoint.y, -100) : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, cam.nearClipPlane));
            Vector3 dir = cam == null ? Vector3.forward : cam.transform.rotation * Vector3.forward;
            Vector3 n = rect.rotation * Vector3.back;
            float den = Vector3.Dot(dir, n);
            if (System.Math.Abs(den) < 1e-6f) return false;
            float t = Vector3.Dot(rect.position - origin, n) / den;
            if (t < 0) return false;
            worldPoint = origin + dir * t;
            return true;
        }
    }
}
