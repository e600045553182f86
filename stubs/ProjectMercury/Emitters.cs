// Stand-in for the Mercury Particle Engine (ProjectMercury, not served): a plain stand-in.
// Emitters hold the settings the game gives them; they release and draw no particles.
using System.Collections;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using ProjectMercury.Controllers;
using ProjectMercury.Modifiers;

namespace ProjectMercury.Emitters
{
    /// <summary>
    /// How particles are blended with what is behind them.
    /// </summary>
    public enum EmitterBlendMode
    {
        /// <summary>Alpha blending.</summary>
        Alpha,

        /// <summary>Additive blending.</summary>
        Add
    }

    /// <summary>
    /// The base of the emitters: its release settings, controllers and modifiers.
    /// </summary>
    public abstract class Emitter
    {
        private readonly ControllerPipeline controllers = new ControllerPipeline();
        private readonly ModifierCollection modifiers = new ModifierCollection();

        /// <summary>The asset path of the particle texture.</summary>
        public string ParticleTextureAssetPath { get; set; }

        /// <summary>The greatest number of live particles.</summary>
        public int Budget { get; set; }

        /// <summary>The lifetime of a particle, in seconds.</summary>
        public float Term { get; set; }

        /// <summary>How the particles are blended.</summary>
        public EmitterBlendMode BlendMode { get; set; }

        /// <summary>How the particle billboards face the camera.</summary>
        public BillboardStyle BillboardStyle { get; set; }

        /// <summary>The axis a cylindrical billboard turns about.</summary>
        public Vector3 BillboardRotationalAxis { get; set; }

        /// <summary>The colour of released particles.</summary>
        public ColourRange ReleaseColour { get; set; }

        /// <summary>The opacity of released particles.</summary>
        public Range ReleaseOpacity { get; set; }

        /// <summary>How many particles one trigger releases.</summary>
        public int ReleaseQuantity { get; set; }

        /// <summary>The rotation of released particles.</summary>
        public RotationRange ReleaseRotation { get; set; }

        /// <summary>The scale of released particles.</summary>
        public Range ReleaseScale { get; set; }

        /// <summary>The speed of released particles.</summary>
        public Range ReleaseSpeed { get; set; }

        /// <summary>The controllers applied to triggers.</summary>
        public ControllerPipeline Controllers
        {
            get { return controllers; }
        }

        /// <summary>The modifiers applied to live particles.</summary>
        public ModifierCollection Modifiers
        {
            get { return modifiers; }
        }

        /// <summary>
        /// Prepares the emitter; the stand-in has nothing to prepare.
        /// </summary>
        public void Initialise()
        {
        }

        /// <summary>
        /// Advances the emitter by <paramref name="deltaSeconds"/>; the stand-in holds no particles.
        /// </summary>
        public void Update(float deltaSeconds)
        {
        }
    }

    /// <summary>
    /// Releases particles from a point.
    /// </summary>
    public class PointEmitter : Emitter
    {
    }

    /// <summary>
    /// Releases particles along a line.
    /// </summary>
    public class LineEmitter : Emitter
    {
        /// <summary>Whether particles leave at right angles to the line.</summary>
        public bool Rectilinear;

        /// <summary>Whether particles leave on both sides of the line.</summary>
        public bool EmitBothWays;

        /// <summary>The length of the line.</summary>
        public float Length { get; set; }
    }

    /// <summary>
    /// The emitters of a particle effect.
    /// </summary>
    public sealed class EmitterCollection : IEnumerable<Emitter>
    {
        private readonly List<Emitter> emitters = new List<Emitter>();

        /// <summary>
        /// The emitter at <paramref name="index"/>.
        /// </summary>
        public Emitter this[int index]
        {
            get { return emitters[index]; }
        }

        /// <summary>
        /// Adds an emitter.
        /// </summary>
        public void Add(Emitter emitter)
        {
            emitters.Add(emitter);
        }

        /// <summary>
        /// Removes every emitter.
        /// </summary>
        public void Clear()
        {
            emitters.Clear();
        }

        /// <summary>
        /// Enumerates the emitters.
        /// </summary>
        public IEnumerator<Emitter> GetEnumerator()
        {
            return emitters.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
