// Stand-in for DigitalRune.Mathematics (not served): a single-precision rotation quaternion with real math.
using System;
using Microsoft.Xna.Framework;

namespace DigitalRune.Mathematics.Algebra
{
    /// <summary>
    /// A unit quaternion that describes a rotation. q1 * q2 applies q2 first, then q1.
    /// </summary>
    public struct QuaternionF
    {
        internal float W;
        internal float X;
        internal float Y;
        internal float Z;

        internal static readonly QuaternionF Identity = new QuaternionF(1f, 0f, 0f, 0f);

        internal QuaternionF(float w, float x, float y, float z)
        {
            W = w;
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// Creates a rotation about the x axis by the given angle in radians.
        /// </summary>
        public static QuaternionF CreateRotationX(float angle)
        {
            float half = angle * 0.5f;
            return new QuaternionF((float)Math.Cos(half), (float)Math.Sin(half), 0f, 0f);
        }

        /// <summary>
        /// Creates a rotation about the y axis by the given angle in radians.
        /// </summary>
        public static QuaternionF CreateRotationY(float angle)
        {
            float half = angle * 0.5f;
            return new QuaternionF((float)Math.Cos(half), 0f, (float)Math.Sin(half), 0f);
        }

        /// <summary>
        /// Multiplies two quaternions: the result rotates by b first, then by a.
        /// </summary>
        public static QuaternionF operator *(QuaternionF a, QuaternionF b)
        {
            return new QuaternionF(
                a.W * b.W - a.X * b.X - a.Y * b.Y - a.Z * b.Z,
                a.W * b.X + a.X * b.W + a.Y * b.Z - a.Z * b.Y,
                a.W * b.Y - a.X * b.Z + a.Y * b.W + a.Z * b.X,
                a.W * b.Z + a.X * b.Y - a.Y * b.X + a.Z * b.W);
        }

        /// <summary>
        /// Rotates a vector by this quaternion.
        /// </summary>
        public Vector3F Rotate(Vector3F v)
        {
            // v' = v + 2w (q x v) + 2 q x (q x v), with q the vector part.
            Vector3F q = new Vector3F(X, Y, Z);
            Vector3F t = 2f * Vector3F.Cross(q, v);
            return v + W * t + Vector3F.Cross(q, t);
        }

        internal QuaternionF Conjugate()
        {
            return new QuaternionF(W, -X, -Y, -Z);
        }

        internal Quaternion ToXna()
        {
            return new Quaternion(X, Y, Z, W);
        }

        internal static QuaternionF FromXna(Quaternion q)
        {
            return new QuaternionF(q.W, q.X, q.Y, q.Z);
        }
    }
}
