// Stand-in for DigitalRune.Geometry (not served): a capsule along the local y axis.
using System;
using DigitalRune.Geometry.Meshes;
using DigitalRune.Mathematics.Algebra;

namespace DigitalRune.Geometry.Shapes
{
    /// <summary>
    /// A capsule centred on the local origin along the y axis. Height is the total height,
    /// including both hemispherical caps.
    /// </summary>
    public class CapsuleShape : Shape
    {
        private const int Slices = 16;
        private const int StacksPerCap = 4;

        internal float Radius;
        internal float Height;

        /// <summary>
        /// Creates a capsule with the given radius and total height.
        /// </summary>
        public CapsuleShape(float radius, float height)
        {
            Radius = radius;
            Height = height;
        }

        /// <summary>
        /// Returns a new mesh: two tessellated hemispheres joined by a cylinder, faces outward.
        /// </summary>
        public override TriangleMesh GetMesh(float absoluteDistanceThreshold, int iterationLimit)
        {
            float half = Math.Max(0f, Height / 2f - Radius);

            // Rings from the top pole down to the bottom pole: (y, ring radius).
            int ringCount = 2 * (StacksPerCap + 1);
            float[] ringY = new float[ringCount];
            float[] ringR = new float[ringCount];
            for (int i = 0; i <= StacksPerCap; i++)
            {
                double top = (double)i / StacksPerCap * Math.PI / 2;
                ringY[i] = half + Radius * (float)Math.Cos(top);
                ringR[i] = Radius * (float)Math.Sin(top);

                double bottom = Math.PI / 2 + (double)i / StacksPerCap * Math.PI / 2;
                ringY[StacksPerCap + 1 + i] = -half + Radius * (float)Math.Cos(bottom);
                ringR[StacksPerCap + 1 + i] = Radius * (float)Math.Sin(bottom);
            }

            TriangleMesh mesh = new TriangleMesh();
            for (int ring = 0; ring < ringCount - 1; ring++)
            {
                for (int slice = 0; slice < Slices; slice++)
                {
                    Vector3F a0 = Point(ringY[ring], ringR[ring], slice);
                    Vector3F a1 = Point(ringY[ring], ringR[ring], slice + 1);
                    Vector3F b0 = Point(ringY[ring + 1], ringR[ring + 1], slice);
                    Vector3F b1 = Point(ringY[ring + 1], ringR[ring + 1], slice + 1);
                    AddOutward(mesh, a0, b0, b1, half);
                    AddOutward(mesh, a0, b1, a1, half);
                }
            }

            return mesh;
        }

        private static Vector3F Point(float y, float r, int slice)
        {
            double angle = 2 * Math.PI * slice / Slices;
            return new Vector3F(r * (float)Math.Cos(angle), y, r * (float)Math.Sin(angle));
        }

        private static void AddOutward(TriangleMesh mesh, Vector3F v0, Vector3F v1, Vector3F v2, float half)
        {
            Vector3F normal = Vector3F.Cross(v1 - v0, v2 - v0);
            if (normal.LengthSquared < 1e-12f)
            {
                return;
            }

            Vector3F centroid = (1f / 3f) * (v0 + v1 + v2);
            Vector3F axisPoint = new Vector3F(0f, Math.Clamp(centroid.Y, -half, half), 0f);
            if (Vector3F.Dot(normal, centroid - axisPoint) < 0f)
            {
                mesh.Add(new Triangle(v0, v2, v1));
            }
            else
            {
                mesh.Add(new Triangle(v0, v1, v2));
            }
        }
    }
}
