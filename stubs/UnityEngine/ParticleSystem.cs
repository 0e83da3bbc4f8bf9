// Stand-in for UnityEngine.ParticleSystem: a particle effect with no rendering. It plays for its duration
// on the virtual clock (a one-shot effect; Unity's default length is 5 s), or until it is stopped. As in Unity,
// it comes with its renderer.
namespace UnityEngine
{
    [RequireComponent(typeof(ParticleSystemRenderer))]
    public class ParticleSystem : Component
    {
        [SerializeField]
        private float m_Duration = 5f;

        private float m_StopTime = float.NegativeInfinity;

        public float duration
        {
            get { return m_Duration; }
        }

        public bool isPlaying
        {
            get { return Time.time < m_StopTime; }
        }

        public void Play()
        {
            m_StopTime = Time.time + m_Duration;
        }

        public void Stop()
        {
            m_StopTime = float.NegativeInfinity;
        }
    }
}
