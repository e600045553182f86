// Stand-in for DigitalRune.Geometry (not served): a position and orientation with real math.
using DigitalRune.Mathematics.Algebra;
using Microsoft.Xna.Framework;

namespace DigitalRune.Geometry
{
    /// <summary>
    /// A rigid transform: a rotation (Orientation) followed by a translation (Position).
    /// </summary>
    public struct Pose
    {
        /// <summary>The translation.</summary>
        public Vector3F Position;

        /// <summary>The rotation.</summary>
        public QuaternionF Orientation;

        /// <summary>No translation, no rotation.</summary>
        public static readonly Pose Identity = new Pose(Vector3F.Zero, QuaternionF.Identity);

        /// <summary>
        /// Creates a pose with the given position and no rotation.
        /// </summary>
        public Pose(Vector3F position)
            : this(position, QuaternionF.Identity)
        {
        }

        /// <summary>
        /// Creates a pose with the given position and orientation.
        /// </summary>
        public Pose(Vector3F position, QuaternionF orientation)
        {
            Position = position;
            Orientation = orientation;
        }

        /// <summary>
        /// Creates a pose from an XNA world matrix that holds only rotation and translation.
        /// </summary>
        public static Pose FromMatrix(Matrix matrix)
        {
            Quaternion rotation = Quaternion.CreateFromRotationMatrix(matrix);
            rotation.Normalize();
            return new Pose((Vector3F)matrix.Translation, QuaternionF.FromXna(rotation));
        }

        /// <summary>
        /// Converts the pose to an XNA world matrix.
        /// </summary>
        public Matrix ToXna()
        {
            Matrix m = Matrix.CreateFromQuaternion(Orientation.ToXna());
            m.Translation = (Vector3)Position;
            return m;
        }

        /// <summary>
        /// Rotates a direction from the pose's local space into world space.
        /// </summary>
        public Vector3F ToWorldDirection(Vector3F localDirection)
        {
            return Orientation.Rotate(localDirection);
        }

        /// <summary>
        /// Converts the pose to an XNA world matrix.
        /// </summary>
        public static explicit operator Matrix(Pose pose)
        {
            return pose.ToXna();
        }

        internal Vector3F ToWorldPosition(Vector3F localPosition)
        {
            return Orientation.Rotate(localPosition) + Position;
        }

        internal Vector3F ToLocalPosition(Vector3F worldPosition)
        {
            return Orientation.Conjugate().Rotate(worldPosition - Position);
        }

        internal Vector3F ToLocalDirection(Vector3F worldDirection)
        {
            return Orientation.Conjugate().Rotate(worldDirection);
        }
    }
}
