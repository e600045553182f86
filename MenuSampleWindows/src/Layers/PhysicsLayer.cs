/*
 * Draws the physics scene of a GameMainState. Initialize registers a RigidBodyRenderer for that
 * state's simulation as an application component. Each frame, BeginDraw lets the zombie spawn
 * controller draw, and then Draw renders the rigid bodies.
 */
using Indiefreaks.Xna.Core;
using Indiefreaks.Xna.Rendering;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace Menu_Sample_Windows.Layers
{
    public class PhysicsLayer : SunBurnLayer
    {
        ZombieSpawnController _z;
        RigidBodyRenderer _rigidBodyRenderer;

        public PhysicsLayer(GameState gameState, ZombieSpawnController z) : base(gameState)
        {
            _z = z;
        }

        public override void Initialize()
        {
            base.Initialize();
            // The renderer is an application component, so it builds the shapes of the game
            // state's simulation in its Update; this layer draws them.
            _rigidBodyRenderer = new RigidBodyRenderer(GameState.Application);
            // The cast throws InvalidCastException if this layer is attached to a game state that
            // is not a GameMainState.
            _rigidBodyRenderer.Simulations.Add(((GameMainState)GameState).Simulation);
            GameState.Application.Components.Add(_rigidBodyRenderer);
        }

        public override void LoadContent(IContentCatalogue catalogue, ContentManager manager)
        {
        }

        public override void BeginDraw(GameTime gameTime)
        {
            base.BeginDraw(gameTime);

            // Drawing the zombie controller here, in BeginDraw, places its output before the rigid
            // bodies that Draw renders.
            _z.Draw(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            _rigidBodyRenderer.DrawP(gameTime);
        }
    }
}
