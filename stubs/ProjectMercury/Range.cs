// Stand-in for the Mercury Particle Engine (ProjectMercury, not served): a plain stand-in.
// The value ranges particles are released with; they only hold their values.

namespace ProjectMercury
{
    /// <summary>
    /// A range of float values, from a minimum to a maximum.
    /// </summary>
    public struct Range
    {
        private readonly float minimum;
        private readonly float maximum;

        /// <summary>
        /// Creates a range from <paramref name="minimum"/> to <paramref name="maximum"/>.
        /// </summary>
        public Range(float minimum, float maximum)
        {
            this.minimum = minimum;
            this.maximum = maximum;
        }

        /// <summary>
        /// A range holding the single value <paramref name="value"/>.
        /// </summary>
        public static implicit operator Range(float value)
        {
            return new Range(value, value);
        }
    }

    /// <summary>
    /// A range for each colour channel.
    /// </summary>
    public struct ColourRange
    {
        /// <summary>The red channel.</summary>
        public Range Red;

        /// <summary>The green channel.</summary>
        public Range Green;

        /// <summary>The blue channel.</summary>
        public Range Blue;
    }

    /// <summary>
    /// A range for each rotation angle, in radians.
    /// </summary>
    public struct RotationRange
    {
        /// <summary>Rotation about the X axis.</summary>
        public Range Pitch;

        /// <summary>Rotation about the Y axis.</summary>
        public Range Yaw;

        /// <summary>Rotation about the Z axis.</summary>
        public Range Roll;
    }
}
