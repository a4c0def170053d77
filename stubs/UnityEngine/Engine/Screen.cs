// Stand-in for UnityEngine (not Unity's code): plain data and real maths for what SeltaVel.Core calls.
namespace UnityEngine
{
    /// <summary>Screen size in pixels, 1920x1080 unless set.</summary>
    public static partial class Screen
    {
        public static int width { get; set; } = 1920;

        public static int height { get; set; } = 1080;
    }

    public enum CursorLockMode
    {
        None = 0,
        Locked = 1,
        Confined = 2
    }

    public static partial class Cursor
    {
        public static CursorLockMode lockState { get; set; }

        public static bool visible { get; set; } = true;
    }
}
