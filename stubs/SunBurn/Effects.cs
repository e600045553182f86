// Stand-in for the SunBurn renderer's effects and animation types (SynapseGaming.LightingSystem
// .Effects and .Animation, not served).
using Microsoft.Xna.Framework.Graphics;

namespace SynapseGaming.LightingSystem.Effects
{
    /// <summary>
    /// SunBurn's basic effect; here MonoGame's BasicEffect.
    /// </summary>
    public class SunBurnBasicEffect : BasicEffect
    {
        /// <summary>
        /// Creates the effect.
        /// </summary>
        public SunBurnBasicEffect(GraphicsDevice graphicsDevice)
            : base(graphicsDevice)
        {
        }
    }
}

namespace SynapseGaming.LightingSystem.Animation
{
    /// <summary>
    /// A skeleton bone (only named by the game).
    /// </summary>
    public class Bone
    {
    }
}
