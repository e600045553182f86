/*
 * Builds the title screen: a full-size background image, a red title label and a "Press Start"
 * label, both centred on half the viewport width. Construction only creates and positions the
 * elements. LoadContent loads them, shifts each label left by half its measured width to centre
 * it, and then replaces every screen in the GUI manager with this one.
 */
using Indiefreaks.Xna.Core;
using Indiefreaks.Xna.Rendering;
using Indiefreaks.Xna.Rendering.Gui;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;

namespace Menu_Sample_Windows.Layers
{
    /// <summary>
    /// The centre X is read from the live graphics device when the layer is created, so a device
    /// must already exist by then.
    /// </summary>
    internal class PressStartLayer : Layer, IContentHost

{
        //resolution independant menuing yay!
        private int menuXLocation = (int) (Application.SunBurn.GraphicsDeviceManager.GraphicsDevice.Viewport.Width*0.5f);
        int menuYLocation = 400;
        private  Screen _pressStartScreen;
        private Label _gameTitle;
        private Label _pressStart;
        private readonly Image _background;

        public PressStartLayer(GameState gameState)
            : base(gameState)
        {
            _pressStartScreen = new Screen(true, false, null, 1280, 720);
            _background = new Image("Textures/TitleBackGround")
            {
                Scale = new Vector2(1280f, 720f)
            };
           _gameTitle = new Label("Fonts/arialBold48", "The $1 Zombie Game")
            {
                X =menuXLocation,
                Y = 150,
                TextColor = new Color(222,0, 0, 255),

            };
            _pressStart = new Label("Fonts/Tahoma", "Press Start")
            {
                X = menuXLocation,
                Y = menuYLocation,
 
            };
         

            _pressStartScreen.Add(_background);

            _pressStartScreen.Add(_gameTitle);
            _pressStartScreen.Add(_pressStart);
      }

        public void LoadContent(IContentCatalogue catalogue, ContentManager manager)

        {
            catalogue.Add(_gameTitle);
            catalogue.Add(_pressStart);
            catalogue.Add(_background);
            // Widths are only known once the catalogue has loaded the fonts, so centring happens
            // here. For example, a 1280-wide viewport gives 640, and a 300-pixel title then starts
            // at X 490.
            _gameTitle.X = _gameTitle.X - (int)(_gameTitle.Width * 0.5f);
            _pressStart.X = _pressStart.X - (int)(_pressStart.Width * 0.5f);
            _gameTitle.IsVisible = true;
            _pressStart.IsVisible = true;
            // Clearing the manager first means this title screen replaces anything registered
            // before it.
            GuiManager guiManager = GameState.SunBurn.GetManager<GuiManager>(true);
            // remove all previously loaded Screen
            guiManager.Clear();
            // load our own Screen.
            guiManager.AddScreen(_pressStartScreen);
           
        }



        public void UnloadContent(IContentCatalogue catalogue)
        {

        }
    }
}
