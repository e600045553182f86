// Stand-in for the DigitalRune physics engine (not served): a character controller on the plane y = 0.
using System;
using DigitalRune.Geometry;
using DigitalRune.Geometry.Shapes;
using DigitalRune.Mathematics.Algebra;

namespace DigitalRune.Physics.Specialized
{
    /// <summary>
    /// Moves an upright capsule (kept in the simulation as a kinematic body) by the velocity,
    /// jump and gravity it is given. Position is the centre of the capsule. With no level
    /// geometry, the capsule's bottom (Position.Y - Height / 2) is kept at y >= 0; the
    /// character has ground contact when it rests there.
    /// </summary>
    public class KinematicCharacterController
    {
        private float _width = 0.8f;
        private float _height = 1.8f;
        private float _verticalVelocity;

        /// <summary>
        /// Creates the controller and adds its body to the simulation, centred at the origin.
        /// </summary>
        public KinematicCharacterController(Simulation simulation)
        {
            Gravity = 9.81f;
            Body = new RigidBody(new CapsuleShape(_width / 2f, _height))
            {
                MotionType = MotionType.Kinematic
            };
            simulation.RigidBodies.Add(Body);
        }

        /// <summary>Gets the capsule body of the character.</summary>
        public RigidBody Body { get; private set; }

        /// <summary>Gets or sets the centre of the capsule.</summary>
        public Vector3F Position
        {
            get
            {
                return Body.Pose.Position;
            }
            set
            {
                Body.Pose = new Pose(value);
            }
        }

        /// <summary>Gets or sets the downward acceleration in units per second squared.</summary>
        public float Gravity { get; set; }

        /// <summary>Gets or sets the collision group of the body.</summary>
        public int CollisionGroup
        {
            get { return Body.CollisionObject.CollisionGroup; }
            set { Body.CollisionObject.CollisionGroup = value; }
        }

        /// <summary>Gets or sets the capsule's diameter.</summary>
        public float Width
        {
            get
            {
                return _width;
            }
            set
            {
                _width = value;
                Body.Shape = new CapsuleShape(_width / 2f, _height);
            }
        }

        /// <summary>Gets or sets the capsule's total height; the bottom stays where it is.</summary>
        public float Height
        {
            get
            {
                return _height;
            }
            set
            {
                Vector3F position = Position;
                position.Y += (value - _height) / 2f;
                _height = value;
                Body.Shape = new CapsuleShape(_width / 2f, _height);
                Position = position;
            }
        }

        /// <summary>Gets whether the character stands on the ground after the last Move.</summary>
        public bool HasGroundContact { get; private set; }

        /// <summary>
        /// Moves the character: horizontally by moveVelocity (x and z, units per second), and
        /// vertically by a jump (started only on the ground) and gravity.
        /// </summary>
        public void Move(Vector3F moveVelocity, float jumpVelocity, float deltaTime)
        {
            float dt = Math.Max(0f, deltaTime);
            if (jumpVelocity > 0f && HasGroundContact)
            {
                _verticalVelocity = jumpVelocity;
            }

            _verticalVelocity -= Gravity * dt;

            Vector3F position = Position;
            position.X += moveVelocity.X * dt;
            position.Z += moveVelocity.Z * dt;
            position.Y += _verticalVelocity * dt;

            float groundY = _height / 2f;
            if (position.Y <= groundY)
            {
                position.Y = groundY;
                _verticalVelocity = 0f;
                HasGroundContact = true;
            }
            else
            {
                HasGroundContact = false;
            }

            Position = position;
        }
    }
}
