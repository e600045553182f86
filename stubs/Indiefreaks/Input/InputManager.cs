// Stand-in for the Indiefreaks.Xna game framework's input (Indiefreaks.Xna.Input, not served): the
// players' inputs, read from MonoGame's GamePad and, for player one, the keyboard and mouse.
using Indiefreaks.Xna.Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Indiefreaks.Xna.Input
{
    /// <summary>
    /// Holds a <see cref="PlayerInput"/> for each PlayerIndex.
    /// </summary>
    public class InputManager
    {
        private readonly PlayerInput[] players;

        internal InputManager()
        {
            players = new PlayerInput[]
            {
                new PlayerInput(PlayerIndex.One),
                new PlayerInput(PlayerIndex.Two),
                new PlayerInput(PlayerIndex.Three),
                new PlayerInput(PlayerIndex.Four)
            };
            ReadsDevices = true;
        }

        /// <summary>
        /// Gets the input of the first player (gamepad one plus keyboard and mouse).
        /// </summary>
        public PlayerInput PlayerOne
        {
            get { return players[0]; }
        }

        /// <summary>
        /// Gets or sets whether the application reads the real devices each frame (true by default).
        /// A test sets it to false and feeds states with <see cref="PlayerInput.Update"/>.
        /// </summary>
        public bool ReadsDevices { get; set; }

        internal PlayerInput[] Players
        {
            get { return players; }
        }

        /// <summary>
        /// Reads the real gamepads, keyboard and mouse into every player's input. While the window
        /// is active the mouse is put back at the window's centre so its movement acts as a stick.
        /// </summary>
        internal void ReadDevices(Game game)
        {
            KeyboardState keys = Keyboard.GetState();
            MouseState mouse = Mouse.GetState();
            foreach (PlayerInput player in players)
            {
                player.Update(GamePad.GetState(player.PlayerIndex), keys, mouse);
            }

            if (game.IsActive)
            {
                Rectangle bounds = game.Window.ClientBounds;
                Point centre = new Point(bounds.Width / 2, bounds.Height / 2);
                Mouse.SetPosition(centre.X, centre.Y);
                players[0].SetMouseOrigin(centre);
            }
        }
    }

    /// <summary>
    /// One button: down now, and whether it went down this frame.
    /// </summary>
    public struct InputButton
    {
        private readonly bool isDown;
        private readonly bool wasDown;

        internal InputButton(bool isDown, bool wasDown)
        {
            this.isDown = isDown;
            this.wasDown = wasDown;
        }

        /// <summary>
        /// Gets whether the button went down this frame.
        /// </summary>
        public bool IsPressed
        {
            get { return isDown && !wasDown; }
        }

        /// <summary>
        /// Gets whether the button is held.
        /// </summary>
        public bool IsDown
        {
            get { return isDown; }
        }
    }

    /// <summary>
    /// The controller's buttons.
    /// </summary>
    public struct InputButtons
    {
        /// <summary>Gets the A button.</summary>
        public InputButton A { get; internal set; }

        /// <summary>Gets the B button.</summary>
        public InputButton B { get; internal set; }

        /// <summary>Gets the X button.</summary>
        public InputButton X { get; internal set; }

        /// <summary>Gets the Y button.</summary>
        public InputButton Y { get; internal set; }

        /// <summary>Gets the Start button.</summary>
        public InputButton Start { get; internal set; }

        /// <summary>Gets the Back button.</summary>
        public InputButton Back { get; internal set; }

        /// <summary>Gets the D-pad up button.</summary>
        public InputButton DpadUp { get; internal set; }

        /// <summary>Gets the D-pad down button.</summary>
        public InputButton DpadDown { get; internal set; }

        /// <summary>Gets the D-pad left button.</summary>
        public InputButton DpadLeft { get; internal set; }

        /// <summary>Gets the D-pad right button.</summary>
        public InputButton DpadRight { get; internal set; }

        /// <summary>Gets the right shoulder button.</summary>
        public InputButton RightShoulder { get; internal set; }

        /// <summary>Gets the left stick click.</summary>
        public InputButton LeftStickClick { get; internal set; }
    }

    /// <summary>
    /// The thumbsticks, each from -1 to 1 (Y positive is up).
    /// </summary>
    public struct InputThumbSticks
    {
        /// <summary>Gets the left stick.</summary>
        public Vector2 LeftStick { get; internal set; }

        /// <summary>Gets the right stick.</summary>
        public Vector2 RightStick { get; internal set; }
    }

    /// <summary>
    /// The triggers, each from 0 to 1.
    /// </summary>
    public struct InputTriggers
    {
        /// <summary>Gets the left trigger.</summary>
        public float LeftTrigger { get; internal set; }

        /// <summary>Gets the right trigger.</summary>
        public float RightTrigger { get; internal set; }
    }
}
