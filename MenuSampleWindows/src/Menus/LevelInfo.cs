/*
 * Builds a level briefing screen: a dark full-screen overlay with a red day heading, a level text
 * line and two weapon lines stacked below it. Positions come from fractions of the viewport width
 * and from a running Y cursor that MenuYLocation advances as the constructor builds each label.
 * SetInfo replaces the texts. SetFade hides the texts and sets the overlay alpha, and ShowALL
 * shows everything again. LoadContent registers all five controls with the content catalogue.
 */
using System;
using Indiefreaks.Xna.Core;
using Indiefreaks.Xna.Input;
using Indiefreaks.Xna.Rendering.Gui;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace Menu_Sample_Windows.Menus
{
    public sealed class LevelInfo : Screen, IContentHost
    {
        private readonly Label _Day;
        private readonly Label _levelText;
        private readonly Label _gun1Name;
        private readonly Label _gun2Name;
        private readonly Image _fade;
        public event EventHandler BackClicked;
        /// <summary>
        /// These initializers read the graphics device viewport when the screen is constructed, so
        /// the device must already exist; a 1280-wide viewport gives 640, 384 and 512.
        /// </summary>
        private int menuXLocation = (int)(Application.SunBurn.GraphicsDeviceManager.GraphicsDevice.Viewport.Width * 0.5f);
        private int menuXLocation3 = (int)(Application.SunBurn.GraphicsDeviceManager.GraphicsDevice.Viewport.Width * 0.3f);
        private int menuXLocation2 = (int)(Application.SunBurn.GraphicsDeviceManager.GraphicsDevice.Viewport.Width * 0.4f);
        private int menuYLocation = 80;
        private int menuYSpacing = 50;

        public LevelInfo(PlayerInput playerInput)
            : base(true, true,playerInput)
        {
            // The Y cursor starts at 80 and moves 50 per call, so the labels land at 130, 230, 330
            // and 380; the final call leaves it at 430, which nothing uses.
            MenuYLocation();

            // The title
            _Day = new Label("Fonts/Tahoma", "Day 1") { X = menuXLocation-50, Y = menuYLocation };
            _Day.TextColor = Color.Red;

            MenuYLocation();
            MenuYLocation();

            _levelText = new Label("Fonts/Tahoma", "I will survive...") { X = menuXLocation3, Y = menuYLocation };

            MenuYLocation();
            MenuYLocation();

            _gun1Name = new Label("Fonts/Tahoma", "Primary Weapon: Swat Shotgun") { X = menuXLocation3, Y = menuYLocation };

            MenuYLocation();

            _gun2Name = new Label("Fonts/Tahoma", "Secondary Weapon (Infinite Ammo): M9") { X = menuXLocation3, Y = menuYLocation };

            MenuYLocation();

            // Add a dark overlay behind the text to make it pop out
            _fade = new Image("Textures/1pixel");
            _fade.Scale = new Vector2(1152,640);
            _fade.Color = new Color(0, 0, 0, 0.85f);
            _fade.X = 0;
            _fade.Y = 0;
            _fade.IsVisible = true;
            Add(_fade);
            Add(_Day);
            Add(_levelText);
            Add(_gun1Name);
            Add(_gun2Name);
        }
        
        /// <summary>
        /// The values are only read and none of the ref parameters is written back; for example,
        /// day 3 gives the heading Day 3.
        /// </summary>
        public void SetInfo(ref string levelInfo, ref int day, ref string weapon1Name, ref string weapon2Name)
        {
            _Day.Text = "Day " + day.ToString();
            _levelText.Text = levelInfo;
            _gun1Name.Text = "Primary Weapon: " + weapon1Name;
            _gun2Name.Text = "Secondary Weapon (Infinite Ammo): " + weapon2Name;
        }

        public void ShowALL()
        {
            _fade.IsVisible = true;
            _Day.IsVisible = true;
            _gun1Name.IsVisible = true;
            _gun2Name.IsVisible = true;
            _levelText.IsVisible = true;
            _fade.Color.A = 255;
        }
        public void SetFade(float transparency)
        {
            _fade.IsVisible = true;
            _Day.IsVisible = false;
            _gun1Name.IsVisible = false;
            _gun2Name.IsVisible = false;
            _levelText.IsVisible = false;
            // Transparency is expected to be from 0 to 1: 0.5 gives 255 * 0.5 = 127.5, truncated
            // to alpha 127, while 1 gives a fully opaque overlay.
            _fade.Color.A = (byte)(255 * transparency);
        }

        private int MenuYLocation()
        {
            menuYLocation += menuYSpacing;
            return menuYLocation;
        }

        #region IContentHost Members

        /// <summary>
        /// Each control is handed to the catalogue so its font or texture gets loaded;
        /// UnloadContent does nothing in return.
        /// </summary>
        public void LoadContent(IContentCatalogue catalogue, ContentManager manager)
        {
            catalogue.Add(_fade);
            catalogue.Add(_Day);
            catalogue.Add(_levelText);
            catalogue.Add(_gun1Name);
            catalogue.Add(_gun2Name);
        }

        public void UnloadContent(IContentCatalogue catalogue)
        {
        }

        #endregion
    }
}
