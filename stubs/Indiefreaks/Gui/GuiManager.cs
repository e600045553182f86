// Stand-in for the Indiefreaks.Xna game framework (not served): the manager that updates and draws
// the GUI screens.
using System.Collections.Generic;
using Indiefreaks.Xna.Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SynapseGaming.LightingSystem.Core;

namespace Indiefreaks.Xna.Rendering.Gui
{
    /// <summary>
    /// Holds the GUI screens. Application calls <see cref="Update"/> each frame (the focused screen
    /// handles its input) and <see cref="Draw"/> after the 3D frame (the visible screens draw in the
    /// order they were added, with one SpriteBatch).
    /// </summary>
    public class GuiManager : IManagerService
    {
        private readonly GraphicsDeviceManager _graphics;
        private readonly List<Screen> _screens = new List<Screen>();
        private SpriteBatch _spriteBatch;

        /// <summary>
        /// Creates an empty manager drawing on the graphics device of the given manager.
        /// </summary>
        public GuiManager(GraphicsDeviceManager graphics)
        {
            _graphics = graphics;
        }

        /// <summary>
        /// Adds a screen above those already added (a screen is added once).
        /// </summary>
        public void AddScreen(Screen screen)
        {
            if (screen.Manager != null && screen.Manager != this)
            {
                screen.Manager.Remove(screen);
            }

            if (!_screens.Contains(screen))
            {
                _screens.Add(screen);
            }

            screen.Manager = this;
        }

        /// <summary>
        /// Removes every screen; the screens stay usable and may be added again.
        /// </summary>
        public void Clear()
        {
            foreach (Screen screen in _screens)
            {
                screen.Manager = null;
            }

            _screens.Clear();
        }

        /// <summary>
        /// Releases the SpriteBatch; the next Draw creates a new one.
        /// </summary>
        public void Unload()
        {
            if (_spriteBatch != null)
            {
                _spriteBatch.Dispose();
                _spriteBatch = null;
            }
        }

        /// <summary>
        /// Lets the focused screen handle its player's input, if it is in this manager, visible and
        /// accepts input.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            Screen screen = Screen.Focused;
            if (screen == null || screen.Manager != this || !screen.IsVisible || !screen.AcceptsInput)
            {
                return;
            }

            PlayerInput input = screen.Input;
            if (input != null)
            {
                screen.HandleInput(input, gameTime);
            }
        }

        /// <summary>
        /// Draws the visible screens in the order they were added.
        /// </summary>
        public void Draw(GameTime gameTime)
        {
            if (!_screens.Exists(s => s.IsVisible))
            {
                return;
            }

            GraphicsDevice device = _graphics.GraphicsDevice;
            if (_spriteBatch == null || _spriteBatch.GraphicsDevice != device)
            {
                _spriteBatch = new SpriteBatch(device);
            }

            _spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearClamp,
                DepthStencilState.None, RasterizerState.CullCounterClockwise);
            foreach (Screen screen in _screens.ToArray())
            {
                if (screen.IsVisible)
                {
                    screen.Draw(_spriteBatch);
                }
            }

            _spriteBatch.End();
        }

        /// <summary>
        /// Removes one screen.
        /// </summary>
        internal void Remove(Screen screen)
        {
            _screens.Remove(screen);
            screen.Manager = null;
        }
    }
}
