// Stand-in for the Indiefreaks.Xna game framework's instancing (Indiefreaks.Xna.Rendering.Instancing,
// not served): factories and instances hold what they are given; nothing is drawn.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SynapseGaming.LightingSystem.Core;

namespace Indiefreaks.Xna.Rendering.Instancing
{
    /// <summary>
    /// Holds the instance factories.
    /// </summary>
    public class InstancingManager : IManagerService
    {
        private readonly List<InstanceFactory> factories = new List<InstanceFactory>();

        /// <summary>
        /// Creates the manager.
        /// </summary>
        public InstancingManager()
        {
        }

        /// <summary>
        /// Creates a factory of instances of a model with a texture.
        /// </summary>
        public InstanceFactory CreateInstanceFactory(Model model, Texture2D texture)
        {
            InstanceFactory factory = new InstanceFactory(model, texture);
            factories.Add(factory);
            return factory;
        }

        /// <summary>
        /// Forgets every factory.
        /// </summary>
        public void Clear()
        {
            factories.Clear();
        }
    }

    /// <summary>
    /// Creates instances of one model and texture.
    /// </summary>
    public class InstanceFactory
    {
        private readonly List<InstanceEntity> instances = new List<InstanceEntity>();
        private Model model;
        private Texture2D texture;

        internal InstanceFactory(Model model, Texture2D texture)
        {
            this.model = model;
            this.texture = texture;
        }

        /// <summary>
        /// Creates an instance.
        /// </summary>
        public InstanceEntity CreateInstance()
        {
            InstanceEntity instance = new InstanceEntity();
            instances.Add(instance);
            return instance;
        }

        /// <summary>
        /// Forgets the instances, model and texture.
        /// </summary>
        public void Dispose()
        {
            instances.Clear();
            model = null;
            texture = null;
        }
    }

    /// <summary>
    /// One instance, placed by its world transform.
    /// </summary>
    public class InstanceEntity
    {
        internal InstanceEntity()
        {
            World = Matrix.Identity;
        }

        /// <summary>
        /// Gets or sets the world transform.
        /// </summary>
        public Matrix World { get; set; }
    }
}
