// Stand-in for DigitalRune.Mathematics (not served): a single-precision 3D vector with real math.
using System;
using Microsoft.Xna.Framework;

namespace DigitalRune.Mathematics.Algebra
{
    /// <summary>
    /// A vector with three single-precision components.
    /// </summary>
    public struct Vector3F
    {
        /// <summary>The x component.</summary>
        public float X;

        /// <summary>The y component.</summary>
        public float Y;

        /// <summary>The z component.</summary>
        public float Z;

        /// <summary>The vector (0, 0, 0).</summary>
        public static readonly Vector3F Zero = new Vector3F(0f, 0f, 0f);

        /// <summary>The vector (1, 1, 1).</summary>
        public static readonly Vector3F One = new Vector3F(1f, 1f, 1f);

        /// <summary>The vector (1, 0, 0).</summary>
        public static readonly Vector3F UnitX = new Vector3F(1f, 0f, 0f);

        /// <summary>The vector (0, 1, 0).</summary>
        public static readonly Vector3F UnitY = new Vector3F(0f, 1f, 0f);

        /// <summary>The vector (0, 0, 1).</summary>
        public static readonly Vector3F UnitZ = new Vector3F(0f, 0f, 1f);

        /// <summary>
        /// Creates a vector from its components.
        /// </summary>
        public Vector3F(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// Gets the length of the vector.
        /// </summary>
        public float Length
        {
            get { return (float)Math.Sqrt(X * X + Y * Y + Z * Z); }
        }

        /// <summary>
        /// Scales the vector to length 1. Throws DivideByZeroException for a zero vector.
        /// </summary>
        public void Normalize()
        {
            float length = Length;
            if (length == 0f)
            {
                throw new DivideByZeroException("Cannot normalize a vector with length 0.");
            }

            X /= length;
            Y /= length;
            Z /= length;
        }

        /// <summary>
        /// Scales the vector to length 1 if it is not zero; returns false and leaves it unchanged
        /// otherwise.
        /// </summary>
        public bool TryNormalize()
        {
            float length = Length;
            if (length == 0f || float.IsNaN(length) || float.IsInfinity(length))
            {
                return false;
            }

            X /= length;
            Y /= length;
            Z /= length;
            return true;
        }

        /// <summary>
        /// Converts the vector to XNA's Vector3.
        /// </summary>
        public Vector3 ToXna()
        {
            return new Vector3(X, Y, Z);
        }

        /// <summary>Adds two vectors.</summary>
        public static Vector3F operator +(Vector3F a, Vector3F b)
        {
            return new Vector3F(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        }

        /// <summary>Subtracts the second vector from the first.</summary>
        public static Vector3F operator -(Vector3F a, Vector3F b)
        {
            return new Vector3F(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        }

        /// <summary>Multiplies a vector by a scalar.</summary>
        public static Vector3F operator *(float scalar, Vector3F vector)
        {
            return new Vector3F(scalar * vector.X, scalar * vector.Y, scalar * vector.Z);
        }

        /// <summary>Multiplies a vector by a scalar.</summary>
        public static Vector3F operator *(Vector3F vector, float scalar)
        {
            return new Vector3F(scalar * vector.X, scalar * vector.Y, scalar * vector.Z);
        }

        /// <summary>Tells whether two vectors have equal components.</summary>
        public static bool operator ==(Vector3F a, Vector3F b)
        {
            return a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        }

        /// <summary>Tells whether two vectors differ in any component.</summary>
        public static bool operator !=(Vector3F a, Vector3F b)
        {
            return !(a == b);
        }

        /// <summary>Converts to XNA's Vector3.</summary>
        public static explicit operator Vector3(Vector3F vector)
        {
            return new Vector3(vector.X, vector.Y, vector.Z);
        }

        /// <summary>Converts from XNA's Vector3.</summary>
        public static explicit operator Vector3F(Vector3 vector)
        {
            return new Vector3F(vector.X, vector.Y, vector.Z);
        }

        /// <summary>Tells whether the object is a Vector3F with equal components.</summary>
        public override bool Equals(object obj)
        {
            return obj is Vector3F && this == (Vector3F)obj;
        }

        /// <summary>Returns a hash code of the components.</summary>
        public override int GetHashCode()
        {
            return HashCode.Combine(X, Y, Z);
        }

        internal float LengthSquared
        {
            get { return X * X + Y * Y + Z * Z; }
        }

        internal static float Dot(Vector3F a, Vector3F b)
        {
            return a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        }

        internal static Vector3F Cross(Vector3F a, Vector3F b)
        {
            return new Vector3F(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        }

        internal static Vector3F Negate(Vector3F a)
        {
            return new Vector3F(-a.X, -a.Y, -a.Z);
        }
    }
}
