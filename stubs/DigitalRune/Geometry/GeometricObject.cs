// Stand-in for DigitalRune.Geometry (not served): objects that place a shape in the world.
using DigitalRune.Geometry.Shapes;
using DigitalRune.Mathematics.Algebra;

namespace DigitalRune.Geometry
{
    /// <summary>
    /// A shape placed in the world with a pose and a scale.
    /// </summary>
    public interface IGeometricObject
    {
        /// <summary>Gets the shape in local space.</summary>
        Shape Shape { get; }

        /// <summary>Gets the scale applied to the shape in local space.</summary>
        Vector3F Scale { get; }

        /// <summary>Gets the pose that places the scaled shape in the world.</summary>
        Pose Pose { get; }
    }

    /// <summary>
    /// A plain geometric object: a shape, a pose and a scale of one.
    /// </summary>
    public class GeometricObject : IGeometricObject
    {
        /// <summary>
        /// Creates a geometric object with the given shape and pose.
        /// </summary>
        public GeometricObject(Shape shape, Pose pose)
        {
            Shape = shape;
            Pose = pose;
            Scale = Vector3F.One;
        }

        /// <summary>Gets or sets the shape.</summary>
        public Shape Shape { get; set; }

        /// <summary>Gets the scale (always one here).</summary>
        public Vector3F Scale { get; private set; }

        /// <summary>Gets or sets the pose.</summary>
        public Pose Pose { get; set; }
    }
}
