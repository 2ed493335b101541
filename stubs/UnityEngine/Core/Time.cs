// Stand-in for the engine's Time: the host's frames drive it.
namespace UnityEngine
{
    public static class Time
    {
        internal static float scaledDelta;
        internal static float inFixedStep = -1f;

        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        /// <summary>
        /// This stub takes any value, whereas Unity rejects a time scale outside 0 to 100 with an
        /// error.
        /// </summary>
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }

        // Inside a fixed step the engine reports the fixed step as the frame's delta.
        public static float deltaTime
        {
            get { return inFixedStep >= 0f ? inFixedStep : scaledDelta; }
        }

        internal static void Reset()
        {
            time = unscaledTime = unscaledDeltaTime = fixedTime = timeSinceLevelLoad = realtimeSinceStartup = 0f;
            scaledDelta = 0f;
            inFixedStep = -1f;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }
}
