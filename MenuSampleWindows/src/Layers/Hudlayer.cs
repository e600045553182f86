/*
 * Owns the in-game GUI: a loading image, the HUD, level info, a pause/options menu, a controls
 * menu and a game-over screen. The constructor builds every screen hidden and wires their button
 * events. When the game state finishes loading, a one-second timer clears the GUI manager,
 * registers all screens and shows the focused HUD. Public methods either flip visibility directly
 * or call MenuTransition, which slides one screen out while another slides in. Only one slide runs
 * at a time, so a transition requested during another is dropped. Restart and quit choices surface
 * to the owner as RestartGame and StartGameType.
 */
using System;
using Indiefreaks.Xna.Core;
using Indiefreaks.Xna.Input;
using Indiefreaks.Xna.Rendering;
using Indiefreaks.Xna.Rendering.Gui;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Menu_Sample_Windows.Menus;
using SynapseGaming.LightingSystem.Core;

namespace Menu_Sample_Windows.Layers
{
    public class Hudlayer : Layer, IContentHost
    {
        /// <summary>
        /// Off-screen X that hidden menus slide to; MenuShownXCoordinate is the resting X for a
        /// visible menu.
        /// </summary>
        private const int MenuHiddenXCoordinate = -500;

        private const int MenuShownXCoordinate = 0;

        private readonly Hud _Hud;
        private readonly LevelInfo _levelInfo;
        private readonly InGameOptions _Options;
        private readonly InGameControls _Controls;
        private readonly GameOver _gameOver;

        Screen _pressStartScreen;
        private readonly Image _loading;
        private Interpolator _hideMenuTransitionInterpolator;
        private Interpolator _showMenuTransitionInterpolator;


        public Hudlayer(GameState gameState, PlayerInput playerInput)
            : base(gameState)
        {
            _pressStartScreen = new Screen(true, false, null, 1152, 640);
            _loading = new Image("Textures//loadingScreen")
            {
                Scale = new Vector2(1152, 640),
                IsVisible =false
            };
   
            _pressStartScreen.Add(_loading);
            // The cast requires the owning state to be a GameMainState, because the HUD needs that
            // state's player.
            _Hud = new Hud(0,playerInput,((GameMainState)gameState)._player)
            {
                IsVisible = false,
                X = 0,
             };
            _levelInfo = new LevelInfo(playerInput)
            {
                IsVisible = false,
                X = 0,
            };
            _Controls = new InGameControls(playerInput)
            {
                IsVisible = false,
                X = 0,
            };
            _gameOver = new GameOver(playerInput)
            {
                IsVisible = false,
                X = 0,
            };
            // Options starts at the hidden X as well as invisible, matching where MenuTransition's
            // slide-in begins.
            _Options = new InGameOptions(0,playerInput)
            {
                IsVisible = false,
                X = MenuHiddenXCoordinate
            };
            // Quitting from game over and backing out of options both end in StartGame, which
            // raises StartGameType.
            _gameOver.Quit += StartGame;
            _gameOver.RestartClicked += Restart;
            _Options.BackClicked += StartGame;
            _Options.RestartEv += Restart1;
            _Options.ControlClicked += OnControls;
            // The back button and the Back click on the controls screen share one handler, so
            // either returns to options.
            _Controls.BackButtonPressed += OnControlsBack;
            _Controls.BackClicked += OnControlsBack;
            GameState.LoadingCompleted += (a, d) =>
                                                  {
                                                      // Screen setup waits behind a one-second timer. It
                                                      // then clears whatever screens the manager already
                                                      // held, so only this layer's screens remain.
                                                      Timer.Create(1f, false, tick => 
                                                          {
                                                              GuiManager guiManager = GameState.SunBurn.GetManager<GuiManager>(true);
                                                              // remove all previously loaded Screen
                                                              guiManager.Clear();
                                                              // load our own Screen.
                                                              guiManager.AddScreen(_pressStartScreen);
                                                              guiManager.AddScreen(_Hud);
                                                              guiManager.AddScreen(_levelInfo);
                                                              guiManager.AddScreen(_Options);
                                                              guiManager.AddScreen(_Controls);
                                                              guiManager.AddScreen(_gameOver);
                                                              _Hud.SetFocus();
                                                              _Hud.IsVisible = true;
                                                          });

                                                  };
        }

        /// <summary>
        /// Switches to the loading image: hides the HUD, level info, options and controls, and
        /// shows the full-screen loading picture.
        /// </summary>
        public void LOADMENU()
        {
            _Hud.IsVisible = false;
            _levelInfo.IsVisible = false;
            _Options.IsVisible = false;
            _Controls.IsVisible = false;
            _pressStartScreen.IsVisible = true;
            _loading.IsVisible = true;
        }
        /// <summary>
        /// Makes level info visible and passes the fade value straight to it; the caller drives the
        /// fade over time.
        /// </summary>
        public void FadeIn(float fade)
        {
            _levelInfo.IsVisible = true;
            _levelInfo.SetFade(fade);
        }

        public event EventHandler StartGameType;
        public event EventHandler RestartGame;
    

        public void setLevelInfo(ref string levelText, ref int day, ref string weapon1, ref string weapon2)
        {
            _levelInfo.SetInfo(ref levelText, ref day, ref weapon1, ref weapon2);
        }
        /// <summary>
        /// Swaps the HUD for the fully shown level info instantly, with no slide.
        /// </summary>
        public void hideHud()
        {
            _levelInfo.ShowALL();
            _Hud.IsVisible = false;
            _levelInfo.IsVisible = true;
        }
        public void showHud()
        {
            _Hud.IsVisible = true;
            _levelInfo.IsVisible = false;
            
        }
       
