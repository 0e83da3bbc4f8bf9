// Stand-in for UnityEngine.Time: reads the virtual clock that EngineLoop advances frame by frame.
namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;

        public static float time
        {
            get { return EngineLoop.s_Time; }
        }

        public static float deltaTime
        {
            get { return EngineLoop.FrameSeconds * timeScale; }
        }

        public static float realtimeSinceStartup
        {
            get { return EngineLoop.s_Time; }
        }

        public static int frameCount
        {
            get { return EngineLoop.s_Frame; }
        }
    }
}
