// Stand-in for the DigitalRune physics engine (not served): steps bodies by their velocities, on the plane y = 0.
using System;
using System.Collections;
using System.Collections.Generic;
using DigitalRune.Geometry;
using DigitalRune.Geometry.Collisions;
using DigitalRune.Geometry.Meshes;
using DigitalRune.Geometry.Shapes;
using DigitalRune.Mathematics.Algebra;
using DigitalRune.Physics.ForceEffects;

namespace DigitalRune.Physics
{
    /// <summary>
    /// The rigid bodies of a simulation. Adding a body puts its collision object in the domain.
    /// </summary>
    public class RigidBodyCollection : IEnumerable<RigidBody>
    {
        private readonly List<RigidBody> _bodies = new List<RigidBody>();
        private readonly CollisionDomain _domain;

        internal RigidBodyCollection(CollisionDomain domain)
        {
            _domain = domain;
        }

        /// <summary>
        /// Adds a body (once) and its collision object to the collision domain.
        /// </summary>
        public void Add(RigidBody body)
        {
            if (body == null || _bodies.Contains(body))
            {
                return;
            }

            _bodies.Add(body);
            _domain.CollisionObjects.Add(body.CollisionObject);
        }

        /// <summary>
        /// Removes every body and their collision objects from the domain.
        /// </summary>
        public void Clear()
        {
            foreach (RigidBody body in _bodies)
            {
                _domain.CollisionObjects.Remove(body.CollisionObject);
            }

            _bodies.Clear();
        }

        /// <summary>Enumerates the bodies.</summary>
        public IEnumerator<RigidBody> GetEnumerator()
        {
            return _bodies.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal RigidBody[] ToArray()
        {
            return _bodies.ToArray();
        }
    }

    /// <summary>
    /// The force effects of a simulation.
    /// </summary>
    public class ForceEffectCollection : IEnumerable<ForceEffect>
    {
        private readonly List<ForceEffect> _effects = new List<ForceEffect>();

        internal ForceEffectCollection()
        {
        }

        /// <summary>
        /// Adds a force effect.
        /// </summary>
        public void Add(ForceEffect forceEffect)
        {
            _effects.Add(forceEffect);
        }

