// Stand-in for UnityEngine.Collider: the shape that touches hit; nothing is hit here, it is only on or off.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }
}
