/*
 * Builds a challenges screen that shows three achievement lines as "Complete" or "Incomplete". The
 * text comes from flags on MenuSampleApplication._gameData, read once in the constructor, so a
 * later change to a flag shows only on a newly built screen. Layout works as on the credits
 * screen. Items start at the viewport's horizontal centre, and MenuYLocation steps a Y cursor down
 * by menuYSpacing. LoadContent then centres each item by subtracting half its loaded width. The
 * back button and the B button both raise BackClicked.
 */
using System;
using Indiefreaks.Xna.Core;
using Indiefreaks.Xna.Input;
using Indiefreaks.Xna.Rendering.Gui;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace Menu_Sample_Windows.Menus
{
    public sealed class HighScores : Screen, IContentHost
    {
        #region Constructors

        public HighScores(PlayerInput playerInput)
            : base(true, true, playerInput)
        {
            // Field initializers run before this constructor body, so menuXLocation and
            // menuYLocation are already set even though they are declared further down.
            _menuName = new Label("Fonts/arialBold48", "Challenges")
                            {
                                X = menuXLocation,
                                Y = 150
                            };
            _menuName.TextColor = Color.Red;

            // Y trace: 300 for this line, then 340 and 380 for the next two, a skipped step to
            // 420, and the button at 460.
            _credits1 = new Label("Fonts/Tahoma", "100 Zombies Killed: " + (MenuSampleApplication._gameData._killed100 ? "Complete" : "Incomplete"))
                            {
                                X = menuXLocation,
                                Y = menuYLocation
                            };
            _credits2 = new Label("Fonts/Tahoma", "1000  Zombies Killed: " + (MenuSampleApplication._gameData._killed1000 ? "Complete" : "Incomplete"))
                            {
                                X = menuXLocation,
                                Y = MenuYLocation()
                            };
            _credits3 = new Label("Fonts/Tahoma", "Survivor: " + (MenuSampleApplication._gameData._survior ? "Complete" : "Incomplete"))
                            {
                                X = menuXLocation,
                                Y = MenuYLocation()
                            };
            // Advances the cursor without placing anything, leaving an empty row above the button.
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

        #region Fields

        private readonly Label _menuName;
        private readonly Label _credits1;
        private readonly Label _credits2;
        private readonly Label _credits3;

        public event EventHandler BackClicked;

        private MyMenuButton _back;
        /// <summary>
        /// Half the viewport width at construction time; it is the centre line that LoadContent
        /// centres everything on.
        /// </summary>
        private int menuXLocation = (int)(Application.SunBurn.GraphicsDeviceManager.GraphicsDevice.Viewport.Width * 0.5f);
        private int menuYLocation = 300;
        private int menuYSpacing = 40;

        #endregion Fields

        #region Public Methods

        public void LoadContent(IContentCatalogue catalogue, ContentManager manager)
        {
            catalogue.Add(_menuName);
            catalogue.Add(_credits1);
            catalogue.Add(_credits2);
            catalogue.Add(_credits3);
            catalogue.Add(_back);

            // Title and labels are centred only here, because their widths depend on content
            // loaded through the catalogue; a 300-wide title on a 640 anchor gets X 490.
            _menuName.X = menuXLocation - (int)(0.5f*_menuName.Width);
            _credits1.X -= (int)(_credits1.Width*0.5f);
            _credits2.X -= (int)(_credits2.Width*0.5f);
            _credits3.X -= (int)(_credits3.Width*0.5f);
            _back.X -= (int)(0.5f*_back.Width);
        }

        public void UnloadContent(IContentCatalogue catalogue)
        {
        }
        #endregion Public Methods

        #region Private Methods
        /// <summary>
        /// Adds the spacing and then returns the new Y, so the first call yields 340.
        /// </summary>
        int MenuYLocation()
        {
            menuYLocation += menuYSpacing;
            return menuYLocation;
        }

        /// <summary>
        /// Forwards both the button click and the B press as one BackClicked, sent from this screen
        /// with empty args.
        /// </summary>
        void OnBackClicked(object sender, EventArgs e)
        {
            if (BackClicked != null)
                BackClicked(this, EventArgs.Empty);
        }

        #endregion Private Methods
    }
}
