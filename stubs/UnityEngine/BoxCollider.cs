// Stand-in for UnityEngine.BoxCollider: a box-shaped collider (NGUI's widgets and buttons carry one).
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
    }
}
