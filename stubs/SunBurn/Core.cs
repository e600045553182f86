// Stand-in for the SunBurn renderer's core (SynapseGaming.LightingSystem.Core, not served): a plain
// manager registry and preference holders; nothing 3D is drawn.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SynapseGaming.LightingSystem.Lights;
using SynapseGaming.LightingSystem.Rendering;
using SynapseGaming.LightingSystem.Shadows;

namespace SynapseGaming.LightingSystem.Core
{
    /// <summary>
    /// Marks a manager that can be registered in the <see cref="SceneInterface"/>.
    /// </summary>
    public interface IManagerService
    {
    }

    /// <summary>
    /// The view and projection a scene is rendered with.
    /// </summary>
    public interface ISceneState
    {
        /// <summary>
        /// Gets the view matrix.
        /// </summary>
        Matrix View { get; }

        /// <summary>
        /// Gets the projection matrix.
        /// </summary>
        Matrix Projection { get; }
    }

    /// <summary>
    /// Level of detail asked for effects and lighting.
    /// </summary>
    public enum DetailPreference
    {
        /// <summary>Highest detail.</summary>
        High,

        /// <summary>Medium detail.</summary>
        Medium
    }

    /// <summary>
    /// Texture sampling preference.
    /// </summary>
    public enum SamplingPreference
    {
        /// <summary>Best quality sampling.</summary>
        Quality
    }

    /// <summary>
    /// How a scene object is updated.
    /// </summary>
    public enum UpdateType
    {
        /// <summary>Updated automatically each frame.</summary>
        Automatic
    }

    /// <summary>
    /// Whether a scene object is rendered and casts shadows.
    /// </summary>
    public enum ObjectVisibility
    {
        /// <summary>Not rendered.</summary>
        None,

        /// <summary>Rendered and casting shadows.</summary>
        RenderedAndCastShadows
    }

    /// <summary>
    /// Rendering preferences; the stand-in only holds them.
    /// </summary>
    public class LightingSystemPreferences
    {
        /// <summary>
        /// Gets or sets the effect detail.
        /// </summary>
        public DetailPreference EffectDetail { get; set; }

        /// <summary>
        /// Gets or sets the lighting detail.
        /// </summary>
        public DetailPreference LightingDetail { get; set; }

        /// <summary>
        /// Gets or sets the texture sampling.
        /// </summary>
        public SamplingPreference TextureSampling { get; set; }
    }

    /// <summary>
    /// Holds the renderer's resources; the stand-in holds none.
    /// </summary>
    public interface IResourceManager
    {
        /// <summary>
        /// Releases the held resources.
        /// </summary>
        void Clear();
    }

    /// <summary>
    /// The scene: its built-in managers and the registry of added managers.
    /// </summary>
    public class SceneInterface
    {
        private readonly List<IManagerService> managers = new List<IManagerService>();
        private readonly LightManager lightManager = new LightManager();
        private readonly ObjectManager objectManager = new ObjectManager();
        private readonly PlainManager plainManager = new PlainManager();

        internal SceneInterface(GraphicsDeviceManager graphicsDeviceManager)
        {
            GraphicsDeviceManager = graphicsDeviceManager;
        }

        /// <summary>
        /// Gets the graphics device service the scene renders with.
        /// </summary>
        public IGraphicsDeviceService GraphicsDeviceManager { get; private set; }

        /// <summary>
        /// Gets the light manager.
        /// </summary>
        public ILightManager LightManager
        {
            get { return lightManager; }
        }

        /// <summary>
        /// Gets the object manager.
        /// </summary>
        public IObjectManager ObjectManager
        {
            get { return objectManager; }
        }

        /// <summary>
        /// Gets the render manager.
        /// </summary>
        public IRenderManager RenderManager
        {
            get { return plainManager; }
        }

        /// <summary>
        /// Gets the shadow map manager.
        /// </summary>
        public IShadowMapManager ShadowMapManager
        {
            get { return plainManager; }
        }

        /// <summary>
        /// Gets the resource manager.
        /// </summary>
        public IResourceManager ResourceManager
        {
            get { return plainManager; }
        }

        /// <summary>
        /// Finds a registered manager of type T (or derived from T); null when there is none.
        /// </summary>
        public T GetManager<T>() where T : class, IManagerService
        {
            return GetManager<T>(false);
        }

        /// <summary>
        /// Finds a registered manager of type T (or derived from T). When none is registered it
        /// throws if <paramref name="required"/> is true and returns null otherwise.
        /// </summary>
        public T GetManager<T>(bool required) where T : class, IManagerService
        {
            foreach (IManagerService manager in managers)
            {
                T found = manager as T;
                if (found != null)
                {
                    return found;
                }
            }

            if (required)
            {
                throw new InvalidOperationException("No manager of type " + typeof(T).Name + " is registered.");
            }

            return null;
        }

        /// <summary>
        /// Registers a manager.
        /// </summary>
        public void AddManager(IManagerService manager)
        {
            managers.Add(manager);
        }

        /// <summary>
        /// Empties the scene's lights and objects; registered managers stay.
        /// </summary>
        public void Unload()
        {
            lightManager.Clear();
            objectManager.Clear();
        }

        /// <summary>
        /// Empties the scene's lights and objects; registered managers stay.
        /// </summary>
        public void Clear()
        {
            lightManager.Clear();
            objectManager.Clear();
        }
    }

    /// <summary>
    /// The light manager: holds the submitted lights.
    /// </summary>
    internal sealed class LightManager : ILightManager
    {
        private readonly List<ILight> lights = new List<ILight>();

        public void Submit(ILight light)
        {
            lights.Add(light);
        }

        public void Unload()
        {
            lights.Clear();
        }

        public void Clear()
        {
            lights.Clear();
        }
    }

    /// <summary>
    /// The object manager: holds the submitted scene entities.
    /// </summary>
    internal sealed class ObjectManager : IObjectManager
    {
        private readonly List<SceneEntity> entities = new List<SceneEntity>();

        public void Submit(SceneEntity entity)
        {
            entities.Add(entity);
        }

        public void Unload()
        {
            entities.Clear();
        }

        public void Clear()
        {
            entities.Clear();
        }
    }

    /// <summary>
    /// Render, shadow map and resource manager: hold nothing.
    /// </summary>
    internal sealed class PlainManager : IRenderManager, IShadowMapManager, IResourceManager
    {
        public void Clear()
        {
        }
    }
}
