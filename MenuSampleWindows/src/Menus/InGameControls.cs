/*
 * Builds a controls-reference screen: a title, two columns of action labels, a small controller
 * glyph beside each label, a half-transparent backdrop, and a centered button. A click on the
 * button or a B press is forwarded as BackClicked. The constructor places every element using
 * fractions of the viewport width and a running Y cursor, then adds each one to the screen.
 * LoadContent hands the same elements to the content catalogue and then re-centers the title, the
 * left column and the button from their measured widths.
 */
using System;
using Indiefreaks.Xna.Core;
using Indiefreaks.Xna.Input;
using Indiefreaks.Xna.Rendering.Gui;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using GuiScreen=Indiefreaks.Xna.Rendering.Gui.Screen;

namespace Menu_Sample_Windows.Menus
{
    /// <summary>
    /// Implements IContentHost so that LoadContent receives the catalogue; UnloadContent does
    /// nothing.
    /// </summary>
    public sealed class InGameControls : GuiScreen, IContentHost
    {
        private readonly Label _menuName;
        /// <summary>
        /// Each _creditsN holds an action name, and the matching _creditsNa holds that row's
        /// controller glyph. Rows 1 to 5 form the left column and rows 6 to 10 the right.
        /// </summary>
        private readonly Label _credits1;
        private readonly Label _credits2;
        private readonly Label _credits3;
        private readonly Label _credits4;
        private readonly Label _credits5;
        private readonly Label _credits6;
        private readonly Label _credits7;
        private readonly Label _credits8;
        private readonly Label _credits9;
        private readonly Label _credits1a;
        private readonly Label _credits2a;
        private readonly Label _credits3a;
        private readonly Label _credits4a;
        private readonly Label _credits5a;
        private readonly Label _credits6a;
        private readonly Label _credits7a;
        private readonly Label _credits8a;
        private readonly Label _credits9a;
        
        private MyMenuButton _back;
        private readonly Image _fade;
        private readonly Label _credits10;
        private readonly Label _credits10a;




        /// <summary>
        /// Both column anchors are read from the viewport width when the instance is created, so
        /// the graphics device must already exist. On a 1280-pixel-wide viewport they are 448 and
        /// 832.
        /// </summary>
        private int menuXLocation = (int)(Application.SunBurn.GraphicsDeviceManager.GraphicsDevice.Viewport.Width * .35f);
        private int menuXLocation2 = (int)(Application.SunBurn.GraphicsDeviceManager.GraphicsDevice.Viewport.Width * .65f);
        /// <summary>
        /// This is the running Y cursor: the first row sits at 216, and each MenuYLocation call
        /// moves it down by menuYSpacing before returning it.
        /// </summary>
        private int menuYLocation = 216;

        private int menuYSpacing = 45;

