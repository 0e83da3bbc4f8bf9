// Stand-in for UnityEngine.Renderer: a component that would draw; here it only holds its material.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private bool m_OwnMaterial;

        public Material sharedMaterial { get; set; } = new Material();

        // Unity gives the renderer its own copy of the shared material the first time this is read, and the
        // renderer uses that copy from then on (sharedMaterial then returns it too).
        public Material material
        {
            get
            {
                if (!m_OwnMaterial)
                {
                    sharedMaterial = Instantiate(sharedMaterial);
                    m_OwnMaterial = true;
                }
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                m_OwnMaterial = true;
            }
        }
    }
}
