/*
 * A loading game state that shows a PleaseWaitMenuLayer while loading runs. Initialize adds that
 * layer, completion handling is passed straight to the base class, and Draw is overridden with an
 * empty body, so the state itself draws nothing.
 */
using System;
using Indiefreaks.Xna.Core;
using Indiefreaks.Xna.Rendering;
using Indiefreaks.Xna.Rendering.Controls;
using Microsoft.Xna.Framework;
using Indiefreaks.Xna.Input;
using Menu_Sample_Windows.Layers;

namespace Menu_Sample_Windows
{
    public class PleaseWaitGameStateMenu : LoadingGameState
    {
       public PleaseWaitGameStateMenu(string name, Application application)
            : base(name, application)
        {
        }

        public override void Initialize()
        {
            AddLayer(new PleaseWaitMenuLayer(this));
        }
       

        protected override void OnGameStateLoadingCompleted(object sender, EventArgs e)
        {
            base.OnGameStateLoadingCompleted(sender, e);
        }

        public override void Draw(GameTime gameTime)
        {
        }
    }

}
