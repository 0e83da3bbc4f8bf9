// Stand-in for UnityEngine.Behaviour: a component that can be enabled and disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                if (gameObject.activeInHierarchy)
                {
                    EngineLoop.EnabledChanged(this, value);
                }
            }
        }

        /// <summary>
        /// Sets the flag without calling OnEnable or OnDisable; Unity's Behaviour has no such
        /// member.
        /// </summary>
        internal void SetEnabledQuietly(bool value)
        {
            m_Enabled = value;
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && gameObject.activeInHierarchy; }
        }
    }
}
