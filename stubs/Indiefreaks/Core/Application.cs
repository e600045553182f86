// Stand-in for the Indiefreaks.Xna game framework's application (Indiefreaks.Xna.Core, not served):
// a MonoGame Game that holds the SunBurn scene, the input and the content, and loads, updates and
// draws the game states.
using Indiefreaks.Xna.Input;
using Indiefreaks.Xna.Network;
using Indiefreaks.Xna.Rendering;
using Indiefreaks.Xna.Rendering.Camera;
using Indiefreaks.Xna.Rendering.Gui;
using Microsoft.Xna.Framework;
using SynapseGaming.LightingSystem.Core;

namespace Indiefreaks.Xna.Core
{
    /// <summary>
    /// The game: its graphics, SunBurn scene, input, content and current game state.
    /// </summary>
    public abstract class Application : Game
    {
        private GameState currentState;
        private GameState stateLoading;
        private LoadingGameState loadingState;
        private GameState requestedState;
        private LoadingGameState requestedLoadingState;
        private bool hasRequest;

        /// <summary>
        /// Creates the application: graphics device manager, SunBurn scene, input and content.
        /// </summary>
        /// <param name="name">The application's name (the window title).</param>
        /// <param name="contentRoot">The content folder.</param>
        protected Application(string name, string contentRoot)
        {
            Window.Title = name;
            GraphicsDeviceManager graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;

            // The device is made without multisampling: the game turns it off in InitializeSunBurn
            // anyway, and the GL of Xvfb has no multisampled visuals to create it with.
            graphics.PreparingDeviceSettings += (sender, e) => e.GraphicsDeviceInformation.PresentationParameters.MultiSampleCount = 0;
            GraphicsDeviceManager = graphics;
            Graphics = graphics;
            SunBurn = new SceneInterface(graphics);
            Input = new InputManager();
            LightingSystemPreferences = new LightingSystemPreferences();
            Content = new PlaceholderContentManager(Services, contentRoot);
            Timer.ClearAll();
            Interpolator.ClearAll();
        }

        /// <summary>
        /// Gets the graphics device manager.
        /// </summary>
        public static GraphicsDeviceManager Graphics { get; private set; }

        /// <summary>
        /// Gets the SunBurn scene and manager registry.
        /// </summary>
        public static SceneInterface SunBurn { get; private set; }

        /// <summary>
        /// Gets the players' input.
        /// </summary>
        public static InputManager Input { get; private set; }

        /// <summary>
        /// Gets the graphics device manager.
        /// </summary>
        public GraphicsDeviceManager GraphicsDeviceManager { get; private set; }

        /// <summary>
        /// Gets the rendering preferences.
        /// </summary>
        public LightingSystemPreferences LightingSystemPreferences { get; private set; }

        /// <summary>
        /// Initializes the game, registers the camera manager and calls <see cref="InitializeSunBurn"/>.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            SunBurn.AddManager(new CameraManager());
            InitializeSunBurn();
            GraphicsDeviceManager.ApplyChanges();
        }

        /// <summary>
        /// Adds the game's managers and creates the renderer.
        /// </summary>
        protected abstract void InitializeSunBurn();

        /// <summary>
        /// Selects the SunBurn renderer (nothing 3D is drawn by the stand-in).
        /// </summary>
        protected void CreateRenderer(Renderers renderer)
        {
        }

        /// <summary>
        /// Replaces the current state by <paramref name="gameState"/>, loaded over the next frames
        /// with nothing shown meanwhile.
        /// </summary>
        public void LoadGameState(GameState gameState)
        {
            LoadGameState(gameState, null);
        }

        /// <summary>
        /// Replaces the current state by <paramref name="gameState"/>; <paramref name="loadingGameState"/>
        /// is shown while it loads over the next frames. The current state is dropped at once; the
        /// loading starts at the next Update.
        /// </summary>
        public void LoadGameState(GameState gameState, LoadingGameState loadingGameState)
        {
            currentState = null;
            requestedState = gameState;
            requestedLoadingState = loadingGameState;
            hasRequest = true;
        }

        /// <summary>
        /// Reads the input, then runs the sign-in, the state loading, timers and interpolators, the
        /// shown state's Update, the components and the GUI.
        /// </summary>
        protected override void Update(GameTime gameTime)
        {
            if (Input.ReadsDevices)
            {
                Input.ReadDevices(this);
            }

            SessionManager sessionManager = SunBurn.GetManager<SessionManager>(false);
            if (sessionManager != null)
            {
                sessionManager.Poll(Input);
            }

            if (hasRequest)
            {
                StartLoading();
            }

            if (stateLoading != null)
            {
                ContinueLoading();
            }

            float seconds = (float)gameTime.ElapsedGameTime.TotalSeconds;
            Timer.UpdateAll(seconds);
            Interpolator.UpdateAll(seconds);

            GameState shown = ShownState;
            if (shown != null)
            {
                shown.Update(gameTime);
            }

            base.Update(gameTime);

            GuiManager guiManager = SunBurn.GetManager<GuiManager>(false);
            if (guiManager != null)
            {
                guiManager.Update(gameTime);
            }
        }

        /// <summary>
        /// Clears the screen, draws the shown state's layers, the components and the GUI.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);

            GameState shown = ShownState;
            if (shown != null)
            {
                shown.DrawLayers(gameTime);
            }

            base.Draw(gameTime);

            GuiManager guiManager = SunBurn.GetManager<GuiManager>(false);
            if (guiManager != null)
            {
                guiManager.Draw(gameTime);
            }
        }

        /// <summary>
        /// The state on screen: the loading state while a state loads, else the current state.
        /// </summary>
        private GameState ShownState
        {
            get { return stateLoading != null ? loadingState : currentState; }
        }

        private void StartLoading()
        {
            hasRequest = false;
            stateLoading = requestedState;
            loadingState = requestedLoadingState;
            requestedState = null;
            requestedLoadingState = null;

            if (loadingState != null)
            {
                loadingState.GameStateLoading = stateLoading;
                loadingState.LoadAll();
            }
        }

        private void ContinueLoading()
        {
            if (!stateLoading.LoadStep())
            {
                return;
            }

            GameState loaded = stateLoading;
            LoadingGameState shownWhileLoading = loadingState;
            stateLoading = null;
            loadingState = null;
            currentState = loaded;
            if (shownWhileLoading != null)
            {
                shownWhileLoading.NotifyGameStateLoadingCompleted();
            }
        }
    }
}
