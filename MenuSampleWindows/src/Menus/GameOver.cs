/*
 * Builds the end-of-game screen, with a title label, a score label read from the shared game data,
 * a half-transparent black overlay, and Restart and Quit buttons. All of these are laid out around
 * the horizontal centre of the viewport. The constructor places each control with X at that
 * centre. LoadContent must then run to shift each control left by half its measured width. SetWin
 * and SetScore rewrite label text afterwards, and the button handlers forward clicks through the
 * Quit and RestartClicked events.
 */
using System;
using Indiefreaks.Xna.Core;
using Indiefreaks.Xna.Input;
using Indiefreaks.Xna.Rendering.Gui;
using Microsoft.Xna.Framework.Content;

namespace Menu_Sample_Windows.Menus
{
    public sealed class GameOver : Screen, IContentHost
    {
        private readonly Label _menuName;
        private readonly Label _score;

        private readonly MyMenuButton _menu1;
        private readonly MyMenuButton _menu2;
        private readonly Image _fade;

        public event EventHandler Quit;
        public event EventHandler RestartClicked;

        bool _thumbStickRest = true;

        /// <summary>
        /// Horizontal centre of the viewport, e.g. 640 for a width of 1280; LoadContent later
        /// subtracts half of each control's width from it.
        /// </summary>
        private int menuXLocation = (int)(
            Application.SunBurn.GraphicsDeviceManager.GraphicsDevice.Viewport.Width * 0.5f);
        /// <summary>
        /// Running Y cursor advanced by MenuYLocation; it starts at the score row.
        /// </summary>
        private int menuYLocation = 270;
        private int menuYSpacing = 40;

        public GameOver(PlayerInput playerInput)
            : base(true, true, playerInput)
        {
            
            _menuName = new Label("Fonts/arialBold48","You Died")
            {
                X = menuXLocation,
                Y = 130
            };
            _score = new Label("Fonts/Tahoma", "Zombies Killed: "+MenuSampleApplication._gameData._zombiesKilled)
            {
                X = menuXLocation,
                Y = menuYLocation
            };
            _menuName.TextColor = Microsoft.Xna.Framework.Color.Red;
            // This call's result is discarded, so the cursor moves from 270 to 310 and the buttons
            // land at 350 and 390, leaving an 80-pixel gap under the score.
            MenuYLocation();
            _menu1 = new MyMenuButton("Restart")
            {
                X = menuXLocation,
                Y = MenuYLocation()
            };
            _menu2 = new MyMenuButton("Quit")
            {
                X = menuXLocation,
                Y = MenuYLocation()
            };
            _menu2.Clicked += OnQuit;
            _menu1.Clicked += OnRestart;

            // A one-pixel texture scaled to 1280 by 720 with half alpha covers that area in
            // half-transparent black.
            _fade = new Image("Textures/1pixel");
            _fade.Scale = new Microsoft.Xna.Framework.Vector2(1280, 720);
            _fade.Color = new Microsoft.Xna.Framework.Color(0, 0, 0, .5f);
            _fade.X = 0;
            _fade.Y = 0;
            _fade.IsVisible = true;

            Add(_fade);
            Add(_score);
            Add(_menuName);
            Add(_menu1);
            Add(_menu2);


        }
        public void SetWin()
        {
            _menuName.Scale = new Microsoft.Xna.Framework.Vector2(.4f, .4f);
            _menuName.Text = "You survived, a Russian helicopter picked you up... until the $3 game...";
            // Replaces the centred X with an absolute 15% of viewport width (192 at 1280);
            // LoadContent subtracts half the label width from whatever X holds, so the final
            // position depends on whether this runs before or after it.
            _menuName.X = (int)(
            Application.SunBurn.GraphicsDeviceManager.GraphicsDevice.Viewport.Width * 0.15f);
        }
        public void SetScore()
        {
            // Only the text changes; X keeps the offset applied in LoadContent for the earlier
            // text.
            _score.Text = "Zombies Killed: " + MenuSampleApplication._gameData._zombiesKilled;
        }
        private int MenuYLocation()
        {
            // Advances before returning, so each call yields the next row 40 pixels lower.
            menuYLocation += menuYSpacing;
            return menuYLocation;
        }
        private void OnRestart(object sender, EventArgs e)
        {
            // The screen hides itself before notifying subscribers; OnQuit does not hide it.
            this.IsVisible = false;
            if (RestartClicked != null) RestartClicked(this,null);
        }
        private void OnQuit(object sender, EventArgs e)
        {
            if (Quit != null) Quit(this, null);
        }
        public void LoadContent(IContentCatalogue catalogue, ContentManager manager)
        {
            catalogue.Add(_menuName);
            catalogue.Add(_menu1);
            catalogue.Add(_menu2);
            catalogue.Add(_score);
            catalogue.Add(_fade);

           
            // Controls are added to the catalogue before their Width is read; subtracting half the
            // width turns the centre X into a left edge, e.g. 640 - 100 = 540 for a 200-wide
            // button.
            _menuName.X -= (int)(.5f * _menuName.Width);
            _menu1.X -= (int)(_menu1.Width * .5f);
            _menu2.X -= (int)(_menu2.Width * .5f);
            _score.X -= (int)(_score.Width * .5f);
            
        }
 
        public void UnloadContent(IContentCatalogue catalogue)
        {
        }
    }
}
