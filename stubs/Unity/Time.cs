// Stand-in for Unity's UnityEngine.Time: clocks driven by the simulated frames (1/60 s each), so a run repeats exactly.
namespace UnityEngine
{
    public static class Time
    {
        internal static double gameTime;
        internal static double fixedTime;
        internal static double realTime;
        internal static bool inFixedStep;

        /// <summary>Scaled game time at this frame's start (FixedUpdate sees its own step's time).</summary>
        public static float time
        {
            get { return (float)(inFixedStep ? fixedTime : gameTime); }
        }

        public static float deltaTime
        {
            get { return inFixedStep ? fixedDeltaTime : Simulation.FrameTime * timeScale; }
        }

        public static float fixedDeltaTime
        {
            get { return 0.02f; }
        }

        /// <summary>Unscaled simulated time since the last Simulation.Reset.</summary>
        public static float realtimeSinceStartup
        {
            get { return (float)realTime; }
        }

        public static float timeScale { get; set; } = 1f;

        internal static void Reset()
        {
            gameTime = 0;
            fixedTime = 0;
            realTime = 0;
            inFixedStep = false;
            timeScale = 1f;
        }
    }
}