        /// <summary>
        /// Tells callers whether the controls menu is currently showing; ScoreFocus does the same
        /// for the game-over screen.
        /// </summary>
        public bool ControlsFocus()
        {
            return _Controls != null && _Controls.IsVisible;
        }
        public bool ScoreFocus()
        {
            return _gameOver != null && _gameOver.IsVisible;
        }
        public void OnControls(object sender, EventArgs e)
        {
            MenuTransition(_Options,_Controls);
        }

        public void OnControlsBack(object sender, EventArgs e)
        {
            MenuTransition(_Controls, _Options);
        }


        /// <summary>
        /// The HUD is made visible before the slide, so it still appears if the transition is
        /// dropped because another one is running.
        /// </summary>
        public void Unpause()
        {
            _Hud.IsVisible = true;
            MenuTransition(_Options, _Hud);
        }
        public void Pause()
        {
            // Level info is hidden first so it does not stay drawn over the options menu.
            _levelInfo.IsVisible = false;
            MenuTransition(_Hud, _Options);
        }
        public void GameOver()
        {
            _levelInfo.IsVisible = false;
            MenuTransition(_Hud, _gameOver);
            // The score is set after the slide starts, while the game-over screen is already
            // visible and fading in.
            _gameOver.SetScore();
        }
        public void NewGame()
        {
            MenuTransition(_gameOver, _Hud);
        }
      
        void StartGame(object sender, EventArgs e)
        {
            if (StartGameType != null)
            {
                StartGameType(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Slides game over back to the HUD and then raises RestartGame. The event fires even if
        /// the slide was dropped.
        /// </summary>
        void Restart(object sender, EventArgs e)
        {
            MenuTransition(_gameOver, _Hud);
            if (RestartGame != null)
            {
                RestartGame(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Same as Restart but leaves from the options menu rather than game over.
        /// </summary>
        void Restart1(object sender, EventArgs e)
        {
            MenuTransition(_Options, _Hud);
            if (RestartGame != null)
            {
                RestartGame(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Hides level info and switches the game-over screen to its win content; it does not make
        /// that screen visible itself.
        /// </summary>
        public void win()
        {
            _levelInfo.IsVisible = false;
            _gameOver.SetWin();
        }
        /// <summary>
        /// Animates hideMenu from X 0 to -500 and showMenu from -500 to 0, each over 0.15 seconds,
        /// with alpha following progress. For example, at progress 0.25 the outgoing screen has
        /// alpha 0.75 and the incoming one 0.25.
        /// </summary>
        private void MenuTransition(Screen hideMenu, Screen showMenu)
        {
            // Both interpolators must be null, so a call made while either slide is still running
            // does nothing.
            if (_hideMenuTransitionInterpolator == null && _showMenuTransitionInterpolator == null)
            {
                _hideMenuTransitionInterpolator = Interpolator.Create(MenuShownXCoordinate, MenuHiddenXCoordinate, 0.15f,
                                                                      step =>
                                                                          {
                                                                              hideMenu.X = (int) step.Value;
                                                                              hideMenu.Alpha = 1 - step.Progress;

                                                                          },
                                                                      completed =>
                                                                          {
                                                                              // Clearing the field on completion is what lets the
                                                                              // next transition start; the hidden screen is then
                                                                              // made invisible so it stops drawing.
                                                                              _hideMenuTransitionInterpolator = null;
                                                                              hideMenu.IsVisible = false;
                                                                          });
                // The incoming screen is made visible before its slide so it renders during the
                // animation.
                showMenu.IsVisible = true;
                _showMenuTransitionInterpolator = Interpolator.Create(MenuHiddenXCoordinate, MenuShownXCoordinate, 0.15f,
                                                                      step =>
                                                                          {
                                                                              showMenu.X = (int) step.Value;
                                                                              showMenu.Alpha = step.Progress;

                                                                          },
                                                                      completed =>
                                                                          {
                                                                              _showMenuTransitionInterpolator = null;
                                                                              // Focus moves only after the slide ends, so input
                                                                              // goes to the new screen once it is in place.
                                                                              showMenu.SetFocus();
                                                                          });
            }
        }

        public void GuideActive()
        {
           
        }

        public void GuideInActive()
        {
      
        }

        /// <summary>
        /// Forwards the per-frame values to the HUD, which owns their display.
        /// </summary>
        public void Update(int levelTextIndex, bool displayLevelText, int zombiesRemaining, bool displayHitmarker)
        {
            _Hud.SetHud(levelTextIndex, displayLevelText, zombiesRemaining, displayHitmarker);
          
        }

        /// <summary>
        /// Registering each element with the catalogue is what loads its content. The loading image
        /// is registered on its own because its containing screen is not added.
        /// </summary>
        public void LoadContent(IContentCatalogue catalogue, ContentManager manager)
        {
           
            catalogue.Add(_Hud);
          
            catalogue.Add(_loading);
            catalogue.Add(_levelInfo);
            catalogue.Add(_Options);
            catalogue.Add(_Controls);
            catalogue.Add(_gameOver);
            
        }

        public void UnloadContent(IContentCatalogue catalogue)
        {
            // Only the loading-image screen is disposed here; the other screens are left alone.
            _pressStartScreen.Dispose();
        }
    }
}
