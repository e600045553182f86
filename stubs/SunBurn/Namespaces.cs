// Stand-in for SunBurn namespaces the game only imports (SynapseGaming.LightingSystem, not served):
// declared empty so the imports resolve.
namespace SynapseGaming.LightingSystem.Editor
{
}

namespace SynapseGaming.LightingSystem.Effects.Renderers
{
}

namespace SynapseGaming.LightingSystem.Utilities
{
}