        public InGameControls(PlayerInput playerInput)
            : base(true, true, playerInput)
        {

            _menuName = new Label("Fonts/arialBold48", "Controls ")
            {
                X = 100,
                Y = 120
            };

            // Row 1 uses the cursor's start value directly, while rows 2 to 5 each call
            // MenuYLocation, giving 261, 306, 351 and 396.
            _credits1 = new Label("Fonts/Tahoma", "Shoot (RT)")
            {
                X = menuXLocation,
                Y = menuYLocation
            };

            _credits2 = new Label("Fonts/Tahoma", "Zoom (LT)")
            {
                X = menuXLocation,
                Y = MenuYLocation()
            };

            _credits3 = new Label("Fonts/Tahoma", "Move")
            {
                X = menuXLocation,
                Y = MenuYLocation()
            };

            _credits4 = new Label("Fonts/Tahoma", "Sprint (Click)")
            {
                X = menuXLocation,
                Y = MenuYLocation()
            };

            _credits5 = new Label("Fonts/Tahoma", "Aim")
            {
                X = menuXLocation,
                Y = MenuYLocation()
            };

            // The right column doesn't advance the cursor; it reuses the Y of the left-column
            // label on the same row.
            _credits6 = new Label("Fonts/Tahoma", "Reload")
            {
                X = menuXLocation2,
                Y = _credits1.Y
            };

            _credits7 = new Label("Fonts/Tahoma", "Swap Weapon")
            {
                X = menuXLocation2,
                Y = _credits2.Y
            };

            _credits8 = new Label("Fonts/Tahoma", "Jump")
            {
                X = menuXLocation2,
                Y = _credits3.Y
            };

            _credits9 = new Label("Fonts/Tahoma", "Crouch")
            {
                X = menuXLocation2,
                Y = _credits4.Y
            };

            _credits10 = new Label("Fonts/Tahoma", "Health Pack (RB)")
            {
                X = menuXLocation2,
                Y = _credits5.Y
            };

           
            // Each glyph sits 70 pixels left of its column and 15 pixels above its action label,
            // and its text is a single character drawn with the controller sprite font.
            _credits1a = new Label("Fonts/xboxControllerSpriteFont", "+")
            {
                X = menuXLocation - 70,
                Y = _credits1.Y - 15
            };

            _credits2a = new Label("Fonts/xboxControllerSpriteFont", ",")
            {
                X = menuXLocation - 70,
                Y = _credits2.Y - 15
            };

            _credits3a = new Label("Fonts/xboxControllerSpriteFont", " ")
            {
                X = menuXLocation - 70,
                Y = _credits3.Y - 15
            };

            _credits4a = new Label("Fonts/xboxControllerSpriteFont", " ")
            {
                X = menuXLocation - 70,
                Y = _credits4.Y - 15
            };

            _credits5a = new Label("Fonts/xboxControllerSpriteFont", "\"")
            {
                X = menuXLocation - 70,
                Y = _credits5.Y - 15
            };

            _credits6a = new Label("Fonts/xboxControllerSpriteFont", "&")
            {
                X = menuXLocation2 - 70,
                Y = _credits6.Y - 15
            };

            _credits7a = new Label("Fonts/xboxControllerSpriteFont", "(")
            {
                X = menuXLocation2 - 70,
                Y = _credits7.Y - 15
            };

            _credits8a = new Label("Fonts/xboxControllerSpriteFont", "'")
            {
                X = menuXLocation2 - 70,
                Y = _credits8.Y - 15
            };

            _credits9a = new Label("Fonts/xboxControllerSpriteFont", ")")
            {
                X = menuXLocation2 - 70,
                Y = _credits9.Y - 15
            };

            // Unlike the other glyphs, this one takes its action label's Y without the 15-pixel
            // lift.
            _credits10a = new Label("Fonts/xboxControllerSpriteFont", "*")
            {
                X = menuXLocation2 - 70,
                Y = _credits10.Y
            };

            // The glyphs are shrunk to 0.3 in the left column, to 0.4 in the right column, and to
            // 0.25 for the last row.
            _credits1a.Scale = new Vector2(.3f, .3f);
            _credits2a.Scale = new Vector2(.3f, .3f);
            _credits3a.Scale = new Vector2(.3f, .3f);
            _credits4a.Scale = new Vector2(.3f, .3f);
            _credits5a.Scale = new Vector2(.3f, .3f);
            _credits6a.Scale = new Vector2(.4f, .4f);
            _credits7a.Scale = new Vector2(.4f, .4f);
            _credits8a.Scale = new Vector2(.4f, .4f);
            _credits9a.Scale = new Vector2(.4f, .4f);
            _credits10a.Scale = new Vector2(.25f, .25f);
            // A one-pixel texture scaled to 1280 by 720 and tinted black at half alpha gives a
            // translucent panel anchored at the top-left corner.
            _fade = new Image("Textures/1pixel")
            {
                Scale = new Vector2(1280f, 720f),
                Color = new Color(0f, 0f, 0f, 0.5f),
                X = 0,
                Y = 0,
                IsVisible = true
            };

            _menuName.TextColor = Color.Red;

            // This advances the cursor once without using the result, so after row 5 at 396 it
            // moves to 441, the button lands at 486, and an extra gap is left above the button.
            MenuYLocation();

            

            // The button's X starts at the viewport middle, and LoadContent later shifts it left
            // by half its width.
            _back = new MyMenuButton("Options")
            {
                X = (int)(Application.SunBurn.GraphicsDeviceManager.GraphicsDevice.Viewport.Width * .5f),
                Y = MenuYLocation()
            };

            // A click and a B press both run the same handler, so either one raises BackClicked.
            _back.Clicked += OnBackClicked;

            BButtonPressed += OnBackClicked;

           

            Add(_fade); 
            Add(_menuName);
            Add(_credits1);
            Add(_credits2);
            Add(_credits3);
            Add(_credits4);
            Add(_credits5);
            Add(_credits6);
            Add(_credits7);
            Add(_credits8);
            Add(_credits9);
            Add(_credits10);
            Add(_credits1a);
            Add(_credits2a);
            Add(_credits3a);
            Add(_credits4a);
            Add(_credits5a);
            Add(_credits6a);
            Add(_credits7a);
            Add(_credits8a);
            Add(_credits9a);
            Add(_credits10a);
           
            Add(_back);

        }
        /// <summary>
        /// Raised with this screen as sender and empty event args whenever the button is clicked or
        /// B is pressed.
        /// </summary>
        public event EventHandler BackClicked;

       
     

