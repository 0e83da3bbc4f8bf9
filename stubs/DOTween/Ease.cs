// Stand-in for DOTween's Ease: how a tween's progress runs over its time.
namespace DG.Tweening
{
    /// <summary>
    /// Only three of DOTween's eases; Linear is 0 here but 1 in DOTween, after Unset.
    /// </summary>
    public enum Ease
    {
        Linear,
        // DOTween's default.
        OutQuad,
        OutBounce
    }
}
