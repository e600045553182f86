// Stand-in for DigitalRune.Geometry (not served): a triangle given by three vertices.
using DigitalRune.Mathematics.Algebra;

namespace DigitalRune.Geometry.Shapes
{
    /// <summary>
    /// A triangle. Seen from the side its normal points to, the vertices run counter-clockwise.
    /// </summary>
    public struct Triangle
    {
        /// <summary>The first vertex.</summary>
        public Vector3F Vertex0;

        /// <summary>The second vertex.</summary>
        public Vector3F Vertex1;

        /// <summary>The third vertex.</summary>
        public Vector3F Vertex2;

        /// <summary>
        /// Creates a triangle from three vertices.
        /// </summary>
        public Triangle(Vector3F vertex0, Vector3F vertex1, Vector3F vertex2)
        {
            Vertex0 = vertex0;
            Vertex1 = vertex1;
            Vertex2 = vertex2;
        }
    }
}
