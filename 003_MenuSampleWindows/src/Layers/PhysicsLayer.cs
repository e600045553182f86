using Indiefreaks.Xna.Core;
using Indiefreaks.Xna.Rendering;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace Menu_Sample_Windows.Layers
{
    /// <summary>
    /// SunBurn layer that draws the spawned zombies each frame and registers a renderer for rigid
    /// bodies.
    /// </summary>
    public class PhysicsLayer : SunBurnLayer
    {
        ZombieSpawnController _z;

        public PhysicsLayer(GameState gameState, ZombieSpawnController z) : base(gameState)
        {
            _z = z;
        }

        public override void Initialize()
        {
            base.Initialize();
            // Adds the renderer as an application component, so it draws outside this layer's own
            // draw calls.
            GameState.Application.Components.Add(new RigidBodyRenderer(GameState.Application));
        }

        public override void LoadContent(IContentCatalogue catalogue, ContentManager manager)
        {
        }

        public override void BeginDraw(GameTime gameTime)
        {
            base.BeginDraw(gameTime);

            // Zombies are drawn after the base BeginDraw has set up the frame.
            _z.Draw(gameTime);
        }
    }
}
