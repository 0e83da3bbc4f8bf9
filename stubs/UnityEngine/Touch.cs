// Stand-in for UnityEngine.Touch: one finger on the screen (Input reports none here).
namespace UnityEngine
{
    public struct Touch
    {
        public Vector2 position { get; set; }
    }
}
