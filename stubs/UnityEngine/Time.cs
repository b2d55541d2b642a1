// Stand-in for Unity's Time: the values the frame loop (EngineLoop) advances.
namespace UnityEngine
{
    public static class Time
    {
        internal static float s_Time;
        internal static float s_DeltaTime;
        internal static float s_FixedTime;
        internal static float s_Realtime;
        internal static int s_FrameCount;
        internal static bool s_InFixedStep;

        public static float time => s_InFixedStep ? s_FixedTime : s_Time;
        public static float deltaTime => s_InFixedStep ? fixedDeltaTime : s_DeltaTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// Held between loop updates; Unity's value reads the real clock, so it advances within a
        /// frame.
        /// </summary>
        public static float realtimeSinceStartup => s_Realtime;
        public static int frameCount => s_FrameCount;
        public static float timeScale { get; set; } = 1f;

        internal static void ResetTime()
        {
            s_Time = s_DeltaTime = s_FixedTime = s_Realtime = 0f;
            s_FrameCount = 0;
            s_InFixedStep = false;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
        }
    }
}
