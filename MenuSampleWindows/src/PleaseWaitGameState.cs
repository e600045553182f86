/*
 * A loading game state whose single layer is a PleaseWaitLayer. When loading completes it reports
 * 100 to that layer. Draw forwards the current loading percentage only while IsLoadingComplete is
 * true.
 */
using Indiefreaks.Xna;
using Indiefreaks.Xna.Core;
using Indiefreaks.Xna.Rendering;
using Menu_Sample_Windows.Layers;
using Microsoft.Xna.Framework;

namespace Menu_Sample_Windows
{
    public class PleaseWaitGameState : LoadingGameState
    {
        private PleaseWaitLayer _pleaseWaitLayer;

        public PleaseWaitGameState(string name, Application application) : base(name, application)
        {
        }

        public override void Initialize()
        {
            // Initialize does not call the base Initialize, so this layer is the only one this
            // method adds.
            _pleaseWaitLayer = new PleaseWaitLayer(this);

            AddLayer(_pleaseWaitLayer);
        }

        protected override void OnGameStateLoadingCompleted(object sender, System.EventArgs e)
        {
            // The base completion handling runs before the layer is told it has reached 100.
            base.OnGameStateLoadingCompleted(sender, e);

            _pleaseWaitLayer.UpdateLoadingProgress(100);
        }

        public override void Draw(GameTime gameTime)
        {
            if (IsLoadingComplete)
            {
                // The value comes from GameStateLoading and is passed on unchanged.
                _pleaseWaitLayer.UpdateLoadingProgress(GameStateLoading.LoadingPercentage);
            }
        }
    }
}
