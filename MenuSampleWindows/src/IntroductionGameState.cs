/*
 * Shows the SunBurn splash screen as the game's first state. Once the splash reports it has
 * finished, it hands over to the press-start state, with a please-wait menu passed along for the
 * load.
 */
using Indiefreaks.Xna.Core;
using Indiefreaks.Xna.Rendering;
using SynapseGaming.LightingSystem.Rendering;

namespace Menu_Sample_Windows
{
    public class IntroductionGameState : GameState
    {
        public IntroductionGameState(Application application)
            : base("Introduction GameState", application)
        {
        }

        public override void Initialize()
        {
            AddLayer(new SunBurnSplashScreen(this, true));
        }

        public override void Update(Microsoft.Xna.Framework.GameTime gameTime)
        {
            // The base update runs first so the splash layer can advance before its completion
            // flag is read.
            base.Update(gameTime);

            if (SynapseGaming.LightingSystem.Rendering.SplashScreen.DisplayComplete)
            {
                Application.LoadGameState(new PressStartState(Application), new PleaseWaitGameStateMenu("Please Wait", Application));
            }

        }
    }
}
