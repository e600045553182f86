// Stand-in for the Mercury Particle Engine (ProjectMercury, not served): a plain stand-in.
// Modifiers hold their settings; no particles are modified.
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace ProjectMercury.Modifiers
{
    /// <summary>
    /// The base of the modifiers that change live particles.
    /// </summary>
    public abstract class AbstractModifier
    {
    }

    /// <summary>
    /// Turns particles at a fixed rate.
    /// </summary>
    public sealed class RotationModifier : AbstractModifier
    {
        /// <summary>The rotation rate, in radians per second about each axis.</summary>
        public Vector3 RotationRate { get; set; }
    }

    /// <summary>
    /// Scales particles from an initial to a final scale over their lifetime.
    /// </summary>
    public sealed class ScaleInterpolator2 : AbstractModifier
    {
        /// <summary>The scale at release.</summary>
        public float InitialScale { get; set; }

        /// <summary>The scale at the end of life.</summary>
        public float FinalScale { get; set; }
    }

    /// <summary>
    /// Fades particles through three opacities over their lifetime.
    /// </summary>
    public sealed class OpacityInterpolator3 : AbstractModifier
    {
        /// <summary>The opacity at release.</summary>
        public float InitialOpacity { get; set; }

        /// <summary>The opacity at <see cref="Median"/>.</summary>
        public float MedianOpacity { get; set; }

        /// <summary>The point of the lifetime, from 0 to 1, where <see cref="MedianOpacity"/> applies.</summary>
        public float Median { get; set; }

        /// <summary>The opacity at the end of life.</summary>
        public float FinalOpacity { get; set; }
    }

    /// <summary>
    /// The modifiers of an emitter.
    /// </summary>
    public sealed class ModifierCollection
    {
        private readonly List<AbstractModifier> modifiers = new List<AbstractModifier>();

        /// <summary>
        /// Adds a modifier.
        /// </summary>
        public void Add(AbstractModifier modifier)
        {
            modifiers.Add(modifier);
        }
    }
}
