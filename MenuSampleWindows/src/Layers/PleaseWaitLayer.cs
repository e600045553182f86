/*
 * Builds a fixed 1152x640 GUI screen with a background image, an orange progress bar and a
 * percentage label, and installs it in the SunBurn GuiManager when the layer is constructed.
 * UpdateLoadingProgress rewrites the label and stretches the bar. LoadContent registers the three
 * controls with the content catalogue and then centres the label. UnloadContent disposes the
 * screen and removes the controls.
 */
using System;
using Indiefreaks.Xna.Core;
using Indiefreaks.Xna.Rendering;
using Indiefreaks.Xna.Rendering.Gui;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Color = Microsoft.Xna.Framework.Color;

namespace Menu_Sample_Windows.Layers
{
    /// <summary>
    /// Displays the loading screen with a progress bar and a percentage label.
    /// </summary>
    public class PleaseWaitLayer : Layer, IContentHost
    {
        /// <summary>
        /// The custom format pads to at least two digits and rounds, so 5 shows "05" and 42.7 shows
        /// "43".
        /// </summary>
        private const String LoadingLabelText = "Loading {0:#00}%";

        private readonly Screen _loadingScreen;
        private readonly Image _background;
        private readonly Image _progressBar;
        private readonly Label _loadingLabel;

        public PleaseWaitLayer(GameState gameState)
            : base(gameState)
        {
            _loadingScreen = new Screen(true, false, null, 1152, 640);

            _background = new Image("Textures/loadingScreen") { Scale = new Vector2(1152, 640) };
            _loadingScreen.Add(_background);

            GuiManager manager = GameState.SunBurn.GetManager<GuiManager>(true);

            _progressBar = new Image("Textures/1pixel") { IsVisible = false, X = 76, Y = 558, Scale = new Vector2(1, 2), Color = Color.Orange };
            _loadingScreen.Add(_progressBar);

            _loadingLabel = new Label("Fonts/Tahoma", String.Format(LoadingLabelText, 0)) { IsVisible = false, Y = 515, TextColor = Color.Orange };
            _loadingScreen.Add(_loadingLabel);

            // The manager is cleared before the screen is added, so only the loading screen is
            // shown.
            manager.Clear();
            manager.AddScreen(_loadingScreen);
        }

        public void UpdateLoadingProgress(float loadingPercentage)
        {
            _loadingLabel.Text = String.Format(LoadingLabelText, loadingPercentage);
            // The bar uses a one-pixel texture scaled to ten pixels per percent, so 50 gives a bar
            // 500 wide and 2 high.
            _progressBar.Scale = new Vector2(loadingPercentage * 10, 2);
            _progressBar.Invalidate();
        }

        public void LoadContent(IContentCatalogue catalogue, ContentManager manager)
        {
            catalogue.Add(_background);
            catalogue.Add(_progressBar);
            catalogue.Add(_loadingLabel);

            // The label's own width is used here to centre it horizontally on the screen.
            _loadingLabel.X = _loadingScreen.Width / 2 - _loadingLabel.Width / 2;
        } 

        public void UnloadContent(IContentCatalogue catalogue)
        {
            _loadingScreen.Dispose();
            catalogue.Remove(_background);
            catalogue.Remove(_progressBar);
            catalogue.Remove(_loadingLabel);
        }
    }
}
