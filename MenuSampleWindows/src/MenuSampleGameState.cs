/*
 * Runs the title-menu game state. Initialize places a camera, adds the MenuLayer, loads the menu
 * song and sets music volume once loading completes. Update polls every frame: a start request
 * from the menu sets nextStart, which an Update turns into Start, and a later Update with Start
 * set unloads the scene and menu and loads GameMainState behind a PleaseWaitGameState. In trial
 * mode, pressing Back opens the marketplace, or shows a warning message box for players who cannot
 * buy.
 */
#region Using Statements
using System;
using System.Diagnostics.CodeAnalysis;
using Indiefreaks.Xna.Rendering.Attachment;
using Indiefreaks.Xna.Rendering.Camera;
using Indiefreaks.Xna.Rendering;
using Indiefreaks.Xna.Rendering.Gui;
using Indiefreaks.Xna.Core;
using Indiefreaks.Xna.Input;
using Menu_Sample_Windows.Layers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using ProjectMercury;
using SampleFramework;
using SampleFramework.Misc;
using SynapseGaming.LightingSystem.Rendering;
using SynapseGaming.LightingSystem.Animation;
using SynapseGaming.LightingSystem.Effects;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Effects.Renderers;
using SynapseGaming.LightingSystem.Editor;
using SynapseGaming.LightingSystem.Utilities;
#endregion

namespace Menu_Sample_Windows
{
    /// <summary>
    /// This is a game state that knows how to manage a 3D camera and how to display full screen backdrop for a menu like the one shown
    /// in the applicaiton sample's collection file.
    /// </summary>
    public class MenuSampleGameState : GameState
    {
        private TargetCamera3D _menuCamera;

        private MenuLayer _menu;

        private Song _menuSong;
        
        public PlayerInput _playerInput;

        /// <summary>
        /// Start is only set on an Update after nextStart, so the Start branch runs on a later
        /// Update than the one that set the flag.
        /// </summary>
        private bool nextStart;
        private bool Start;

        private int startTimer;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="application"></param>
        /// <param name="playerInput"></param>
        public MenuSampleGameState(string name, Application application, PlayerInput playerInput) : base(name, application)
        {
            _playerInput = playerInput;
        }

        #endregion

        #region GameState Overrides

        /// <summary>
        /// <see cref="Menu_Sample_Windows"/>
        /// </summary>
        public override void Initialize()
        {
            // initialize and position a menu camera
            _menuCamera = new TargetCamera3D(Application.GraphicsDevice.Viewport.AspectRatio, MathHelper.ToRadians(70), 0.1f, 1000);
            _menuCamera.Position = new Vector3(0, 0, -10);
            _menuCamera.TargetPosition = new Vector3(0, 0, 0);
            // submit it to the camera manager
            SunBurn.GetManager<CameraManager>(true).Submit(_menuCamera);
            // create and add the menu layer
            _menu = new MenuLayer(this, _playerInput);
            // The layer is added before this state subscribes its own LoadingCompleted handler.
            // MenuLayer's constructor has therefore already subscribed its handler, which runs
            // first.
            AddLayer(_menu);

            _menu.StartGameType += OnStart;

            _menuSong = Application.Content.Load<Song>("Sounds\\Music3");
            

            LoadingCompleted += (a, d) =>
            {
                GuiManager gui = Application.SunBurn.GetManager<GuiManager>(true);
                gui.Clear();
                // Music volume is squared. For example, a stored 0.5 gives a MediaPlayer volume of
                // 0.25.
                float vol = (float)Math.Pow(MenuSampleApplication._gameData._musicVolume, 2);
                MediaPlayer.Volume = (vol);
                MediaPlayer.IsRepeating = true;
                GC.Collect();
            };
        }

        /// <summary>
        /// <see cref="Menu_Sample_Windows"/>
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            // While the guide overlay is open, nothing below runs: no purchase check, no start, no
            // Back handling.
            if (Guide.IsVisible)
                return;
            if (!Guide.IsTrialMode)
            {           
                _menu.bought();
            }

            if (Start)
            {
                // Order matters: the scene's lights and objects are unloaded, then the menu
                // layer's screen is disposed and the layer reference is cleared, and only then is
                // the next state loaded.
                MediaPlayer.Play(_menuSong);
                SunBurn.LightManager.Unload();
                SunBurn.ObjectManager.Unload();
                GC.Collect();
                _menu.UnloadContent(Content);
                _menu = null;
                GC.Collect();

                // proceed to next screen (Main Game when they click 'Play')
                Application.LoadGameState(
                    new GameMainState("ACTD", Application, _playerInput),
                    new PleaseWaitGameState("PP", Application));
                // Returning here keeps the trial-mode Back handling from running on the frame the
                // game state is switched.
                return;
            }

            if (nextStart)
            {
                Start = true;
            }

            if (Guide.IsTrialMode)
            {
                if (_playerInput.Buttons.Back.IsPressed)
                {
                    if (MenuSampleApplication.CanPlayerBuyGame(_playerInput.PlayerIndex))
                    {
                        try
                        {
                            // Exceptions from opening the marketplace or the message box are
                            // caught and discarded, so Update carries on.
                            Guide.ShowMarketplace(_playerInput.PlayerIndex);
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        try
                        {
                            Guide.BeginShowMessageBox(
                                _playerInput.PlayerIndex, "XNA Creators Club required for LIVE",
                                "An XNA Creators Club subscription (trial or premium) is required to sign onto LIVE. " +
                                "If you do not have one, use an offline profile.",
                                new[] { "Ok" }, 0, MessageBoxIcon.Warning, confirmwarning, null);
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }


        #endregion

        /// <summary>
        /// Handler for MenuLayer.StartGameType. It only sets a flag and shows the loading image;
        /// the actual switch happens in Update.
        /// </summary>
        public void OnStart(Object sender, EventArgs e)
        {
            nextStart = true;
            _menu.LOADSCREEN();
        }

        /// <summary>
        /// Callback for the message box begun in Update. It passes the result to
        /// Guide.EndShowMessageBox to complete the asynchronous call.
        /// </summary>
        private void confirmwarning(IAsyncResult result)
        {
            int? answer = Guide.EndShowMessageBox(result);
        }

    }
}
