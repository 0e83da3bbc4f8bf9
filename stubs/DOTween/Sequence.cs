// Stand-in for DOTween's Sequence: tweens run together as one (DOJump gives one: a move with jumps).
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Unlike DOTween's Sequence, this one holds no child tweens and has no Append or Join.
    /// </summary>
    public sealed class Sequence : Tween
    {
        internal Sequence(Transform target, float duration, System.Action startup, System.Action<float> apply)
            : base(target, duration, startup, apply)
        {
        }
    }
}
