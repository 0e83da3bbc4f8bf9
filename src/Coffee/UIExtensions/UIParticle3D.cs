/*
 * Keeps a particle system renderer's render queue in step with its UITexture's draw call.
 */
namespace Coffee.UIExtensions
{
    using UnityEngine;

    [RequireComponent(typeof(ParticleSystem))]
    public class UIParticle3D : UIRQModifer<ParticleSystemRenderer>
    {
    }
}
