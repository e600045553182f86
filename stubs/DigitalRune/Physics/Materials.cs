// Stand-in for the DigitalRune physics engine (not served): surface materials, held only.
namespace DigitalRune.Physics.Materials
{
    /// <summary>
    /// A physics material of a body.
    /// </summary>
    public interface IMaterial
    {
    }

    /// <summary>
    /// A material with the same values over the whole body (held only).
    /// </summary>
    public class UniformMaterial : IMaterial
    {
        /// <summary>
        /// Creates a material.
        /// </summary>
        public UniformMaterial()
        {
        }

        /// <summary>Gets or sets the restitution.</summary>
        public float Restitution { get; set; }

        /// <summary>Gets or sets the static friction.</summary>
        public float StaticFriction { get; set; }

        /// <summary>Gets or sets the dynamic friction.</summary>
        public float DynamicFriction { get; set; }
    }
}
