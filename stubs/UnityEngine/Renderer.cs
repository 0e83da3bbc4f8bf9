// Stand-in for UnityEngine.Renderer: a component that would draw; here it only holds its material.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material m_Material;

        public Material sharedMaterial { get; set; } = new Material();

        // Unity gives the renderer its own copy of the shared material the first time this is read.
        public Material material
        {
            get
            {
                if (m_Material == null)
                {
                    m_Material = (Material)Instantiate(sharedMaterial);
                }
                return m_Material;
            }
            set { m_Material = value; }
        }
    }
}
