/*
 * Builds a credits menu screen with a red title, three text labels stacked down the screen and a
 * button back to the main menu. Each label and the button start with their left edge at the
 * viewport's horizontal centre. LoadContent shifts each one left by half its width once its
 * content is loaded, so the constructor must run first. Vertical positions come from
 * MenuYLocation, which moves a shared Y cursor down by menuYSpacing on every call. Both the
 * button's Clicked event and the screen's B button raise BackClicked for whoever owns the screen.
 */
using System;
using Indiefreaks.Xna.Core;
using Indiefreaks.Xna.Input;
using Indiefreaks.Xna.Rendering.Gui;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace Menu_Sample_Windows.Menus
{
    public sealed class Credits : Screen, IContentHost
    {
        #region Fields

        private readonly Label _menuName;
        private readonly Label _credits1;
        private readonly Label _credits2;
        private readonly Label _credits3;
        private readonly Label _credits4;

        public event EventHandler BackClicked;

        private MyMenuButton _back;
        /// <summary>
        /// Half the viewport width, read when the instance is created, so the graphics device must
        /// already exist (a 1280-wide viewport gives 640).
        /// </summary>
        private int menuXLocation = (int)(Application.SunBurn.GraphicsDeviceManager.GraphicsDevice.Viewport.Width * 0.5f);
        /// <summary>
        /// Vertical layout cursor; MenuYLocation adds menuYSpacing to it before handing it out, so
        /// 300 is used only by the first label.
        /// </summary>
        private int menuYLocation = 300;
        private int menuYSpacing = 40;

        #endregion Fields

        #region Constructors

        public Credits(PlayerInput playerInput)
            : base(true, true, playerInput)
        {
            _menuName = new Label("Fonts/arialBold48", "Credits ")
                            {
                                X = 100,
                                Y = 150
                            };
            _credits1 = new Label("Fonts/Tahoma", "Game: Sam Carter")
                            {
                                X = menuXLocation,
                                Y = menuYLocation
                            };
            // Y trace: _credits1 at 300, then 340 for _credits2, 380 for _credits3, a skipped step
            // to 420, and the button at 460, which leaves a wider gap above it.
            MenuYLocation();

            _credits2 = new Label("Fonts/Tahoma", "Special Thanks For IGF Framework: Alex Morgan")
            {
                X = menuXLocation,
                Y = menuYLocation
            };
            MenuYLocation();

            _credits3 = new Label("Fonts/Tahoma", "Music: Jamie Lee")
                            {
                                X = menuXLocation,
                                Y = menuYLocation
                            };

            _menuName.TextColor = Color.Red;

            MenuYLocation();

            //Setup Back Button
            _back = new MyMenuButton("Main Menu")
                        {
                            X = menuXLocation,
                            Y = MenuYLocation()
                        };
            _back.Clicked += OnBackClicked;
            BButtonPressed += OnBackClicked;

            Add(_menuName);
            Add(_credits1);
            Add(_credits2);
            Add(_credits3);
            Add(_back);
        }

        #endregion Constructors

        #region Public Methods

        public void LoadContent(IContentCatalogue catalogue, ContentManager manager)
        {
            catalogue.Add(_menuName);
            catalogue.Add(_credits1);
            catalogue.Add(_credits2);
            catalogue.Add(_credits3);
            catalogue.Add(_back);

            // The title's initial X of 100 is replaced here, so it ends up centred on the same
            // anchor as the other items.
            _menuName.X = menuXLocation - (int)(0.5f * _menuName.Width);

            menuXLocation -= (int)(_credits1.Width*0.5f);
            // Widths are read only after the catalogue has loaded the content; a 200-wide label at
            // X 640 moves to 540.
            _credits1.X -= (int)(_credits1.Width*0.5f);
            _credits2.X -= (int)(_credits2.Width*0.5f);
            _credits3.X -= (int)(_credits3.Width*0.5f);
            _back.X -= (int)(_back.Width * 0.5f);
        }

        public void UnloadContent(IContentCatalogue catalogue)
        {
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Increments before returning, so calls whose result is ignored just add a blank row of
        /// menuYSpacing.
        /// </summary>
        int MenuYLocation()
        {
            menuYLocation += menuYSpacing;
            return menuYLocation;
        }

        /// <summary>
        /// Shared by the button and the B button; re-raises with this screen as sender, and the
        /// null check covers having no subscribers.
        /// </summary>
        void OnBackClicked(object sender, EventArgs e)
        {
            if (BackClicked != null)
                BackClicked(this, EventArgs.Empty);
        }

        #endregion Private Methods
    }
}
