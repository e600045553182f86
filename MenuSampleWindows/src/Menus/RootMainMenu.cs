/*
 * Builds the title menu: a heading, six buttons stacked 40 pixels apart, and a purchase hint shown
 * only in trial mode. Each button click is caught by a private handler that re-raises a matching
 * public event with this screen as sender, so callers subscribe to the screen's events rather than
 * to the buttons. Controls are first placed with X at the viewport centre. LoadContent then
 * registers them with the catalogue and shifts them left by half a width. gameBought hides the
 * purchase hint.
 */
using System;
using Indiefreaks.Xna.Core;
using Indiefreaks.Xna.Input;
using Indiefreaks.Xna.Rendering.Gui;
using Indiefreaks.Xna.States;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;

namespace Menu_Sample_Windows.Menus
{
    public sealed class RootMainMenu : Screen, IContentHost
    {
        private readonly MyMenuButton _exit;
        private readonly Label _menuNameLabel;
        private readonly Label _buy;
        private readonly MyMenuButton _subMenu1;
        private readonly MyMenuButton _options;
        private readonly MyMenuButton _highScores;
        private readonly MyMenuButton _credits;
        private readonly MyMenuButton _promotionLabel;

        public event EventHandler SubMenu1Clicked;
        public event EventHandler OptionsClicked;
        public event EventHandler HighScoresClicked;
        public event EventHandler CreditsClicked;
        public event EventHandler ExitClicked;
        public event EventHandler PromotionClicked;

        /// <summary>
        /// Horizontal centre of the viewport, e.g. 640 for a width of 1280; LoadContent converts it
        /// to left edges.
        /// </summary>
        private int menuXLocation = (int)(
            Application.SunBurn.GraphicsDeviceManager.GraphicsDevice.Viewport.Width * 0.5f);
        /// <summary>
        /// Y cursor for the stack: Play Game sits at 260, and each later row adds 40, giving 300,
        /// 340, 380, 420 and 460 for the remaining buttons and 500 for the purchase hint.
        /// </summary>
        private int menuYLocation = 260;
        private int menuYSpacing = 40;

        public RootMainMenu(PlayerInput playerInput)
            : base(true, true, playerInput)
        {
            // The main menu's name
            _menuNameLabel = new Label("Fonts/arialBold48", "The $1 Zombie Game")
            {
                X = menuXLocation,
                Y = 150
            };
            _menuNameLabel.TextColor = Microsoft.Xna.Framework.Color.Red;
           
            _subMenu1 = new MyMenuButton("Play Game")
            {
                X = menuXLocation,
                Y = menuYLocation,
            };

            _subMenu1.Clicked += OnSubMenu1Clicked;

            // Each increment must follow the control it positions and precede the next one;
            // dropping one puts two controls on the same row.
            menuYLocation += menuYSpacing;
            
            _options = new MyMenuButton("Options")
            {
                X = menuXLocation,
                Y = menuYLocation,
            };

            _options.Clicked += OnOptionsClicked;

            menuYLocation += menuYSpacing;

            _highScores = new MyMenuButton("Challenges")
            {
                X = menuXLocation,
                Y = menuYLocation,
            };

            _highScores.Clicked += OnHighScoresClicked;

            menuYLocation += menuYSpacing;

            _credits = new MyMenuButton("Credits")
            {
                X = menuXLocation,
                Y = menuYLocation,
            };

            _credits.Clicked += OnCreditsClicked;

            menuYLocation += menuYSpacing;

            _exit = new MyMenuButton("Return To Dashboard")
            {
                X = menuXLocation,
                Y = menuYLocation,
            };

            _exit.Clicked += OnExitClicked;

            menuYLocation += menuYSpacing;

            _promotionLabel = new MyMenuButton("Tell Your Friends About This Game")
            {
                X = menuXLocation,
                Y = menuYLocation,
            };

            _promotionLabel.Clicked += OnPromotionClicked;

            menuYLocation += menuYSpacing;

            _buy = new Label("Fonts/Tahoma", "Press The Back Button To Buy Game")
            {
                X = menuXLocation,
                Y = menuYLocation
            };

            // Guide.IsTrialMode is read only once, here, so the hint reflects the licence state at
            // construction; later changes rely on gameBought.
            if (Guide.IsTrialMode)
            {
                _buy.IsVisible = true;
            }
            else
            {
                _buy.IsVisible = false;
            }
            
            Add(_menuNameLabel); 
            Add(_subMenu1);
            Add(_options);
            Add(_highScores);
            Add(_credits);
            Add(_exit); 
            Add(_promotionLabel);
            Add(_buy);
        }

        /// <summary>
        /// Hides the hint without consulting Guide; nothing in this class shows it again.
        /// </summary>
        public void gameBought()
        {
            _buy.IsVisible = false;
        }

        /// <summary>
        /// Each handler re-raises with this screen as sender and EventArgs.Empty, so subscribers
        /// learn which choice was made from the event itself rather than from the arguments.
        /// </summary>
        private void OnPromotionClicked(object sender, EventArgs e)
        {
            if (PromotionClicked != null)
                PromotionClicked(this, EventArgs.Empty);
        }

        private void OnSubMenu1Clicked(object sender, EventArgs e)
        {
            if (SubMenu1Clicked != null)
                SubMenu1Clicked(this, EventArgs.Empty);
        }

        private void OnOptionsClicked(object sender, EventArgs e)
        {
            if (OptionsClicked != null)
                OptionsClicked(this, EventArgs.Empty);
        }

        private void OnHighScoresClicked(object sender, EventArgs e)
        {
            if (HighScoresClicked != null)
                HighScoresClicked(this, EventArgs.Empty);
        }

        private void OnCreditsClicked(object sender, EventArgs e)
        {
            if (CreditsClicked != null)
                CreditsClicked(this, EventArgs.Empty);
        }

        private void OnExitClicked(object sender, EventArgs e)
        {
            if (ExitClicked != null)
                ExitClicked(this, EventArgs.Empty);
        }

        public void LoadContent(IContentCatalogue catalogue, ContentManager manager)
        {
            catalogue.Add(_menuNameLabel);
            catalogue.Add(_subMenu1);
            catalogue.Add(_options);
            catalogue.Add(_highScores);
            catalogue.Add(_credits);
            catalogue.Add(_exit);
            catalogue.Add(_promotionLabel);
            catalogue.Add(_buy);

            // The title, and later the purchase hint, are centred on their own widths after
            // registration with the catalogue.
            _menuNameLabel.X -= (int)(.5f * _menuNameLabel.Width);
            _subMenu1.X -= (int)(.5f * _subMenu1.Width);
            // This button and those after it subtract half the Play Game button's width rather
            // than their own, so all six share that button's left edge; e.g. with X 640 and a
            // width of 180, each starts at 550.
            _options.X -= (int)(.5f * _subMenu1.Width);
            _highScores.X -= (int)(.5f * _subMenu1.Width);
            _credits.X -= (int)(.5f * _subMenu1.Width);
            _exit.X -= (int)(.5f * _subMenu1.Width);
            _promotionLabel.X -= (int)(.5f * _subMenu1.Width);
            _buy.X -= (int)(.5f * _buy.Width);
        }

        /// <summary>
        /// Nothing is done on unload; the body is empty.
        /// </summary>
        public void UnloadContent(IContentCatalogue catalogue)
        {
        }
    }
}
