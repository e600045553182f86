// Stand-in for the DigitalRune physics engine (not served): force effects (gravity applied, damping held).
using System;
using DigitalRune.Mathematics.Algebra;

namespace DigitalRune.Physics
{
    /// <summary>
    /// An effect that the simulation applies to bodies.
    /// </summary>
    public abstract class ForceEffect
    {
    }
}

namespace DigitalRune.Physics.ForceEffects
{
    /// <summary>
    /// Selects the bodies a force field acts on.
    /// </summary>
    public interface IAreaOfEffect
    {
    }

    /// <summary>
    /// Acts on every body of the simulation except those Exclude selects.
    /// </summary>
    public class GlobalAreaOfEffect : IAreaOfEffect
    {
        /// <summary>Gets or sets a predicate that selects the bodies left out; null leaves none out.</summary>
        public Predicate<RigidBody> Exclude { get; set; }

        internal bool Contains(RigidBody body)
        {
            return Exclude == null || !Exclude(body);
        }
    }

    /// <summary>
    /// A force effect that acts on the bodies of an area.
    /// </summary>
    public abstract class ForceField : ForceEffect
    {
        /// <summary>
        /// Creates a force field acting on every body.
        /// </summary>
        protected ForceField()
        {
            AreaOfEffect = new GlobalAreaOfEffect();
        }

        /// <summary>Gets or sets the area of effect.</summary>
        public IAreaOfEffect AreaOfEffect { get; set; }

        internal bool Affects(RigidBody body)
        {
            GlobalAreaOfEffect global = AreaOfEffect as GlobalAreaOfEffect;
            return global == null || global.Contains(body);
        }
    }

    /// <summary>
    /// Accelerates dynamic bodies by 9.81 units per second squared downwards.
    /// </summary>
    public class Gravity : ForceField
    {
        internal Vector3F Acceleration = new Vector3F(0f, -9.81f, 0f);

        /// <summary>
        /// Creates the gravity effect.
        /// </summary>
        public Gravity()
        {
        }
    }

    /// <summary>
    /// Velocity damping (held only: the stand-in does not damp).
    /// </summary>
    public class Damping : ForceField
    {
        /// <summary>
        /// Creates the damping effect.
        /// </summary>
        public Damping()
        {
        }
    }
}
