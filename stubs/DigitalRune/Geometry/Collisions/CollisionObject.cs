// Stand-in for DigitalRune.Geometry (not served): objects taking part in collision detection.
namespace DigitalRune.Geometry.Collisions
{
    /// <summary>
    /// How a collision object takes part in collisions.
    /// </summary>
    public enum CollisionObjectType
    {
        /// <summary>A normal object.</summary>
        Default,

        /// <summary>An object that only reports contacts (the stand-in treats both alike).</summary>
        Trigger
    }

    /// <summary>
    /// Wraps a geometric object for collision detection and gives it a collision group.
    /// </summary>
    public class CollisionObject
    {
        /// <summary>
        /// Creates a collision object for the given geometric object, in group 0.
        /// </summary>
        public CollisionObject(IGeometricObject geometricObject)
        {
            GeometricObject = geometricObject;
        }

        /// <summary>Gets or sets the collision group that the collision filter reads.</summary>
        public int CollisionGroup { get; set; }

        /// <summary>Gets or sets the geometric object (shape and pose).</summary>
        public IGeometricObject GeometricObject { get; set; }

        /// <summary>Gets or sets the type.</summary>
        public CollisionObjectType Type { get; set; }
    }
}
