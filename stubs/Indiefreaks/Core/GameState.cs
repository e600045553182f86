// Stand-in for the Indiefreaks.Xna game framework's game states (Indiefreaks.Xna.Core, not served):
// a state holds its layers and content catalogue; the Application loads, updates and draws it.
using System;
using System.Collections.Generic;
using Indiefreaks.Xna.Rendering;
using Microsoft.Xna.Framework;
using SynapseGaming.LightingSystem.Core;

namespace Indiefreaks.Xna.Core
{
    /// <summary>
    /// A state of the game (title, menu, level...) with its layers.
    /// </summary>
    public abstract class GameState
    {
        private readonly List<Layer> layers = new List<Layer>();
        private readonly ContentCatalogue content;
        private int layersLoaded;

        /// <summary>
        /// Creates a state.
        /// </summary>
        protected GameState(string name, Application application)
        {
            Name = name;
            Application = application;
            content = new ContentCatalogue(application);
        }

        /// <summary>
        /// Creates a state with a resolution and detail preferences (held only).
        /// </summary>
        protected GameState(string name, Application application, int width, int height, DetailPreference effectDetail, DetailPreference lightingDetail)
            : this(name, application)
        {
        }

        /// <summary>
        /// Gets the application.
        /// </summary>
        public Application Application { get; private set; }

        /// <summary>
        /// Gets the application's scene and manager registry.
        /// </summary>
        public SceneInterface SunBurn
        {
            get { return Application.SunBurn; }
        }

        /// <summary>
        /// Gets the state's content catalogue.
        /// </summary>
        public IContentCatalogue Content
        {
            get { return content; }
        }

        /// <summary>
        /// Gets whether the state has been initialized and its layers' content loaded.
        /// </summary>
        public bool IsLoadingComplete { get; private set; }

        /// <summary>
        /// Gets how far loading is, from 0 to 100.
        /// </summary>
        public float LoadingPercentage { get; private set; }

        /// <summary>
        /// Raised once loading is complete.
        /// </summary>
        public event EventHandler LoadingCompleted;

        internal string Name { get; private set; }

        internal bool IsInitialized { get; private set; }

        /// <summary>
        /// Adds a layer; once the state is loaded the layer is loaded at once.
        /// </summary>
        public void AddLayer(Layer layer)
        {
            layers.Add(layer);
            if (IsLoadingComplete)
            {
                LoadNextLayer();
            }
        }

        /// <summary>
        /// Sets up the state (adds its layers); called once when the state is loaded.
        /// </summary>
        public abstract void Initialize();

        /// <summary>
        /// Updates the state each frame.
        /// </summary>
        public virtual void Update(GameTime gameTime)
        {
        }

        /// <summary>
        /// Called each frame after the layers are drawn (the application draws the layers).
        /// </summary>
        public virtual void Draw(GameTime gameTime)
        {
        }

        /// <summary>
        /// Does one loading step: the first runs Initialize, each next one loads one layer; the
        /// last raises LoadingCompleted. Returns true once loading is complete.
        /// </summary>
        internal bool LoadStep()
        {
            if (IsLoadingComplete)
            {
                return true;
            }

            if (!IsInitialized)
            {
                IsInitialized = true;
                Initialize();
            }
            else if (layersLoaded < layers.Count)
            {
                LoadNextLayer();
            }

            if (layersLoaded < layers.Count)
            {
                LoadingPercentage = 10f + 90f * layersLoaded / layers.Count;
                return false;
            }

            LoadingPercentage = 100f;
            IsLoadingComplete = true;
            if (LoadingCompleted != null)
            {
                LoadingCompleted(this, EventArgs.Empty);
            }

            return true;
        }

        /// <summary>
        /// Loads the whole state at once.
        /// </summary>
        internal void LoadAll()
        {
            while (!LoadStep())
            {
            }
        }

        /// <summary>
        /// Calls BeginDraw, then Draw, of every layer, then the state's Draw.
        /// </summary>
        internal void DrawLayers(GameTime gameTime)
        {
            foreach (Layer layer in layers.ToArray())
            {
                layer.BeginDraw(gameTime);
            }

            foreach (Layer layer in layers.ToArray())
            {
                layer.Draw(gameTime);
            }

            Draw(gameTime);
        }

        private void LoadNextLayer()
        {
            Layer layer = layers[layersLoaded];
            layersLoaded++;
            IContentHost host = layer as IContentHost;
            if (host != null)
            {
                content.Add(host);
            }

            layer.Initialize();
        }
    }

    /// <summary>
    /// A state shown while another state loads.
    /// </summary>
    public abstract class LoadingGameState : GameState
    {
        /// <summary>
        /// Creates a loading state.
        /// </summary>
        protected LoadingGameState(string name, Application application)
            : base(name, application)
        {
        }

        /// <summary>
        /// Gets the state being loaded.
        /// </summary>
        public GameState GameStateLoading { get; internal set; }

        /// <summary>
        /// Called when the state being loaded has finished loading.
        /// </summary>
        protected virtual void OnGameStateLoadingCompleted(object sender, EventArgs e)
        {
        }

        internal void NotifyGameStateLoadingCompleted()
        {
            OnGameStateLoadingCompleted(GameStateLoading, EventArgs.Empty);
        }
    }
}
