// Stand-in for UnityEngine.Input: the touch screen. Touches are replaced by the host's commands, which
// send NGUI's messages directly, so no finger is ever down here.
namespace UnityEngine
{
    public static class Input
    {
        public static Touch[] touches
        {
            get { return new Touch[0]; }
        }
    }
}
