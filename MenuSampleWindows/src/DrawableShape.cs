/*
 * Turns a geometric object's shape into a flat triangle list in a GPU vertex buffer and draws it
 * with a BasicEffect. LoadContent must run before Draw. It tessellates the shape, applies the
 * object's scale, builds one vertex per triangle corner with its normal, and stores the triangle
 * count that Draw later passes to DrawPrimitives. Draw binds that buffer, sets the world transform
 * from a pose and the diffuse colour, then renders once per effect pass.
 */
using DigitalRune.Geometry;
using DigitalRune.Geometry.Meshes;
using DigitalRune.Geometry.Shapes;
using DigitalRune.Mathematics.Algebra;
using Indiefreaks.Xna.Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Menu_Sample_Windows
{
    public class DrawableShape
    {
        private VertexBuffer _vertexBuffer;
        private int _numberOfTriangles;

        public bool IsTwoSided { get; set; }

        public void LoadContent(GraphicsDevice graphicsDevice, IGeometricObject geometricObject)
        {
            // Tessellates the shape into a triangle mesh; the two arguments are the tessellation
            // tolerance and iteration limit handed to the geometry library.
            TriangleMesh triangleMesh = geometricObject.Shape.GetMesh(0.01f, 3);

            // Scale mesh to match the size of the geometric object.
            if (geometricObject.Scale != Vector3F.One)
                triangleMesh.Transform(Matrix44F.CreateScale(geometricObject.Scale));

            // The number of triangles.
            _numberOfTriangles = triangleMesh.NumberOfTriangles;

            // Create vertex buffer and buffer data into it.
            VertexPositionNormalTexture[] vertices = new VertexPositionNormalTexture[triangleMesh.NumberOfTriangles * 3];
            // Normals come back one per triangle corner, read below at index i*3+k. The angle is
            // expected in radians, hence the conversion from 70 degrees.
            Vector3F[] normals = triangleMesh.ComputeNormals(false,MathHelper.ToRadians(70));
            for (int i = 0; i < _numberOfTriangles; i++)
            {
                Triangle triangle = triangleMesh.GetTriangle(i);
                vertices[i * 3 + 0] = new VertexPositionNormalTexture((Vector3)triangle.Vertex0, (Vector3)normals[i * 3 + 0], Vector2.Zero);
                // Vertex2 is written before Vertex1, which reverses each triangle's winding order.
                // The normal indices are swapped the same way so each position keeps its own
                // normal.
                vertices[i * 3 + 1] = new VertexPositionNormalTexture((Vector3)triangle.Vertex2, (Vector3)normals[i * 3 + 2], Vector2.Zero);
                vertices[i * 3 + 2] = new VertexPositionNormalTexture((Vector3)triangle.Vertex1, (Vector3)normals[i * 3 + 1], Vector2.Zero);
            }

            _vertexBuffer = new VertexBuffer(graphicsDevice, vertices[0].GetType(), vertices.Length, BufferUsage.WriteOnly);
            _vertexBuffer.SetData(vertices);

            IsTwoSided = true;
        }


        public void Draw(GraphicsDevice graphicsDevice, BasicEffect effect, Pose pose, Color color)
        {
            // Sets point-clamp on the 16 pixel samplers before drawing (MonoGame's DesktopGL
            // device has no vertex sampler slots).
            for (int i = 0; i < 16; i++)
            {
                graphicsDevice.SamplerStates[i] = SamplerState.PointClamp;
            }

            graphicsDevice.SetVertexBuffer(_vertexBuffer);

            // The pose becomes the world matrix. Only the colour's RGB goes into DiffuseColor, so
            // its alpha is dropped.
            effect.World = (Matrix)pose;
            effect.DiffuseColor = color.ToVector3();

            foreach (EffectPass effectPass in effect.CurrentTechnique.Passes)
            {
                effectPass.Apply();

                // Vertices are laid out three per triangle with none shared, so the triangle count
                // from LoadContent is the primitive count, starting at vertex 0.
                graphicsDevice.DrawPrimitives(PrimitiveType.TriangleList, 0, _numberOfTriangles);
            }
        }
        public DrawableShape()
        {
        }
    }
}
