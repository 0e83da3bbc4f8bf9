// Stand-in for DOTween's ShortcutExtensions: the DO... tweens of a Transform.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(target, duration, () => from = target.position, t => target.position = from + (endValue - from) * t);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(Vector3.one * endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(target, duration, () => from = target.localScale, t => target.localScale = from + (endValue - from) * t);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            Vector3 from = Vector3.zero;
            // The mode argument is ignored and endValue is added to the start angles, while
            // DOTween's Fast and FastBeyond360 modes rotate to endValue as absolute angles.
            return new Tweener(target, duration, () => from = target.rotation.eulerAngles, t => target.rotation = Quaternion.Euler(from + endValue * t));
        }

        // Moves to the end position while jumping numJumps times, each a parabola jumpPower high.
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            Vector3 from = Vector3.zero;
            return new Sequence(target, duration, () => from = target.position, t =>
            {
                float jump = t * numJumps;
                float f = jump - Mathf.FloorToInt(jump);
                target.position = from + (endValue - from) * t + Vector3.up * (jumpPower * 4f * f * (1f - f));
            });
        }
    }
}
