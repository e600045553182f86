// Stand-in for the Indiefreaks.Xna game framework (not served): a GUI screen holding controls and
// handling the menu input of its player while it has the focus.
using System;
using System.Collections.Generic;
using Indiefreaks.Xna.Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Indiefreaks.Xna.Rendering.Gui
{
    /// <summary>
    /// A group of controls drawn by the <see cref="GuiManager"/> it is added to, moved by X and faded by
    /// Alpha. The screen that has the focus handles its player's input: up and down (D-pad or left
    /// stick) move the selection between its buttons, A clicks the selected button, B and Back raise
    /// <see cref="BButtonPressed"/> and <see cref="BackButtonPressed"/>.
    /// </summary>
    public class Screen
    {
        private const float StickThreshold = 0.5f;
        private const double StickRepeatMilliseconds = 250;

        private static Screen _focused;

        private readonly List<Control> _controls = new List<Control>();
        private readonly PlayerInput _playerInput;
        private readonly int _width;
        private int _selected = -1;
        private double _stickWait;

        /// <summary>
        /// Creates a screen as wide as the viewport that reads the input of Application.Input.PlayerOne.
        /// </summary>
        /// <param name="isVisible">Whether the screen is shown at first.</param>
        /// <param name="acceptsInput">Whether the screen handles input when it has the focus.</param>
        public Screen(bool isVisible, bool acceptsInput)
            : this(isVisible, acceptsInput, null, 0, 0)
        {
        }

        /// <summary>
        /// Creates a screen as wide as the viewport that reads the given player's input (PlayerOne if null).
        /// </summary>
        public Screen(bool isVisible, bool acceptsInput, PlayerInput playerInput)
            : this(isVisible, acceptsInput, playerInput, 0, 0)
        {
        }

        /// <summary>
        /// Creates a screen of the given size in pixels (0 for the viewport's) that reads the given
        /// player's input (PlayerOne if null).
        /// </summary>
        public Screen(bool isVisible, bool acceptsInput, PlayerInput playerInput, int width, int height)
        {
            IsVisible = isVisible;
            AcceptsInput = acceptsInput;
            _playerInput = playerInput;
            _width = width;
            Alpha = 1f;
        }

        /// <summary>
        /// Raised when B is pressed while the screen has the focus.
        /// </summary>
        public event EventHandler BButtonPressed;

        /// <summary>
        /// Raised when Back is pressed while the screen has the focus.
        /// </summary>
        public event EventHandler BackButtonPressed;

        /// <summary>
        /// Horizontal offset in pixels added to every control's X.
        /// </summary>
        public int X { get; set; }

        /// <summary>
        /// Width in pixels: the one given to the constructor, else the viewport's.
        /// </summary>
        public int Width
        {
            get { return _width > 0 ? _width : Application.Graphics.GraphicsDevice.Viewport.Width; }
        }

        /// <summary>
        /// Whether the screen is drawn and handles input.
        /// </summary>
        public bool IsVisible { get; set; }

        /// <summary>
        /// Opacity of the whole screen, 0 to 1.
        /// </summary>
        public float Alpha { get; set; }

        /// <summary>
        /// Whether the screen handles input when it has the focus.
        /// </summary>
        internal bool AcceptsInput { get; private set; }

        /// <summary>
        /// The GuiManager the screen is in, or null.
        /// </summary>
        internal GuiManager Manager { get; set; }

        /// <summary>
        /// The screen that has the focus, or null.
        /// </summary>
        internal static Screen Focused
        {
            get { return _focused; }
        }

        /// <summary>
        /// The player whose input the screen reads.
        /// </summary>
        internal PlayerInput Input
        {
            get { return _playerInput ?? Application.Input.PlayerOne; }
        }

        /// <summary>
        /// Adds a control; controls draw in the order added.
        /// </summary>
        public void Add(Control control)
        {
            _controls.Add(control);
        }

        /// <summary>
        /// Gives this screen the input (the screen that had it loses it). The selection goes to the
        /// first button that is Selected or Active, else to the first button, which becomes Selected.
        /// </summary>
        public void SetFocus()
        {
            _focused = this;
            _stickWait = 0;
            SelectStartButton(GetButtons());
        }

        /// <summary>
        /// Handles the player's input; called each frame while the screen has the focus and is visible.
        /// </summary>
        public virtual void HandleInput(PlayerInput input, GameTime gameTime)
        {
            List<Button> buttons = GetButtons();
            if (_selected < 0 || _selected >= buttons.Count)
            {
                SelectStartButton(buttons);
            }

            int step = 0;
            if (input.Buttons.DpadUp.IsPressed)
            {
                step = -1;
            }
            else if (input.Buttons.DpadDown.IsPressed)
            {
                step = 1;
            }

            float stickY = input.ThumbSticks.LeftStick.Y;
            if (Math.Abs(stickY) > StickThreshold)
            {
                _stickWait -= gameTime.ElapsedGameTime.TotalMilliseconds;
                if (_stickWait <= 0)
                {
                    _stickWait = StickRepeatMilliseconds;
                    if (step == 0)
                    {
                        step = stickY > 0 ? -1 : 1;
                    }
                }
            }
            else
            {
                _stickWait = 0;
            }

            if (step != 0 && buttons.Count > 1)
            {
                buttons[_selected].State = ButtonState.Unselected;
                _selected = (_selected + step + buttons.Count) % buttons.Count;
                buttons[_selected].State = ButtonState.Selected;
            }

            if (input.Buttons.A.IsPressed && _selected >= 0)
            {
                buttons[_selected].RaiseClicked();
            }

            if (input.Buttons.B.IsPressed)
            {
                Raise(BButtonPressed);
            }

            if (input.Buttons.Back.IsPressed)
            {
                Raise(BackButtonPressed);
            }
        }

        /// <summary>
        /// Removes the screen from its GuiManager and takes the focus from it; it may be added again.
        /// </summary>
        public void Dispose()
        {
            if (Manager != null)
            {
                Manager.Remove(this);
            }

            if (_focused == this)
            {
                _focused = null;
            }
        }

        /// <summary>
        /// Draws the visible controls at the screen's X and Alpha.
        /// </summary>
        internal void Draw(SpriteBatch spriteBatch)
        {
            foreach (Control control in _controls)
            {
                control.Draw(spriteBatch, X, Alpha);
            }
        }

        private List<Button> GetButtons()
        {
            List<Button> buttons = new List<Button>();
            foreach (Control control in _controls)
            {
                Button button = control as Button;
                if (button != null)
                {
                    buttons.Add(button);
                }
            }

            return buttons;
        }

        private void SelectStartButton(List<Button> buttons)
        {
            _selected = buttons.FindIndex(b => b.State == ButtonState.Selected || b.State == ButtonState.Active);
            if (_selected < 0 && buttons.Count > 0)
            {
                _selected = 0;
                buttons[0].State = ButtonState.Selected;
            }
        }

        private void Raise(EventHandler handler)
        {
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
