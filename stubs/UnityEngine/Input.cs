// Stand-in for UnityEngine.Input: the touch screen. Touches are replaced by the host's commands: a click
// sends NGUI's message directly, and a press holds one finger down (SetTouch) while the frames run.
namespace UnityEngine
{
    public static class Input
    {
        private static Touch[] s_Touches = new Touch[0];

        public static Touch[] touches
        {
            get { return s_Touches; }
        }

        // Not Unity's: the host puts a finger at a screen point, or lifts it (null).
        public static void SetTouch(Vector2? position)
        {
            s_Touches = position.HasValue ? new[] { new Touch { position = position.Value } } : new Touch[0];
        }
    }
}
