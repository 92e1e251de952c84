// Stands in for the engine's UnityEngine.Time (frame clock stepped by EngineHost at a fixed delta).
namespace UnityEngine
{
    public static class Time
    {
        private static float s_time_scale = 1f;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static int renderedFrameCount { get { return frameCount; } }

        /// <summary>Unscaled time of the frame clock (the stand-in has no other clock).</summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }

        public static float timeScale
        {
            get { return s_time_scale; }
            set { s_time_scale = value < 0f ? 0f : value; }
        }

        internal static void advance()
        {
            frameCount++;
            unscaledDeltaTime = EngineHost.FrameDelta;
            unscaledTime += unscaledDeltaTime;
            deltaTime = EngineHost.FrameDelta * s_time_scale;
            time += deltaTime;
        }

        internal static void reset()
        {
            time = 0f;
            deltaTime = 0f;
            unscaledTime = 0f;
            unscaledDeltaTime = 0f;
            frameCount = 0;
            s_time_scale = 1f;
        }
    }
}
