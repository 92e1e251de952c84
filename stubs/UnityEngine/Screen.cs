// Stands in for the engine's UnityEngine.Screen (window size and settings; no window is drawn).
namespace UnityEngine
{
    public static class Screen
    {
        private const int DEFAULT_WIDTH = 1280;
        private const int DEFAULT_HEIGHT = 720;

        public static int width { get; private set; } = DEFAULT_WIDTH;
        public static int height { get; private set; } = DEFAULT_HEIGHT;
        public static int sleepTimeout { get; set; }

        /// <summary>
        /// Ignores fullscreen and resizes at once; Unity switches when the frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }

        internal static void reset()
        {
            width = DEFAULT_WIDTH;
            height = DEFAULT_HEIGHT;
            sleepTimeout = 0;
            Application.runInBackground = false;
        }
    }

}
