/*
 * Builds a controller-layout screen. It shows a red title, two columns of five action labels, a
 * glyph from a controller sprite font beside each action, and a button back to options. The
 * constructor places everything from column positions based on the viewport width and from a
 * running Y cursor, then adds every control to the screen. LoadContent registers the same controls
 * with the content catalogue and then uses their widths to centre the title and button, shift the
 * left column and re-place the glyphs. Both the button and the pad B button raise BackClicked, so
 * the owner of the screen handles leaving it.
 */
using System;
using Indiefreaks.Xna;
using Indiefreaks.Xna.Core;
using Indiefreaks.Xna.Input;
using Indiefreaks.Xna.Rendering;
using Indiefreaks.Xna.Rendering.Gui;
using Microsoft.Xna.Framework;

namespace Menu_Sample_Windows.Menus
{
    public sealed class Controls : Screen, IContentHost
    {
        readonly Label _menuName;
        readonly Label _credits1;
        readonly Label _credits2;
        readonly Label _credits3;
        readonly Label _credits4;
        readonly Label _credits5;
        readonly Label _credits6;
        readonly Label _credits7;
        readonly Label _credits8;
        readonly Label _credits9;
        readonly Label _credits10;

        readonly Label _credits1a;
        readonly Label _credits2a;
        readonly Label _credits3a;
        readonly Label _credits4a;
        readonly Label _credits5a;
        readonly Label _credits6a;
        readonly Label _credits7a;
        readonly Label _credits8a;
        readonly Label _credits9a;
        readonly Label _credits10a;


        
        /// <summary>
        /// Left column X is 35% of the viewport width, read once when the screen is created.
        /// LoadContent later moves it left by half the first label's width.
        /// </summary>
        private int menuXLocation = (int)(Application.SunBurn.GraphicsDeviceManager.GraphicsDevice.Viewport.Width * 0.35f);
        /// <summary>
        /// Right column X is 65% of the viewport width and is never shifted afterwards.
        /// </summary>
        private int menuXLocation2 = (int)(Application.SunBurn.GraphicsDeviceManager.GraphicsDevice.Viewport.Width * 0.65f);
        /// <summary>
        /// Running Y cursor. Each MenuYLocation call moves it down, so it always holds the last row
        /// handed out.
        /// </summary>
        private int menuYLocation = 216;
        private int menuYSpacing = 45;

        private MyMenuButton _back;

        public Controls(PlayerInput playerInput) : base(true, true, playerInput)
        {
            _menuName = new Label("Fonts/arialBold48", "Controls ") { X = 100, Y = 120 };

            // The first row uses the starting 216 directly. The next four rows each call
            // MenuYLocation, giving 261, 306, 351 and 396 with a spacing of 45.
            _credits1 = new Label("Fonts/Tahoma", "Shoot (RT)") { X = menuXLocation, Y = menuYLocation };
            _credits2 = new Label("Fonts/Tahoma", "Zoom (LT)") { X = menuXLocation, Y = MenuYLocation() };
            _credits3 = new Label("Fonts/Tahoma", "Move") { X = menuXLocation, Y = MenuYLocation() };
            _credits4 = new Label("Fonts/Tahoma", "Sprint (Click)") { X = menuXLocation, Y = MenuYLocation() };
            _credits5 = new Label("Fonts/Tahoma", "Aim") { X = menuXLocation, Y = MenuYLocation() };

            // The right column copies the left column's Y values so each row lines up across both
            // columns.
            _credits6 = new Label("Fonts/Tahoma", "Reload") { X = menuXLocation2, Y = _credits1.Y };
            _credits7 = new Label("Fonts/Tahoma", "Swap Weapon") { X = menuXLocation2, Y = _credits2.Y };
            _credits8 = new Label("Fonts/Tahoma", "Jump") { X = menuXLocation2, Y = _credits3.Y };
            _credits9 = new Label("Fonts/Tahoma", "Crouch") { X = menuXLocation2, Y = _credits4.Y };
            _credits10 = new Label("Fonts/Tahoma", "Health Pack (RB)") { X = menuXLocation2, Y = _credits5.Y };

            // Each glyph starts 70 px left of its column and 15 px above its label. LoadContent
            // later overwrites X with the column minus 63.
            _credits1a = new Label("Fonts/xboxControllerSpriteFont", "+") { X = menuXLocation - 70, Y = _credits1.Y - 15 };
            _credits2a = new Label("Fonts/xboxControllerSpriteFont", ",") { X = menuXLocation - 70, Y = _credits2.Y - 15 };
            _credits3a = new Label("Fonts/xboxControllerSpriteFont", " ") { X = menuXLocation - 70, Y = _credits3.Y - 15 };
            _credits4a = new Label("Fonts/xboxControllerSpriteFont", " ") { X = menuXLocation - 70, Y = _credits4.Y - 15 };
            _credits5a = new Label("Fonts/xboxControllerSpriteFont", "\"") { X = menuXLocation - 70, Y = _credits5.Y - 15 };

            _credits6a = new Label("Fonts/xboxControllerSpriteFont", "&") { X = menuXLocation2 - 70, Y = _credits6.Y - 15 };
            _credits7a = new Label("Fonts/xboxControllerSpriteFont", "(") { X = menuXLocation2 - 70, Y = _credits7.Y - 15 };
            _credits8a = new Label("Fonts/xboxControllerSpriteFont", "\'") { X = menuXLocation2 - 70, Y = _credits8.Y - 15 };
            _credits9a = new Label("Fonts/xboxControllerSpriteFont", ")") { X = menuXLocation2 - 70, Y = _credits9.Y - 15 };
            // Unlike the others, this glyph has no 15 px upward offset, and its scale below is
            // 0.25 rather than 0.4.
            _credits10a = new Label("Fonts/xboxControllerSpriteFont", "*") { X = menuXLocation2 - 70, Y = _credits10.Y };

            _credits1a.Scale = new Vector2(0.3f, 0.3f);
            _credits2a.Scale = new Vector2(0.3f, 0.3f);
            _credits3a.Scale = new Vector2(0.3f, 0.3f);
            _credits4a.Scale = new Vector2(0.3f, 0.3f);
            _credits5a.Scale = new Vector2(0.3f, 0.3f);

            _credits6a.Scale = new Vector2(0.4f, 0.4f);
            _credits7a.Scale = new Vector2(0.4f, 0.4f);
            _credits8a.Scale = new Vector2(0.4f, 0.4f);
            _credits9a.Scale = new Vector2(0.4f, 0.4f);
            _credits10a.Scale = new Vector2(0.25f, 0.25f);
            

            _menuName.TextColor = Color.Red;

            // The return value is thrown away. The call only moves the cursor, leaving an empty
            // row at 441 so the button lands at 486.
            MenuYLocation();

            // Button X starts at mid-screen and LoadContent shifts it left by half the button's
            // width.
            _back = new MyMenuButton("Options")
            {
                X = (int)(Application.SunBurn.GraphicsDeviceManager.GraphicsDevice.Viewport.Width * 0.5f),
                Y = MenuYLocation(),
            };

            _back.Clicked += OnBackClicked;
            // The pad B button and clicking Options both raise BackClicked, so whoever shows
            // this screen handles leaving it in one place.
            base.BButtonPressed += OnBackClicked;

            Add(_menuName);
            Add(_credits1); Add(_credits2); Add(_credits3); Add(_credits4); Add(_credits5);
            Add(_credits6); Add(_credits7); Add(_credits8); Add(_credits9); Add(_credits10);

            Add(_credits1a); Add(_credits2a); Add(_credits3a); Add(_credits4a); Add(_credits5a);
            Add(_credits6a); Add(_credits7a); Add(_credits8a); Add(_credits9a); Add(_credits10a);
            Add(_back);
        }


