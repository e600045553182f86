// Stand-in for the SunBurn renderer's shadows (SynapseGaming.LightingSystem.Shadows, not served):
// no shadow is rendered.
namespace SynapseGaming.LightingSystem.Shadows
{
    /// <summary>
    /// Which objects cast shadows from a light.
    /// </summary>
    public enum ShadowType
    {
        /// <summary>No shadows.</summary>
        None,

        /// <summary>All objects cast shadows.</summary>
        AllObjects
    }

    /// <summary>
    /// The shadow map manager; the stand-in holds nothing.
    /// </summary>
    public interface IShadowMapManager
    {
        /// <summary>
        /// Releases the shadow maps.
        /// </summary>
        void Clear();
    }
}
