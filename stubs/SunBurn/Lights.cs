// Stand-in for the SunBurn renderer's lights (SynapseGaming.LightingSystem.Lights, not served):
// lights hold their values; nothing is lit.
using Microsoft.Xna.Framework;
using SynapseGaming.LightingSystem.Shadows;

namespace SynapseGaming.LightingSystem.Lights
{
    /// <summary>
    /// A light of the scene.
    /// </summary>
    public interface ILight
    {
    }

    /// <summary>
    /// Holds the lights submitted to the scene.
    /// </summary>
    public interface ILightManager
    {
        /// <summary>
        /// Adds a light.
        /// </summary>
        void Submit(ILight light);

        /// <summary>
        /// Removes every light.
        /// </summary>
        void Unload();

        /// <summary>
        /// Removes every light.
        /// </summary>
        void Clear();
    }

    /// <summary>
    /// Ambient light.
    /// </summary>
    public class AmbientLight : ILight
    {
        /// <summary>Gets or sets whether the light is on.</summary>
        public bool Enabled { get; set; }

        /// <summary>Gets or sets the colour.</summary>
        public Vector3 DiffuseColor { get; set; }

        /// <summary>Gets or sets the intensity.</summary>
        public float Intensity { get; set; }

        /// <summary>Gets or sets the ambient depth.</summary>
        public float Depth { get; set; }
    }

    /// <summary>
    /// Directional light.
    /// </summary>
    public class DirectionalLight : ILight
    {
        /// <summary>Gets or sets whether the light is on.</summary>
        public bool Enabled { get; set; }

        /// <summary>Gets or sets the colour.</summary>
        public Vector3 DiffuseColor { get; set; }

        /// <summary>Gets or sets the intensity.</summary>
        public float Intensity { get; set; }

        /// <summary>Gets or sets the direction.</summary>
        public Vector3 Direction { get; set; }

        /// <summary>Gets or sets what casts shadows.</summary>
        public ShadowType ShadowType { get; set; }

        /// <summary>Gets or sets the shadow quality.</summary>
        public float ShadowQuality { get; set; }

        /// <summary>Gets or sets the primary shadow bias.</summary>
        public float ShadowPrimaryBias { get; set; }

        /// <summary>Gets or sets the secondary shadow bias.</summary>
        public float ShadowSecondaryBias { get; set; }

        /// <summary>Gets or sets whether shadow detail is chosen per surface.</summary>
        public bool ShadowPerSurfaceLOD { get; set; }
    }

    /// <summary>
    /// Point light.
    /// </summary>
    public class PointLight : ILight
    {
        /// <summary>Gets or sets whether the light is on.</summary>
        public bool Enabled { get; set; }

        /// <summary>Gets or sets the colour.</summary>
        public Vector3 DiffuseColor { get; set; }

        /// <summary>Gets or sets the intensity.</summary>
        public float Intensity { get; set; }

        /// <summary>Gets or sets the position.</summary>
        public Vector3 Position { get; set; }

        /// <summary>Gets or sets the radius.</summary>
        public float Radius { get; set; }

        /// <summary>Gets or sets the falloff strength.</summary>
        public float FalloffStrength { get; set; }

        /// <summary>Gets or sets what casts shadows.</summary>
        public ShadowType ShadowType { get; set; }
    }
}
