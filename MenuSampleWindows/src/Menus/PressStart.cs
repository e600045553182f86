/*
 * A credits menu screen: a red heading, four text rows and a "Main Menu" button stacked
 * vertically. Rows get their Y from MenuYLocation, which advances a shared counter by 40 on every
 * call. Both the button click and the B button raise BackClicked for the owner. LoadContent, run
 * after construction, measures the loaded labels to centre the heading and left-align every row on
 * one shared X.
 */
using System;
using Indiefreaks.Xna.Core;
using Indiefreaks.Xna.Rendering;
using Indiefreaks.Xna.Rendering.Gui;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using SynapseGaming.LightingSystem.Core;


namespace Menu_Sample_Windows.Menus
{
    public sealed class PressStart : Screen, IContentHost
    {
        private readonly Label _menuName;
        private readonly Label _credits1;
        private readonly Label _credits2;
        private readonly Label _credits3;
        private readonly Label _credits4;
        private MyMenuButton _back;
        //resolution independant menuing yay!
        private int menuXLocation = (int)(Application.SunBurn.GraphicsDeviceManager.GraphicsDevice.Viewport.Width * 0.5f);
        int menuYLocation = 300;
        int menuYSpacing = 40;

        /// <summary>
        /// Triggered when the action button is pressed on the <see cref="MyMenuButton"/>.
        /// </summary>
        public event EventHandler BackClicked;

        /// <summary>
        /// Field initialisers run before this body, so menuYLocation starts at 300. The rows land
        /// at Y 300, 340, 380 and 420; the bare call skips 460, putting the button at 500.
        /// </summary>
        public PressStart()
            : base(true, true)
        {
 
            _menuName = new Label("Fonts/arialBold48", "Credits ")
            {
                X = 100,
                Y = 150

            };
           _credits1 = new Label("Fonts/Tahoma", "Game Jordan Sample")
            {
                X = menuXLocation,
                Y = menuYLocation,

            };
            _credits2 = new Label("Fonts/Tahoma", "Game Jordan Sample")
            {
                X = menuXLocation,
                Y = MenuYLocation(),

            };
            _credits3 = new Label("Fonts/Tahoma", "Game Jordan Sample")
            {
                X = menuXLocation,
                Y = MenuYLocation(),

            };
            _credits4 = new Label("Fonts/Tahoma", "Game Jordan Sample")
            {
                X = menuXLocation,
                Y = MenuYLocation(),

            };
           _menuName.TextColor = Color.Red;
            MenuYLocation();
            _back = new MyMenuButton("Main Menu")
            {

                X = menuXLocation,
                Y = MenuYLocation()
            };
          _back.Clicked += OnBackClicked;
            // The B button routes to the same handler as the button click, so both leave the
            // screen the same way.
            BButtonPressed += OnBackClicked;

            Add(_menuName);
            Add(_credits1);
            Add(_credits2);
            Add(_credits3);
            Add(_credits4);
            Add(_back);

        }

        /// <summary>
        /// Advances the stored Y by the spacing and returns the new value. Each call therefore
        /// moves every later row down 40, even when the result is ignored.
        /// </summary>
        private int MenuYLocation()
        {
            menuYLocation = menuYLocation + menuYSpacing;
            return menuYLocation;
        }

        private void OnBackClicked(object sender, EventArgs e)
        {
            if (BackClicked != null)
                BackClicked(this, EventArgs.Empty);
        }

        public void LoadContent(IContentCatalogue catalogue, ContentManager manager)
        {
           
            catalogue.Add(_menuName);
            catalogue.Add(_credits1);
            catalogue.Add(_credits2);
            catalogue.Add(_credits3);
            catalogue.Add(_credits4);
            catalogue.Add(_back);
            // Content is loaded by now, so widths are real. The heading's earlier X of 100 is
            // replaced with one centred on the screen.
            _menuName.X = menuXLocation -(int) (0.5f * _menuName.Width);
            // The shared X becomes the centre minus half the first credit's width. For example,
            // 640 minus half of 200 gives 540, and every row and the button start there.
            menuXLocation = menuXLocation - (int)(_credits1.Width * 0.5f);
            _credits1.X = menuXLocation;
            _credits2.X = menuXLocation;
            _credits3.X = menuXLocation;
            _credits4.X = menuXLocation;
            _back.X = menuXLocation;
        }

        public void UnloadContent(IContentCatalogue catalogue)
        {
        }
    }
}
