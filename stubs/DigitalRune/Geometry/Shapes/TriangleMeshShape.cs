// Stand-in for DigitalRune.Geometry (not served): a shape made of a triangle mesh.
using DigitalRune.Geometry.Meshes;

namespace DigitalRune.Geometry.Shapes
{
    /// <summary>
    /// A shape defined by a triangle mesh in local space. Rays hit both sides of each triangle.
    /// </summary>
    public class TriangleMeshShape : Shape
    {
        internal readonly TriangleMesh Mesh;

        /// <summary>
        /// Creates a shape that uses the given mesh (held by reference).
        /// </summary>
        public TriangleMeshShape(TriangleMesh mesh)
        {
            Mesh = mesh ?? new TriangleMesh();
        }

        /// <summary>
        /// Returns a copy of the mesh.
        /// </summary>
        public override TriangleMesh GetMesh(float absoluteDistanceThreshold, int iterationLimit)
        {
            TriangleMesh copy = new TriangleMesh();
            for (int i = 0; i < Mesh.NumberOfTriangles; i++)
            {
                copy.Add(Mesh.GetTriangle(i));
            }

            return copy;
        }
    }
}
