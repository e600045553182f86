/*
 * Shows a loading screen made of one full-size background image. The constructor builds the screen
 * and makes it the GUI manager's only screen. The image is handed to the content catalogue on load
 * and removed on unload.
 */
using Indiefreaks.Xna.Core;
using Indiefreaks.Xna.Rendering;
using Indiefreaks.Xna.Rendering.Gui;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Menu_Sample_Windows.Layers
{
    public class PleaseWaitMenuLayer : Layer, IContentHost
    {
        private readonly Screen _loadingScreen;
        private readonly Image _background;

        public PleaseWaitMenuLayer(GameState gameState)
            : base(gameState)
        {
            // The screen is 1152 by 640, and the background is scaled to the same size so that it
            // covers the whole screen.
            _loadingScreen = new Screen(true, false, null, 1152, 640);

            _background = new Image("Textures/TitleBackGround")
                              {
                                  Scale = new Vector2(1152, 640)
                              };

            _loadingScreen.Add(_background);

            var guiManager = GameState.SunBurn.GetManager<GuiManager>(true);
            // Clearing first removes any screens that were already registered. This happens as
            // soon as the layer is constructed, not when it loads.
            guiManager.Clear();
            guiManager.AddScreen(_loadingScreen);
        }

        public void UpdateLoadingProgress(float loadingPercentage)
        {
        }

        public void LoadContent(IContentCatalogue catalogue, ContentManager manager)
        {
            // Registering the image ties its content to this layer. UnloadContent removes the same
            // instance.
            catalogue.Add(_background);
        }

        public void UnloadContent(IContentCatalogue catalogue)
        {
            catalogue.Remove(_background);
        }
    }
}