        /// <summary>Enumerates the force effects.</summary>
        public IEnumerator<ForceEffect> GetEnumerator()
        {
            return _effects.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// The constraints of a simulation (the stand-in holds none).
    /// </summary>
    public class ConstraintCollection
    {
        internal ConstraintCollection()
        {
        }

        /// <summary>
        /// Removes every constraint.
        /// </summary>
        public void Clear()
        {
        }
    }

    /// <summary>Timing settings (held; the step is capped at FixedTimeStep * MaxNumberOfSteps).</summary>
    public class TimingSettings
    {
        internal TimingSettings()
        {
        }

        /// <summary>Gets or sets the time step in seconds.</summary>
        public float FixedTimeStep { get; set; } = 1f / 60f;

        /// <summary>Gets or sets the most steps per update.</summary>
        public int MaxNumberOfSteps { get; set; } = 2;
    }

    /// <summary>Constraint solver settings (held only).</summary>
    public class ConstraintSettings
    {
        internal ConstraintSettings()
        {
        }

        /// <summary>Gets or sets the minimal constraint impulse.</summary>
        public float MinConstraintImpulse { get; set; }

        /// <summary>Gets or sets the number of solver iterations.</summary>
        public int NumberOfConstraintIterations { get; set; }

        /// <summary>Gets or sets whether constraints are solved in random order.</summary>
        public bool RandomizeConstraints { get; set; }
    }

    /// <summary>Motion settings (held only).</summary>
    public class MotionSettings
    {
        internal MotionSettings()
        {
        }

        /// <summary>Gets or sets whether bodies leaving the world are removed.</summary>
        public bool RemoveBodiesOutsideWorld { get; set; }
    }

    /// <summary>Sleeping settings (held only).</summary>
    public class SleepingSettings
    {
        internal SleepingSettings()
        {
        }

        /// <summary>Gets or sets the time a body must rest before it sleeps.</summary>
        public float TimeThreshold { get; set; }
    }

    /// <summary>
    /// The settings of a simulation.
    /// </summary>
    public class SimulationSettings
    {
        internal SimulationSettings()
        {
            Timing = new TimingSettings();
            Constraints = new ConstraintSettings();
            Motion = new MotionSettings();
            Sleeping = new SleepingSettings();
        }

        /// <summary>Gets or sets whether multithreading is used (held only).</summary>
        public bool EnableMultithreading { get; set; }

        /// <summary>Gets or sets whether the collision domain is synchronized (held only).</summary>
        public bool SynchronizeCollisionDomain { get; set; }

        /// <summary>Gets the timing settings.</summary>
        public TimingSettings Timing { get; private set; }

        /// <summary>Gets the constraint settings.</summary>
        public ConstraintSettings Constraints { get; private set; }

        /// <summary>Gets the motion settings.</summary>
        public MotionSettings Motion { get; private set; }

        /// <summary>Gets the sleeping settings.</summary>
        public SleepingSettings Sleeping { get; private set; }
    }

    /// <summary>
    /// A plain physics simulation. Update moves each dynamic body by its velocity and the
    /// gravity effects that reach it, and each kinematic body by its velocity. There is no level
    /// geometry: dynamic bodies are kept with their lowest point at y >= 0. Bodies do not push
    /// each other.
    /// </summary>
    public class Simulation
    {
        /// <summary>
        /// Creates an empty simulation with its collision domain.
        /// </summary>
        public Simulation()
        {
            CollisionDomain = new CollisionDomain();
            Settings = new SimulationSettings();
            ForceEffects = new ForceEffectCollection();
            RigidBodies = new RigidBodyCollection(CollisionDomain);
            Constraints = new ConstraintCollection();
        }

        /// <summary>Gets the collision domain that holds the bodies' collision objects.</summary>
        public CollisionDomain CollisionDomain { get; private set; }

        /// <summary>Gets the settings.</summary>
        public SimulationSettings Settings { get; private set; }

        /// <summary>Gets the force effects.</summary>
        public ForceEffectCollection ForceEffects { get; private set; }

        /// <summary>Gets the rigid bodies.</summary>
        public RigidBodyCollection RigidBodies { get; private set; }

        /// <summary>Gets the constraints.</summary>
        public ConstraintCollection Constraints { get; private set; }

        /// <summary>
        /// Advances the simulation by deltaTime seconds (at most FixedTimeStep * MaxNumberOfSteps).
        /// </summary>
        public void Update(float deltaTime)
        {
            float maxStep = Settings.Timing.FixedTimeStep * Math.Max(1, Settings.Timing.MaxNumberOfSteps);
            float dt = Math.Max(0f, deltaTime);
            if (maxStep > 0f && dt > maxStep)
            {
                dt = maxStep;
            }

            foreach (RigidBody body in RigidBodies.ToArray())
            {
                if (body.MotionType == MotionType.Static)
                {
                    continue;
                }

                Vector3F velocity = body.LinearVelocity;
                if (body.MotionType == MotionType.Dynamic)
                {
                    foreach (ForceEffect effect in ForceEffects)
                    {
                        Gravity gravity = effect as Gravity;
                        if (gravity != null && gravity.Affects(body))
                        {
                            velocity = velocity + dt * gravity.Acceleration;
                        }
                    }
                }

                Pose pose = body.Pose;
                pose.Position = pose.Position + dt * velocity;

                if (body.MotionType == MotionType.Dynamic)
                {
                    float lowest = LowestPoint(body, pose);
                    if (lowest < 0f)
                    {
                        pose.Position.Y -= lowest;
                        if (velocity.Y < 0f)
                        {
                            velocity.Y = 0f;
                        }
                    }
                }

                body.Pose = pose;
                body.LinearVelocity = velocity;
            }
        }

        /// <summary>
        /// The lowest world y of the body's shape at the given pose (its origin's y for shapes
        /// without extent).
        /// </summary>
        private static float LowestPoint(RigidBody body, Pose pose)
        {
            Vector3F scale = body.Scale;
            CapsuleShape capsule = body.Shape as CapsuleShape;
            if (capsule != null)
            {
                float radius = capsule.Radius * Math.Max(Math.Abs(scale.X), Math.Abs(scale.Z));
                float half = Math.Max(0f, capsule.Height * Math.Abs(scale.Y) / 2f - radius);
                Vector3F axis = pose.ToWorldDirection(Vector3F.UnitY);
                return pose.Position.Y - Math.Abs(axis.Y) * half - radius;
            }

            TriangleMeshShape meshShape = body.Shape as TriangleMeshShape;
            if (meshShape != null && meshShape.Mesh.NumberOfTriangles > 0)
            {
                float lowest = float.MaxValue;
                TriangleMesh mesh = meshShape.Mesh;
                for (int i = 0; i < mesh.NumberOfTriangles; i++)
                {
                    Triangle t = mesh.GetTriangle(i);
                    lowest = Math.Min(lowest, WorldY(t.Vertex0, scale, pose));
                    lowest = Math.Min(lowest, WorldY(t.Vertex1, scale, pose));
                    lowest = Math.Min(lowest, WorldY(t.Vertex2, scale, pose));
                }

                return lowest;
            }

            return pose.Position.Y;
        }

        private static float WorldY(Vector3F local, Vector3F scale, Pose pose)
        {
            return pose.ToWorldPosition(new Vector3F(local.X * scale.X, local.Y * scale.Y, local.Z * scale.Z)).Y;
        }
    }
}