        /// <summary>
        /// The cursor moves before it is returned, so the first call gives 261, not 216. Every call
        /// shifts all later rows, so the order of calls sets the layout.
        /// </summary>
        private int MenuYLocation()
        {
            menuYLocation += menuYSpacing;
            return menuYLocation;
        }

        /// <summary>
        /// Passes the click on as BackClicked with this screen as sender. If no one has subscribed,
        /// nothing happens.
        /// </summary>
        private void OnBackClicked(object sender, EventArgs e)
        {
            if (BackClicked != null)
                BackClicked(this, EventArgs.Empty);
        }

        public event EventHandler BackClicked;

        /// <summary>
        /// Every control is added to the catalogue before any layout step that reads Width.
        /// </summary>
        public void LoadContent(IContentCatalogue catalogue, Microsoft.Xna.Framework.Content.ContentManager manager)
        {
            catalogue.Add(_menuName);
            catalogue.Add(_credits1); catalogue.Add(_credits2); catalogue.Add(_credits3); catalogue.Add(_credits4); catalogue.Add(_credits5);
            catalogue.Add(_credits6); catalogue.Add(_credits7); catalogue.Add(_credits8); catalogue.Add(_credits9); catalogue.Add(_credits10);

            catalogue.Add(_credits1a); catalogue.Add(_credits2a); catalogue.Add(_credits3a); catalogue.Add(_credits4a); catalogue.Add(_credits5a);
            catalogue.Add(_credits6a); catalogue.Add(_credits7a); catalogue.Add(_credits8a); catalogue.Add(_credits9a); catalogue.Add(_credits10a);
            catalogue.Add(_back);

            // Centres the title. With a 1280 px viewport and a 300 px title, X = 640 - 150 = 490.
            _menuName.X = (int)(Application.SunBurn.GraphicsDeviceManager.GraphicsDevice.Viewport.Width * 0.5f) - (int)(0.5f * _menuName.Width);

            // This subtracts from the field itself, so each call to LoadContent moves the column
            // further left. With a 1280 px viewport the start is 448, and a 100 px label makes it
            // 398.
            menuXLocation -= (int)(_credits1.Width * 0.5f);

            _credits1.X = menuXLocation;
            _credits2.X = menuXLocation;
            _credits3.X = menuXLocation;
            _credits4.X = menuXLocation;
            _credits5.X = menuXLocation;

            _credits6.X = menuXLocation2;
            _credits7.X = menuXLocation2;
            _credits8.X = menuXLocation2;
            _credits9.X = menuXLocation2;
            _credits10.X = menuXLocation2;

            // Glyphs sit 63 px left of their column's new X, for example 398 - 63 = 335.
            _credits1a.X = menuXLocation - 63;
            _credits2a.X = menuXLocation - 63;
            _credits3a.X = menuXLocation - 63;
            _credits4a.X = menuXLocation - 63;
            _credits5a.X = menuXLocation - 63;

            _credits6a.X = menuXLocation2 - 63;
            _credits7a.X = menuXLocation2 - 63;
            _credits8a.X = menuXLocation2 - 63;
            _credits9a.X = menuXLocation2 - 63;
            _credits10a.X = menuXLocation2 - 63;

            // This shift is also relative to the current X, so it adds up if LoadContent runs more
            // than once.
            _back.X -= (int)(_back.Width * 0.5f);
        }

        public void UnloadContent(IContentCatalogue catalogue)
        {

        }
    }
}