        /// <summary>
        /// Pre-increments the shared cursor, so each call moves the next row down by 45 and returns
        /// the new position.
        /// </summary>
        private int MenuYLocation()
        {
            menuYLocation += menuYSpacing;
            return menuYLocation;
        }


        private void OnBackClicked(object sender, EventArgs e)
        {
            // With no subscribers the event is null and the press is ignored.
            if (BackClicked != null)
            {
                BackClicked(this, EventArgs.Empty);
            }
        }

        public void LoadContent(IContentCatalogue catalogue, ContentManager manager)
        {
        
            // Every element goes to the catalogue in the same order in which it was added to the
            // screen.
            catalogue.Add(_fade);
            catalogue.Add(_menuName);
            catalogue.Add(_credits1);
            catalogue.Add(_credits2);
            catalogue.Add(_credits3);
            catalogue.Add(_credits4);
            catalogue.Add(_credits5);
            catalogue.Add(_credits6);
            catalogue.Add(_credits7);
            catalogue.Add(_credits8);
            catalogue.Add(_credits9);
            catalogue.Add(_credits10);
            catalogue.Add(_credits1a);
            catalogue.Add(_credits2a);
            catalogue.Add(_credits3a);
            catalogue.Add(_credits4a);
            catalogue.Add(_credits5a);
            catalogue.Add(_credits6a);
            catalogue.Add(_credits7a);
            catalogue.Add(_credits8a);
            catalogue.Add(_credits9a);
            catalogue.Add(_credits10a);
            catalogue.Add(_back);

            // Centers the title horizontally from its width; for example, on a 1280 viewport with
            // a 300-pixel title, 640 minus 150 gives 490.
            _menuName.X = (int)(Application.SunBurn.GraphicsDeviceManager.GraphicsDevice.Viewport.Width * .5f) - (int)(0.5f * _menuName.Width);

            // The left anchor moves left by half of row 1's width, so all five left labels share
            // one edge derived from row 1. The right-column labels keep the unshifted anchor.
            menuXLocation -= (int)(_credits1.Width * .5f);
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

            // The glyphs are placed again from the updated anchors so that they keep their
            // 70-pixel offset from the labels.
            _credits1a.X = menuXLocation -70;
            _credits2a.X = menuXLocation - 70;
            _credits3a.X = menuXLocation - 70;
            _credits4a.X = menuXLocation - 70;
            _credits5a.X = menuXLocation - 70;
            _credits6a.X = menuXLocation2 - 70;
            _credits7a.X = menuXLocation2 - 70;
            _credits8a.X = menuXLocation2 - 70;
            _credits9a.X = menuXLocation2 - 70;
            _credits10a.X = menuXLocation2 - 70;
            // Subtracting half the width centers the button on the viewport midpoint set in the
            // constructor.
            _back.X -= (int)(_back.Width * .5f);
        }

        /// <summary>
        /// Nothing is released here.
        /// </summary>
        public void UnloadContent(IContentCatalogue catalogue)
        {
        }
    }
}
