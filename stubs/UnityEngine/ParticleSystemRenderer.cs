// Stand-in for UnityEngine.ParticleSystemRenderer: the renderer of a particle effect; nothing is drawn.
namespace UnityEngine
{
    public class ParticleSystemRenderer : Renderer
    {
    }
}
