// Stand-in for DigitalRune.Geometry (not served): the base of all shapes.
using DigitalRune.Geometry.Meshes;

namespace DigitalRune.Geometry.Shapes
{
    /// <summary>
    /// A shape in local space, without pose or scale.
    /// </summary>
    public abstract class Shape
    {
        /// <summary>
        /// Returns a new triangle mesh that approximates the shape. The stand-in tessellates with
        /// a fixed resolution; the parameters are accepted and not used.
        /// </summary>
        public abstract TriangleMesh GetMesh(float absoluteDistanceThreshold, int iterationLimit);
    }
}
