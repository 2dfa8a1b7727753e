// Stands in for the Unity engine API: Time, simulated. Each Engine.Step is one frame of 1/30 s.
namespace UnityEngine
{
    public static class Time
    {
        private const double FrameSeconds = 1.0 / 30.0;
        private static float m_TimeScale = 1f;
        private static int m_FrameCount;
        internal static double scaledClock;
        internal static double unscaledClock;

        public static float deltaTime { get { return (float)FrameSeconds * m_TimeScale; } }
        public static float unscaledDeltaTime { get { return (float)FrameSeconds; } }
        public static float time { get { return (float)scaledClock; } }
        public static float unscaledTime { get { return (float)unscaledClock; } }
        /// <summary>
        /// Returns the simulated unscaled clock here, unlike Unity, where this reads the real time
        /// elapsed since startup.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)unscaledClock; } }
        public static int frameCount { get { return m_FrameCount; } }

        public static float timeScale
        {
            get { return m_TimeScale; }
            set { m_TimeScale = value; }
        }

        internal static void Advance()
        {
            m_FrameCount++;
            unscaledClock += FrameSeconds;
            scaledClock += FrameSeconds * m_TimeScale;
        }

        internal static void Reset()
        {
            m_FrameCount = 0;
            unscaledClock = 0;
            scaledClock = 0;
            m_TimeScale = 1f;
        }
    }
}
