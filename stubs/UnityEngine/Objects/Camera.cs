// Stand-in for UnityEngine (not Unity's code): plain data and real maths for what SeltaVel.Core calls.
using System;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        Color = 2,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    /// <summary>
    /// Keeps its settings and projects for real: perspective from fieldOfView (vertical, degrees) and
    /// aspect, or orthographic from orthographicSize, looking along its transform's forward. Screen
    /// points have (0,0) bottom left and z in world units in front of the camera. The pixel size is
    /// the target texture's, else Screen's. Render() draws nothing.
    /// </summary>
    public sealed partial class Camera : Behaviour
    {
        private float m_aspect = -1f;
        private Rect m_rect = new Rect(0f, 0f, 1f, 1f); // viewport, normalised over the target

        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.SceneObjects())
                    if (go.IsAlive && go.activeInHierarchy && go.tag == "MainCamera")
                        foreach (Camera cam in go.GetComponents<Camera>())
                            if (cam.enabled)
                                return cam;
                return null;
            }
        }

        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;

        public Color backgroundColor { get; set; } = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);

        public float nearClipPlane { get; set; } = 0.3f;

        public float farClipPlane { get; set; } = 1000f;

        public float fieldOfView { get; set; } = 60f;

        public bool orthographic { get; set; }

        public float orthographicSize { get; set; } = 5f;

        public float depth { get; set; }

        public int cullingMask { get; set; } = -1;

        public RenderTexture targetTexture { get; set; }

        /// <summary>Width over height of the pixel rect until set.</summary>
        public float aspect
        {
            get => m_aspect > 0f ? m_aspect : pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f;
            set => m_aspect = value;
        }

        private float TargetWidth => targetTexture != null ? targetTexture.width : Screen.width;

        private float TargetHeight => targetTexture != null ? targetTexture.height : Screen.height;

        public Rect pixelRect
        {
            get => new Rect(m_rect.x * TargetWidth, m_rect.y * TargetHeight, m_rect.width * TargetWidth, m_rect.height * TargetHeight);
            set => m_rect = new Rect(value.x / TargetWidth, value.y / TargetHeight, value.width / TargetWidth, value.height / TargetHeight);
        }

        public int pixelWidth => (int)Math.Round(pixelRect.width);

        public int pixelHeight => (int)Math.Round(pixelRect.height);

        public void Render()
        {
        }

        // ---- Projection ----

        /// <summary>Half extents of the view at distance 1 (perspective) or in world units (orthographic).</summary>
        private Vector2 HalfExtents(float z)
        {
            float halfHeight = orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * 0.5 * Math.PI / 180.0);
            return new Vector2(halfHeight * aspect, halfHeight);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 half = HalfExtents(local.z);
            float x = half.x == 0f ? 0f : local.x / half.x;
            float y = half.y == 0f ? 0f : local.y / half.y;
            return new Vector3((x + 1f) * 0.5f, (y + 1f) * 0.5f, local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            Rect r = pixelRect;
            return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
        }

        private Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector2 half = HalfExtents(position.z);
            var local = new Vector3((position.x * 2f - 1f) * half.x, (position.y * 2f - 1f) * half.y, position.z);
            return transform.position + transform.rotation * local;
        }

        private Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));

        /// <summary>From the near clip plane through the screen point.</summary>
        private Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 direction = orthographic ? transform.forward : origin - transform.position;
            return new Ray(origin, direction);
        }

        public Ray ScreenPointToRay(Vector3 position) => ViewportPointToRay(ScreenToViewportPoint(position));
    }
}
