// Stand-in for the Indiefreaks.Xna game framework's layers (Indiefreaks.Xna.Rendering, not served):
// a game state draws its layers in the order they were added.
using Indiefreaks.Xna.Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using SynapseGaming.LightingSystem.Rendering;

namespace Indiefreaks.Xna.Rendering
{
    /// <summary>
    /// The renderers SunBurn can be set up with.
    /// </summary>
    public enum Renderers
    {
        /// <summary>Deferred rendering.</summary>
        Deferred
    }

    /// <summary>
    /// A drawing layer of a game state.
    /// </summary>
    public class Layer
    {
        /// <summary>
        /// Creates a layer of a game state.
        /// </summary>
        public Layer(GameState gameState)
        {
            GameState = gameState;
        }

        /// <summary>
        /// Gets the game state the layer belongs to.
        /// </summary>
        public GameState GameState { get; private set; }

        /// <summary>
        /// Called once when the state loads, after the layer's content is loaded.
        /// </summary>
        public virtual void Initialize()
        {
        }

        /// <summary>
        /// Called each frame before the layers draw.
        /// </summary>
        public virtual void BeginDraw(GameTime gameTime)
        {
        }

        /// <summary>
        /// Draws the layer.
        /// </summary>
        public virtual void Draw(GameTime gameTime)
        {
        }
    }

    /// <summary>
    /// A layer that holds a SunBurn scene. The scene is an engine scene: none is written, so the
    /// layer loads nothing.
    /// </summary>
    public class SunBurnLayer : Layer, IContentHost
    {
        /// <summary>
        /// Creates a layer without a scene.
        /// </summary>
        public SunBurnLayer(GameState gameState)
            : base(gameState)
        {
        }

        /// <summary>
        /// Creates a layer for a scene.
        /// </summary>
        /// <param name="gameState">The state the layer belongs to.</param>
        /// <param name="contentRoot">The content folder of the scene.</param>
        /// <param name="sceneName">The scene's asset name.</param>
        public SunBurnLayer(GameState gameState, string contentRoot, string sceneName)
            : base(gameState)
        {
        }

        /// <summary>
        /// Loads the scene (nothing here).
        /// </summary>
        public virtual void LoadContent(IContentCatalogue catalogue, ContentManager manager)
        {
        }

        /// <summary>
        /// Unloads the scene (nothing here).
        /// </summary>
        public virtual void UnloadContent(IContentCatalogue catalogue)
        {
        }
    }

    /// <summary>
    /// Shows the SunBurn splash for about two seconds (here a black screen), then sets
    /// SplashScreen.DisplayComplete.
    /// </summary>
    public class SunBurnSplashScreen : Layer
    {
        private const double DisplaySeconds = 2.0;

        private double shownSeconds;

        /// <summary>
        /// Creates the splash layer.
        /// </summary>
        /// <param name="gameState">The state the layer belongs to.</param>
        /// <param name="skippable">Whether the splash may be skipped (held only).</param>
        public SunBurnSplashScreen(GameState gameState, bool skippable)
            : base(gameState)
        {
            SplashScreen.DisplayComplete = false;
        }

        /// <summary>
        /// Counts the time the splash has been shown.
        /// </summary>
        public override void BeginDraw(GameTime gameTime)
        {
            shownSeconds += gameTime.ElapsedGameTime.TotalSeconds;
            if (shownSeconds >= DisplaySeconds)
            {
                SplashScreen.DisplayComplete = true;
            }
        }
    }

    /// <summary>
    /// The bounds of a model mesh, kept in its Tag.
    /// </summary>
    public class BoundingVolume
    {
        /// <summary>
        /// Creates bounds from a box and a sphere.
        /// </summary>
        public BoundingVolume(BoundingBox boundingBox, BoundingSphere boundingSphere)
        {
            BoundingBox = boundingBox;
            BoundingSphere = boundingSphere;
        }

        /// <summary>
        /// Gets the bounding sphere.
        /// </summary>
        public BoundingSphere BoundingSphere { get; private set; }

        /// <summary>
        /// Gets the bounding box.
        /// </summary>
        public BoundingBox BoundingBox { get; private set; }
    }
}
