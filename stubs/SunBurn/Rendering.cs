// Stand-in for the SunBurn renderer's scene types (SynapseGaming.LightingSystem.Rendering, not
// served): scene entities and objects hold their values; nothing 3D is drawn.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SynapseGaming.LightingSystem.Core;

namespace SynapseGaming.LightingSystem.Rendering
{
    /// <summary>
    /// Holds the scene entities submitted to the scene.
    /// </summary>
    public interface IObjectManager
    {
        /// <summary>
        /// Adds an entity (or scene object) to the scene.
        /// </summary>
        void Submit(SceneEntity entity);

        /// <summary>
        /// Removes every entity.
        /// </summary>
        void Unload();

        /// <summary>
        /// Removes every entity.
        /// </summary>
        void Clear();
    }

    /// <summary>
    /// The renderer; the stand-in holds nothing.
    /// </summary>
    public interface IRenderManager
    {
        /// <summary>
        /// Releases what the renderer holds.
        /// </summary>
        void Clear();
    }

    /// <summary>
    /// An entity that renders itself.
    /// </summary>
    public interface IRenderEntity
    {
        /// <summary>
        /// Renders the entity with the given scene state.
        /// </summary>
        void Render(ISceneState sceneState, GraphicsDevice graphicsDevice);
    }

    /// <summary>
    /// Something placed in the scene with a world transform and bounds.
    /// </summary>
    public class SceneEntity
    {
        private readonly string name;
        private BoundingBox objectBoundingBox;
        private BoundingSphere objectBoundingSphere;

        /// <summary>
        /// Creates an entity.
        /// </summary>
        /// <param name="name">The entity's name.</param>
        /// <param name="staticEntity">Whether the entity never moves (held only).</param>
        public SceneEntity(string name, bool staticEntity)
        {
            this.name = name;
            World = Matrix.Identity;
        }

        /// <summary>
        /// Gets or sets the world transform.
        /// </summary>
        public Matrix World { get; set; }

        /// <summary>
        /// Computes the entity's bounds in object space; the base gives an empty box and sphere at
        /// the origin.
        /// </summary>
        protected virtual void CalculateObjectBounds(ref BoundingBox objectBoundingBox, ref BoundingSphere objectBoundingSphere)
        {
            objectBoundingBox = new BoundingBox(Vector3.Zero, Vector3.Zero);
            objectBoundingSphere = new BoundingSphere(Vector3.Zero, 0f);
        }

        /// <summary>
        /// Recomputes the bounds through <see cref="CalculateObjectBounds"/>.
        /// </summary>
        public void CalculateBounds()
        {
            CalculateObjectBounds(ref objectBoundingBox, ref objectBoundingSphere);
        }
    }

    /// <summary>
    /// A model placed in the scene.
    /// </summary>
    public class SceneObject : SceneEntity
    {
        private readonly Model model;

        /// <summary>
        /// Creates a scene object for a model.
        /// </summary>
        public SceneObject(Model model)
            : base("SceneObject", false)
        {
            this.model = model;
        }

        /// <summary>
        /// Gets or sets how the object is updated.
        /// </summary>
        public UpdateType UpdateType { get; set; }

        /// <summary>
        /// Gets or sets whether the object is rendered.
        /// </summary>
        public ObjectVisibility Visibility { get; set; }

        /// <summary>
        /// Gets or sets the skinning bone transforms.
        /// </summary>
        public Matrix[] SkinBones { get; set; }

        /// <summary>
        /// Releases the object's skinning bones.
        /// </summary>
        public void Clear()
        {
            SkinBones = null;
        }
    }

    /// <summary>
    /// The engine's splash screen state.
    /// </summary>
    public static class SplashScreen
    {
        /// <summary>
        /// Gets whether the splash screen has been shown long enough.
        /// </summary>
        public static bool DisplayComplete { get; internal set; }
    }
}
