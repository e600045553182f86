// Stand-in for the Indiefreaks.Xna game framework's particles (Indiefreaks.Xna.Rendering.Particles,
// not served): particle systems hold their Mercury effect; nothing is drawn.
using System.Collections.Generic;
using Indiefreaks.Xna.Core;
using Microsoft.Xna.Framework;
using ProjectMercury;
using SynapseGaming.LightingSystem.Core;

namespace Indiefreaks.Xna.Rendering.Particles
{
    /// <summary>
    /// A particle system holding a Mercury particle effect.
    /// </summary>
    public class ParticleSystem
    {
        /// <summary>
        /// Creates an empty particle system.
        /// </summary>
        public ParticleSystem()
        {
        }

        /// <summary>
        /// Gets or sets the particle effect.
        /// </summary>
        public ParticleEffect Effect { get; set; }

        /// <summary>
        /// Unloads the system's content (it holds none).
        /// </summary>
        public void UnloadContent(IContentCatalogue catalogue)
        {
        }
    }

    /// <summary>
    /// Holds the submitted particle systems.
    /// </summary>
    public class ParticleSystemManager : IManagerService
    {
        private readonly List<ParticleSystem> systems = new List<ParticleSystem>();

        /// <summary>
        /// Creates the manager.
        /// </summary>
        public ParticleSystemManager(GraphicsDeviceManager graphicsDeviceManager)
        {
        }

        /// <summary>
        /// Adds a particle system.
        /// </summary>
        public void SubmitParticleSystem(ParticleSystem particleSystem)
        {
            systems.Add(particleSystem);
        }

        /// <summary>
        /// Removes every particle system.
        /// </summary>
        public void Unload()
        {
            systems.Clear();
        }
    }
}
