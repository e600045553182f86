// Stand-in for the Indiefreaks.Xna game framework's player input (Indiefreaks.Xna.Core, not
// served): a controller for one PlayerIndex; for player one the keyboard and mouse stand in for the
// Xbox controller (keys listed in the README).
using System;
using Indiefreaks.Xna.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using XnaButtonState = Microsoft.Xna.Framework.Input.ButtonState;

namespace Indiefreaks.Xna.Core
{
    /// <summary>
    /// The input of one player.
    /// </summary>
    public class PlayerInput
    {
        /// <summary>
        /// Mouse movement in pixels per frame that gives a full right stick deflection.
        /// </summary>
        private const float MousePixelsForFullStick = 25f;

        private InputButtons buttons;
        private bool padWasConnected;
        private bool hasMouseOrigin;
        private Point mouseOrigin;

        internal PlayerInput(PlayerIndex playerIndex)
        {
            PlayerIndex = playerIndex;
        }

        /// <summary>
        /// Gets the player's index.
        /// </summary>
        public PlayerIndex PlayerIndex { get; private set; }

        /// <summary>
        /// Gets the buttons.
        /// </summary>
        public InputButtons Buttons
        {
            get { return buttons; }
        }

        /// <summary>
        /// Gets the thumbsticks.
        /// </summary>
        public InputThumbSticks ThumbSticks { get; private set; }

        /// <summary>
        /// Gets the triggers.
        /// </summary>
        public InputTriggers Triggers { get; private set; }

        /// <summary>
        /// Raised when this player's gamepad, connected before, goes away.
        /// </summary>
        public event EventHandler Disconnected;

        /// <summary>
        /// Takes this frame's device states (the application calls it each frame; a test may call
        /// it with made-up states). The keyboard and mouse count only for PlayerIndex.One.
        /// </summary>
        public void Update(GamePadState pad, KeyboardState keys, MouseState mouse)
        {
            bool useKeys = PlayerIndex == PlayerIndex.One;
            if (!useKeys)
            {
                keys = new KeyboardState();
            }

            InputButtons old = buttons;
            InputButtons now = new InputButtons();
            now.A = Next(old.A, pad.Buttons.A, keys.IsKeyDown(Keys.Space));
            now.B = Next(old.B, pad.Buttons.B, keys.IsKeyDown(Keys.Back));
            now.X = Next(old.X, pad.Buttons.X, keys.IsKeyDown(Keys.R));
            now.Y = Next(old.Y, pad.Buttons.Y, keys.IsKeyDown(Keys.Q));
            now.Start = Next(old.Start, pad.Buttons.Start, keys.IsKeyDown(Keys.Enter));
            now.Back = Next(old.Back, pad.Buttons.Back, keys.IsKeyDown(Keys.Escape));
            now.DpadUp = Next(old.DpadUp, pad.DPad.Up, keys.IsKeyDown(Keys.Up));
            now.DpadDown = Next(old.DpadDown, pad.DPad.Down, keys.IsKeyDown(Keys.Down));
            now.DpadLeft = Next(old.DpadLeft, pad.DPad.Left, keys.IsKeyDown(Keys.Left));
            now.DpadRight = Next(old.DpadRight, pad.DPad.Right, keys.IsKeyDown(Keys.Right));
            now.RightShoulder = Next(old.RightShoulder, pad.Buttons.RightShoulder, keys.IsKeyDown(Keys.E));
            now.LeftStickClick = Next(old.LeftStickClick, pad.Buttons.LeftStick, keys.IsKeyDown(Keys.LeftShift));
            buttons = now;

            Vector2 left = pad.ThumbSticks.Left + KeyStick(keys, Keys.W, Keys.S, Keys.A, Keys.D);
            Vector2 right = pad.ThumbSticks.Right + KeyStick(keys, Keys.I, Keys.K, Keys.J, Keys.L);
            float leftTrigger = pad.Triggers.Left;
            float rightTrigger = pad.Triggers.Right;

            if (useKeys)
            {
                if (hasMouseOrigin)
                {
                    right += new Vector2(mouse.X - mouseOrigin.X, mouseOrigin.Y - mouse.Y) / MousePixelsForFullStick;
                }

                mouseOrigin = new Point(mouse.X, mouse.Y);
                hasMouseOrigin = true;

                if (mouse.LeftButton == XnaButtonState.Pressed || keys.IsKeyDown(Keys.LeftControl))
                {
                    rightTrigger = 1f;
                }

                if (mouse.RightButton == XnaButtonState.Pressed || keys.IsKeyDown(Keys.LeftAlt))
                {
                    leftTrigger = 1f;
                }
            }

            InputThumbSticks sticks = new InputThumbSticks();
            sticks.LeftStick = Vector2.Clamp(left, -Vector2.One, Vector2.One);
            sticks.RightStick = Vector2.Clamp(right, -Vector2.One, Vector2.One);
            ThumbSticks = sticks;

            InputTriggers triggers = new InputTriggers();
            triggers.LeftTrigger = leftTrigger;
            triggers.RightTrigger = rightTrigger;
            Triggers = triggers;

            bool padLost = padWasConnected && !pad.IsConnected;
            padWasConnected = pad.IsConnected;
            if (padLost && Disconnected != null)
            {
                Disconnected(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Sets where the mouse was put back to, so the next frame measures movement from there.
        /// </summary>
        internal void SetMouseOrigin(Point origin)
        {
            mouseOrigin = origin;
            hasMouseOrigin = true;
        }

        private static InputButton Next(InputButton previous, XnaButtonState padButton, bool key)
        {
            return new InputButton(padButton == XnaButtonState.Pressed || key, previous.IsDown);
        }

        private static Vector2 KeyStick(KeyboardState keys, Keys up, Keys down, Keys left, Keys right)
        {
            Vector2 stick = Vector2.Zero;
            if (keys.IsKeyDown(up))
            {
                stick.Y += 1f;
            }

            if (keys.IsKeyDown(down))
            {
                stick.Y -= 1f;
            }

            if (keys.IsKeyDown(left))
            {
                stick.X -= 1f;
            }

            if (keys.IsKeyDown(right))
            {
                stick.X += 1f;
            }

            return stick;
        }
    }
}
