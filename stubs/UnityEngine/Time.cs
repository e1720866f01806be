// Stand-in for the Unity engine's Time (not the real engine): a clock advanced only by Engine.Step.
// realtimeSinceStartup is the sum of unscaled step times (a simulated clock, not the wall clock).
using System;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time, s_Unscaled, s_LevelTime;
        static float s_TimeScale = 1f;

        public static float deltaTime { get; private set; }
        public static float time => (float)s_Time;
        public static float timeSinceLevelLoad => (float)s_LevelTime;
        public static float realtimeSinceStartup => (float)s_Unscaled;
        public static float timeScale
        {
            get => s_TimeScale;
            set { if (value < 0f) throw new ArgumentException("Time.timeScale is out of range. Needs to be between 0 and 100."); s_TimeScale = value; }
        }

        internal static void Advance(float dt)
        {
            deltaTime = dt * s_TimeScale;
            s_Unscaled += dt;
            s_Time += deltaTime;
            s_LevelTime += deltaTime;
        }

        internal static void ResetClock()
        {
            s_Time = s_Unscaled = s_LevelTime = 0;
            deltaTime = 0f;
            s_TimeScale = 1f;
        }
    }
}
