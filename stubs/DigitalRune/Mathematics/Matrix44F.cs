// Stand-in for DigitalRune.Mathematics (not served): a 4x4 single-precision matrix (column vectors).
namespace DigitalRune.Mathematics.Algebra
{
    /// <summary>
    /// A 4x4 matrix that transforms column vectors: p' = M * p, translation in the last column.
    /// </summary>
    public struct Matrix44F
    {
        internal float M00, M01, M02, M03;
        internal float M10, M11, M12, M13;
        internal float M20, M21, M22, M23;
        internal float M30, M31, M32, M33;

        /// <summary>
        /// Creates a matrix that scales by the given factors along x, y and z.
        /// </summary>
        public static Matrix44F CreateScale(Vector3F scale)
        {
            Matrix44F m = new Matrix44F();
            m.M00 = scale.X;
            m.M11 = scale.Y;
            m.M22 = scale.Z;
            m.M33 = 1f;
            return m;
        }

        internal Vector3F TransformPosition(Vector3F p)
        {
            float x = M00 * p.X + M01 * p.Y + M02 * p.Z + M03;
            float y = M10 * p.X + M11 * p.Y + M12 * p.Z + M13;
            float z = M20 * p.X + M21 * p.Y + M22 * p.Z + M23;
            float w = M30 * p.X + M31 * p.Y + M32 * p.Z + M33;
            if (w != 1f && w != 0f)
            {
                return new Vector3F(x / w, y / w, z / w);
            }

            return new Vector3F(x, y, z);
        }
    }
}
