// Stand-in for DOTween's Tween: a change of a target's value over a duration on the virtual clock. It takes
// its start value on its first frame, moves by the eased progress each frame, ends exactly on the end
// value and then calls its OnComplete callback. It dies with its target.
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Unlike DOTween's tweens, these cannot be paused, killed, delayed or looped.
    /// </summary>
    public abstract class Tween
    {
        internal readonly Transform m_Target;

        internal Ease m_Ease = Ease.OutQuad;

        internal TweenCallback m_OnComplete;

        private readonly float m_Duration;

        private readonly System.Action m_Startup;

        private readonly System.Action<float> m_Apply;

        private float m_Elapsed;

        private bool m_Started;

        internal Tween(Transform target, float duration, System.Action startup, System.Action<float> apply)
        {
            m_Target = target;
            m_Duration = duration;
            m_Startup = startup;
            m_Apply = apply;
            DOTweenComponent.Add(this);
        }

        // One frame of the tween; true when it has reached its end (or lost its target).
        internal bool Step(float deltaTime)
        {
            if (m_Target == null)
            {
                return true;
            }
            if (!m_Started)
            {
                m_Started = true;
                m_Startup();
            }
            m_Elapsed += deltaTime;
            float t = m_Duration > 0f ? Mathf.Clamp01(m_Elapsed / m_Duration) : 1f;
            m_Apply(t >= 1f ? 1f : Evaluate(m_Ease, t));
            return t >= 1f;
        }

        internal void Complete()
        {
            if (m_Target != null && m_OnComplete != null)
            {
                m_OnComplete();
            }
        }

        private static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.OutBounce:
                    if (t < 1f / 2.75f)
                    {
                        return 7.5625f * t * t;
                    }
                    if (t < 2f / 2.75f)
                    {
                        t -= 1.5f / 2.75f;
                        return 7.5625f * t * t + 0.75f;
                    }
                    if (t < 2.5f / 2.75f)
                    {
                        t -= 2.25f / 2.75f;
                        return 7.5625f * t * t + 0.9375f;
                    }
                    t -= 2.625f / 2.75f;
                    return 7.5625f * t * t + 0.984375f;
                default:
                    return -t * (t - 2f);
            }
        }
    }
}
