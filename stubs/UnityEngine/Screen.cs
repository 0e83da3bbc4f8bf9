// Stand-in for UnityEngine.Screen: nothing is drawn, so the screen has a fixed size (a landscape phone).
namespace UnityEngine
{
    public static class Screen
    {
        public static int width
        {
            get { return 1280; }
        }

        public static int height
        {
            get { return 720; }
        }
    }
}
