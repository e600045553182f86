// Stand-in for DigitalRune.Geometry (not served): a list of triangles.
using System;
using System.Collections.Generic;
using DigitalRune.Geometry.Shapes;
using DigitalRune.Mathematics.Algebra;

namespace DigitalRune.Geometry.Meshes
{
    /// <summary>
    /// A mesh stored as a list of separate triangles.
    /// </summary>
    public class TriangleMesh
    {
        private readonly List<Triangle> _triangles = new List<Triangle>();

        /// <summary>
        /// Creates an empty mesh.
        /// </summary>
        public TriangleMesh()
        {
        }

        /// <summary>Gets the number of triangles.</summary>
        public int NumberOfTriangles
        {
            get { return _triangles.Count; }
        }

        /// <summary>
        /// Adds a triangle.
        /// </summary>
        public void Add(Triangle triangle)
        {
            _triangles.Add(triangle);
        }

        /// <summary>
        /// Gets the triangle with the given index.
        /// </summary>
        public Triangle GetTriangle(int index)
        {
            return _triangles[index];
        }

        /// <summary>
        /// Transforms every vertex by the matrix.
        /// </summary>
        public void Transform(Matrix44F matrix)
        {
            for (int i = 0; i < _triangles.Count; i++)
            {
                Triangle t = _triangles[i];
                _triangles[i] = new Triangle(
                    matrix.TransformPosition(t.Vertex0),
                    matrix.TransformPosition(t.Vertex1),
                    matrix.TransformPosition(t.Vertex2));
            }
        }

        /// <summary>
        /// Computes a normal for each triangle corner (index = 3 * triangle + corner). Each corner
        /// averages the face normals of the triangles that share its position and whose normal is
        /// within angleLimit (radians) of its own face normal; with useWeightedNormals the faces
        /// are weighted by their area.
        /// </summary>
        public Vector3F[] ComputeNormals(bool useWeightedNormals, float angleLimit)
        {
            int count = _triangles.Count;
            Vector3F[] faceNormals = new Vector3F[count];
            Vector3F[] weightedNormals = new Vector3F[count];
            Dictionary<Vector3F, List<int>> trianglesAtVertex = new Dictionary<Vector3F, List<int>>();
            for (int i = 0; i < count; i++)
            {
                Triangle t = _triangles[i];
                Vector3F cross = Vector3F.Cross(t.Vertex1 - t.Vertex0, t.Vertex2 - t.Vertex0);
                weightedNormals[i] = cross;
                faceNormals[i] = cross;
                faceNormals[i].TryNormalize();
                AddToVertex(trianglesAtVertex, t.Vertex0, i);
                AddToVertex(trianglesAtVertex, t.Vertex1, i);
                AddToVertex(trianglesAtVertex, t.Vertex2, i);
            }

            float cosLimit = (float)Math.Cos(angleLimit);
            Vector3F[] normals = new Vector3F[3 * count];
            for (int i = 0; i < count; i++)
            {
                Triangle t = _triangles[i];
                for (int corner = 0; corner < 3; corner++)
                {
                    Vector3F vertex = corner == 0 ? t.Vertex0 : (corner == 1 ? t.Vertex1 : t.Vertex2);
                    Vector3F sum = Vector3F.Zero;
                    foreach (int other in trianglesAtVertex[vertex])
                    {
                        if (other == i || Vector3F.Dot(faceNormals[i], faceNormals[other]) >= cosLimit)
                        {
                            sum = sum + (useWeightedNormals ? weightedNormals[other] : faceNormals[other]);
                        }
                    }

                    if (!sum.TryNormalize())
                    {
                        sum = faceNormals[i];
                    }

                    normals[3 * i + corner] = sum;
                }
            }

            return normals;
        }

        private static void AddToVertex(Dictionary<Vector3F, List<int>> map, Vector3F vertex, int triangle)
        {
            List<int> list;
            if (!map.TryGetValue(vertex, out list))
            {
                list = new List<int>();
                map.Add(vertex, list);
            }

            if (!list.Contains(triangle))
            {
                list.Add(triangle);
            }
        }
    }
}
