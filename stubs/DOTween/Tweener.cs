// Stand-in for DOTween's Tweener: a tween of one value of its target (position, scale or rotation).
using UnityEngine;

namespace DG.Tweening
{
    public sealed class Tweener : Tween
    {
        internal Tweener(Transform target, float duration, System.Action startup, System.Action<float> apply)
            : base(target, duration, startup, apply)
        {
        }
    }
}
