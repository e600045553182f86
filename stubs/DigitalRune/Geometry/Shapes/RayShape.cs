// Stand-in for DigitalRune.Geometry (not served): a ray (a segment from an origin along a direction).
using DigitalRune.Geometry.Meshes;
using DigitalRune.Mathematics.Algebra;

namespace DigitalRune.Geometry.Shapes
{
    /// <summary>
    /// A ray of finite length that starts at Origin and points along Direction.
    /// </summary>
    public class RayShape : Shape
    {
        private Vector3F _direction;

        /// <summary>
        /// Creates a ray. The direction is normalized.
        /// </summary>
        public RayShape(Vector3F origin, Vector3F direction, float length)
        {
            Origin = origin;
            Direction = direction;
            Length = length;
        }

        /// <summary>Gets or sets the start of the ray in local space.</summary>
        public Vector3F Origin { get; set; }

        /// <summary>Gets or sets the direction of the ray; the value set is normalized.</summary>
        public Vector3F Direction
        {
            get
            {
                return _direction;
            }
            set
            {
                _direction = value;
                _direction.TryNormalize();
            }
        }

        /// <summary>Gets or sets the length of the ray.</summary>
        public float Length { get; set; }

        /// <summary>
        /// Gets or sets whether a query keeps only the nearest hit of this ray.
        /// </summary>
        public bool StopsAtFirstHit { get; set; }

        /// <summary>
        /// Returns an empty mesh: a ray has no surface.
        /// </summary>
        public override TriangleMesh GetMesh(float absoluteDistanceThreshold, int iterationLimit)
        {
            return new TriangleMesh();
        }
    }
}
