/*
 * Defines a small menu screen with a red title, a Start Game button and a Main Menu button, plus a
 * button type with a shared translucent skin for its selected state. Clicking Start Game raises
 * EasyClicked, and clicking Main Menu or pressing the B button raises BackClicked, each with the
 * screen as sender. Controls are first placed at half the viewport width; LoadContent then shifts
 * each one left by half its own width so they are centered on that line.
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
    public sealed class SubMenu : Screen, IContentHost
    {
        private readonly Label _menuName;
        private readonly MyMenuButton _easy;
        private readonly MyMenuButton _back;        
        private int menuXLocation = (int)(Application.SunBurn.GraphicsDeviceManager.GraphicsDevice.Viewport.Width * 0.5f);
        private int menuYLocation = 300;
        private int menuYSpacing = 40;

        public SubMenu(int number, PlayerInput playerInput)
            : base(true,true,playerInput)
        {
            // The title
            _menuName = new Label("Fonts/arialBold48", "The $1 Zombie Game") { X = menuXLocation, Y = 150 };
            _menuName.TextColor = Color.Red;

            // The main menu items
            _easy = new MyMenuButton("Start Game") { X = menuXLocation, Y = menuYLocation };
            _easy.Clicked += OnEasyClicked;

            // MenuYLocation adds the 40 spacing before it returns, so Start Game sits at 300 and
            // Main Menu at 340.
            _back = new MyMenuButton("Main Menu" ) { X = menuXLocation, Y = MenuYLocation() };
            _back.Clicked += OnBackClicked;
            // The B button uses the same handler as Main Menu, so both paths raise the same
            // BackClicked event.
            BButtonPressed += OnBackClicked;

            Add(_menuName);
            Add(_easy);
            Add(_back);
        }

        public event EventHandler EasyClicked;
        public event EventHandler MediumClicked;
        public event EventHandler HardClicked;
        public event EventHandler BackClicked;

        /// <summary>
        /// Each relay checks for subscribers first, because invoking an event that has none
        /// attached would throw.
        /// </summary>
        private void OnEasyClicked(object sender, EventArgs e)
        {
            if (EasyClicked != null)
            {
                EasyClicked(this, EventArgs.Empty);
            }
        }
        private void OnMediumClicked(object sender, EventArgs e)
        {
            if (MediumClicked != null)
            {
                MediumClicked(this, EventArgs.Empty);
            }
        }
        private void OnHardClicked(object sender, EventArgs e)
        {
            if (HardClicked != null)
            {
                HardClicked(this, EventArgs.Empty);
            }
        }

        private int MenuYLocation()
        {
            menuYLocation += menuYSpacing;
            return menuYLocation;
        }

        private void OnBackClicked(object sender, EventArgs e)
        {
            if (BackClicked != null)
            {
                BackClicked(this, EventArgs.Empty);
            }
        }


        #region IContentHost Members

        public void LoadContent(IContentCatalogue catalogue, ContentManager manager)
        {
            catalogue.Add(_menuName);
            catalogue.Add(_easy);
            catalogue.Add(_back);
            // Width is read after the control has been added to the catalogue; with a 1280-wide
            // viewport and a 200-wide button, X goes from 640 to 540.
            _menuName.X -= (int)(0.5f * _menuName.Width);
            _easy.X -= (int)(0.5f * _easy.Width);
            _back.X -= (int)(0.5f * _back.Width);
        }

        public void UnloadContent(IContentCatalogue catalogue)
        {
        }        

        #endregion
    }

    public class FadeButton: Button
    {
        /// <summary>
        /// Created once in the static constructor and shared by every FadeButton as its
        /// selected-state skin, with the background drawn at 75% alpha.
        /// </summary>
        static readonly ButtonSkin SelectedMenuItemSkin ;
        static FadeButton()
        {
            SelectedMenuItemSkin = new ButtonSkin("Textures/fade", "Fonts/Tahoma")
            {
                BackgroundTextureAlpha = 0.75f,
                TextOffset = new Vector2(0, 0)
            };
        }

        public FadeButton(string text)
            : base("Fonts/Tahoma", text)
        {
            Selected = SelectedMenuItemSkin;
            // Moves the text 34 units left in the normal state only; the selected skin keeps a
            // zero offset.
            Normal.TextOffset= new Vector2(-34, 0);
        }

    }
}
