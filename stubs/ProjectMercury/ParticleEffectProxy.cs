// Stand-in for the Mercury Particle Engine (ProjectMercury, not served): a plain stand-in.
// A proxy places a particle effect in the world; triggers are accepted and release nothing.
using Microsoft.Xna.Framework;

namespace ProjectMercury.Proxies
{
    /// <summary>
    /// A particle effect placed in the world by a transform.
    /// </summary>
    public class ParticleEffectProxy
    {
        private readonly ParticleEffect effect;

        /// <summary>The world transform of the effect.</summary>
        public Matrix World;

        /// <summary>
        /// Creates a proxy for <paramref name="effect"/> at the identity transform.
        /// </summary>
        public ParticleEffectProxy(ParticleEffect effect)
        {
            this.effect = effect;
            World = Matrix.Identity;
        }

        /// <summary>The effect this proxy places.</summary>
        public ParticleEffect Effect
        {
            get { return effect; }
        }

        /// <summary>
        /// Triggers the effect at the proxy's position; nothing is drawn, so nothing is released.
        /// </summary>
        /// <param name="value">The trigger value the game passes (0); unused.</param>
        public void Trigger(float value)
        {
        }
    }
}
