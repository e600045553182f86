// Stand-in for the Mercury Particle Engine (ProjectMercury, not served): a plain stand-in.
// A particle effect holds its emitters; nothing is simulated or drawn.
using ProjectMercury.Emitters;

namespace ProjectMercury
{
    /// <summary>
    /// How a particle billboard faces the camera.
    /// </summary>
    public enum BillboardStyle
    {
        /// <summary>Turns about one axis only.</summary>
        Cylindrical,

        /// <summary>Keeps its orientation.</summary>
        NoRotation
    }

    /// <summary>
    /// A particle effect: a collection of emitters.
    /// </summary>
    public class ParticleEffect
    {
        /// <summary>
        /// Creates an effect with no emitters.
        /// </summary>
        public ParticleEffect()
        {
            Emitters = new EmitterCollection();
        }

        /// <summary>
        /// The emitters of the effect.
        /// </summary>
        public EmitterCollection Emitters { get; set; }
    }
}
