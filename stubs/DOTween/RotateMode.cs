// Stand-in for DOTween's RotateMode: how DORotate reads its angles.
namespace DG.Tweening
{
    /// <summary>
    /// Only one of DOTween's modes, and it is 0 here, unlike in DOTween.
    /// </summary>
    public enum RotateMode
    {
        // The angles are added to the present world rotation.
        WorldAxisAdd
    }
}
