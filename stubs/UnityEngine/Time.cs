// Stand-in for the Unity engine (UnityEngine.Time): frame time set by Player.Step.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get { return Engine.deltaTime; } }

        public static float time { get { return (float)Engine.time; } }

        public static float fixedDeltaTime { get { return 0.02f; } }

        public static int frameCount { get { return Engine.frame; } }
    }
}
