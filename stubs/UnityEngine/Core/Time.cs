// Stand-in for UnityEngine.Time: every frame is 0.02 s of real time, scaled by timeScale.
namespace UnityEngine
{
    public static class Time
    {
        internal const float FrameLength = 0.02f;

        public static float timeScale = 1f;
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float deltaTime { get { return FrameLength * timeScale; } }
        public static float unscaledDeltaTime { get { return FrameLength; } }
        /// <summary>
        /// Unity lets this be set; here it is read-only and tied to the frame length.
        /// </summary>
        public static float fixedDeltaTime { get { return FrameLength; } }

        internal static void Reset()
        {
            timeScale = 1f;
            time = unscaledTime = 0;
            frameCount = 0;
        }

        internal static void Advance()
        {
            frameCount++;
            time += deltaTime;
            unscaledTime += FrameLength;
        }
    }
}
