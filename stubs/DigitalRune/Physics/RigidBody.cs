// Stand-in for the DigitalRune physics engine (not served): a rigid body that holds its state.
using DigitalRune.Geometry;
using DigitalRune.Geometry.Collisions;
using DigitalRune.Geometry.Shapes;
using DigitalRune.Mathematics.Algebra;
using DigitalRune.Physics.Materials;

namespace DigitalRune.Physics
{
    /// <summary>
    /// How the simulation moves a body.
    /// </summary>
    public enum MotionType
    {
        /// <summary>Never moves.</summary>
        Static,

        /// <summary>Moves by its velocity only, without forces.</summary>
        Kinematic,

        /// <summary>Moves by its velocity and the force effects.</summary>
        Dynamic
    }

    /// <summary>
    /// The mass properties of a body (the stand-in uses the mass only).
    /// </summary>
    public class MassFrame
    {
        internal float Mass = 1f;

        private MassFrame()
        {
        }

        /// <summary>
        /// Creates a mass frame with the given mass for the shape.
        /// </summary>
        public static MassFrame FromShapeAndMass(Shape shape, Vector3F scale, float mass, float relativeDistanceThreshold, int iterationLimit)
        {
            return new MassFrame { Mass = mass };
        }
    }

    /// <summary>
    /// A rigid body: a shape with a pose and velocities. Its collision object (whose geometric
    /// object is the body itself) joins the collision domain when the body is added to a
    /// simulation.
    /// </summary>
    public class RigidBody : IGeometricObject
    {
        /// <summary>
        /// Creates a dynamic body with the given shape at the origin, mass 1.
        /// </summary>
        public RigidBody(Shape shape)
        {
            Shape = shape;
            Scale = Vector3F.One;
            Pose = Pose.Identity;
            MotionType = MotionType.Dynamic;
            CollisionObject = new CollisionObject(this);
        }

        /// <summary>Gets or sets the name.</summary>
        public string Name { get; set; }

        /// <summary>Gets the shape.</summary>
        public Shape Shape { get; internal set; }

        /// <summary>Gets the scale (always one here).</summary>
        public Vector3F Scale { get; private set; }

        /// <summary>Gets or sets the pose (position of the shape's local origin and orientation).</summary>
        public Pose Pose { get; set; }

        /// <summary>Gets or sets the mass frame; null means mass 1.</summary>
        public MassFrame MassFrame { get; set; }

        /// <summary>Gets or sets the material (held only).</summary>
        public IMaterial Material { get; set; }

        /// <summary>Gets or sets data of the application.</summary>
        public object UserData { get; set; }

        /// <summary>Gets or sets the motion type.</summary>
        public MotionType MotionType { get; set; }

        /// <summary>Gets whether the body sleeps (never, in the stand-in).</summary>
        public bool IsSleeping { get; private set; }

        /// <summary>Gets or sets whether continuous collision detection is on (held only).</summary>
        public bool CcdEnabled { get; set; }

        /// <summary>Gets the collision object of the body.</summary>
        public CollisionObject CollisionObject { get; private set; }

        /// <summary>Gets or sets whether rotation about x is locked (held only).</summary>
        public bool LockRotationX { get; set; }

        /// <summary>Gets or sets whether rotation about y is locked (held only).</summary>
        public bool LockRotationY { get; set; }

        /// <summary>Gets or sets whether rotation about z is locked (held only).</summary>
        public bool LockRotationZ { get; set; }

        /// <summary>Gets or sets the linear velocity in units per second.</summary>
        public Vector3F LinearVelocity { get; set; }

        /// <summary>Gets or sets the angular velocity (held only).</summary>
        public Vector3F AngularVelocity { get; set; }

        /// <summary>
        /// Changes the linear velocity of a dynamic body by impulse / mass.
        /// </summary>
        public void ApplyLinearImpulse(Vector3F impulse)
        {
            if (MotionType != MotionType.Dynamic)
            {
                return;
            }

            float mass = MassFrame != null && MassFrame.Mass > 0f ? MassFrame.Mass : 1f;
            LinearVelocity = LinearVelocity + (1f / mass) * impulse;
        }

        /// <summary>
        /// Wakes the body up.
        /// </summary>
        public void WakeUp()
        {
            IsSleeping = false;
        }
    }
}
