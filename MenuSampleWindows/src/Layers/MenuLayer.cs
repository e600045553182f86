/*
 * Builds the main menu's GUI: a full-screen press-start screen holding a background and a hidden
 * loading image, plus six menu screens. Each screen's click and back events are wired to handlers
 * that slide one screen out to the left and bring another in. Screens are registered with the
 * GuiManager only after the game state reports loading completed, and the root menu is shown and
 * focused first. MenuTransition runs one transition at a time by tracking two interpolators.
 * Choosing the easy option raises StartGameType, which the owning game state uses to switch to the
 * loading image and start the game.
 */
#region Using Statements

using System;
using Indiefreaks.Xna.Core;
using Indiefreaks.Xna.Rendering;
using Indiefreaks.Xna.Rendering.Gui;
using Menu_Sample_Windows.Menus;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Application = Indiefreaks.Xna.Core.Application;
using Image = Indiefreaks.Xna.Rendering.Gui.Image;
using Timer = Indiefreaks.Xna.Core.Timer;
using Vector2 = Microsoft.Xna.Framework.Vector2;

#endregion

namespace Menu_Sample_Windows.Layers
{
    /// <summary>
    /// This class is responsible for creating abd managing all the GUI elements and Screens that will be shown for the Main Menu of the application.
    /// </summary>
    public class MenuLayer : Layer, IContentHost
    {
        #region Private Constants
        /// <summary>
        /// MenuTransition slides a menu screen between these two X positions: a visible menu sits
        /// at 0, and a hidden one waits at -500.
        /// </summary>
        private const int MenuHiddenXCoordinate = -500;
        private const int MenuShownXCoordinate = 0;

        #endregion

        #region Private Fields

        /// <summary>
        /// The root menu starts at the shown X but invisible, because it is revealed directly in
        /// the LoadingCompleted callback rather than slid in. Every other menu starts invisible at
        /// the hidden X, ready to slide in.
        /// </summary>
        private readonly RootMainMenu _rootMenu;
        private readonly SubMenu _subMenu1;
        private readonly Options _Options;
        private readonly HighScores _HighScores;
        private readonly Credits _credits;
        private readonly Controls _controls;
        private readonly Image _background;
        private readonly Image _loading;
        private Screen _pressStartScreen;

        /// <summary>
        /// Each interpolator is non-null only while its half of a transition is running. Its
        /// completed callback sets it back to null.
        /// </summary>
        private Interpolator _hideMenuTransitionInterpolator;
        private Interpolator _showMenuTransitionInterpolator;

        /// <summary>
        /// Raised by StartGame when the sub menu's easy option is clicked. MenuSampleGameState
        /// subscribes OnStart to it.
        /// </summary>
        public event EventHandler StartGameType;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of the class.
        /// </summary>
        /// <param name="gameState">The Game State this belongs to.</param>
        /// <param name="playerInput">The Player Input of the active player.</param>
        public MenuLayer(GameState gameState, PlayerInput playerInput) : base(gameState)
        {
            // A full-screen 1280x720 screen. The background image is scaled to cover it, and the
            // loading image stays hidden until LOADSCREEN shows it.
            _pressStartScreen = new Screen(true, false, null, 1280, 720);
                _background = new Image("Textures/TitleBackGround") { Scale = new Vector2(1280,720) };
                _pressStartScreen.Add(_background);

                _loading = new Image("Textures//loadingScreen") { Scale = new Vector2(1152, 640), IsVisible = false};
                _pressStartScreen.Add(_loading);

                _rootMenu = new RootMainMenu(playerInput){IsVisible = false, X=MenuShownXCoordinate};
                _rootMenu.SubMenu1Clicked += OnSubMenu1Clicked;
                _rootMenu.OptionsClicked += OnOptionsClicked;
                _rootMenu.HighScoresClicked += OnHighScoresClicked;
                _rootMenu.CreditsClicked += OnCreditsClicked;
                _rootMenu.PromotionClicked += OnPromotionClicked;
                _rootMenu.ExitClicked += (a,d) => GameState.Application.Exit();

            _subMenu1 = new SubMenu(1, playerInput) { IsVisible = false, X = MenuHiddenXCoordinate };
                _subMenu1.BackButtonPressed += OnSubMenu1Back;
                _subMenu1.BackClicked += OnSubMenu1Back;
                _subMenu1.EasyClicked += StartGame;


            _Options = new Options(2, playerInput){IsVisible = false, X=MenuHiddenXCoordinate};
                _Options.BackButtonPressed += OnOptionsBack;
                _Options.BackClicked += OnOptionsBack;
                _Options.ControlClicked += OnControl;

            _HighScores = new HighScores(playerInput) { IsVisible = false, X = MenuHiddenXCoordinate };
                _HighScores.BackButtonPressed += OnHighScoresBack;
                _HighScores.BackClicked += OnHighScoresBack;

                _credits = new Credits(playerInput){IsVisible = false, X=MenuHiddenXCoordinate};
                _credits.BackButtonPressed += OnCreditsBack;
                _credits.BackClicked += OnCreditsBack;

                _controls = new Controls(playerInput){IsVisible = false, X = MenuHiddenXCoordinate};
                _controls.BackButtonPressed += OnControlBack;
                _controls.BackClicked += OnControlBack;

            // The game state's own LoadingCompleted handler, subscribed later in its Initialize,
            // also clears the GuiManager. This handler only schedules a 0.01 second timer, so the
            // screens below are added after that clear instead of being wiped by it.
            GameState.LoadingCompleted += (a, d) => Timer.Create(0.01f, false, tick =>
            {
                // once the game state has done loading content augment with our own screens here
                // we do this here as we want to reuse the same screen. GuiManager.Clear() will call Dispose so we need to create screen objects every time LoadContent is called
                GuiManager gui = GameState.SunBurn.GetManager<GuiManager>(true);
                gui.Clear();
                // The press-start screen is added first, before the menu screens.
                gui.AddScreen(_pressStartScreen);
                gui.AddScreen(_rootMenu);
                gui.AddScreen(_subMenu1);
                gui.AddScreen(_Options);
                gui.AddScreen(_HighScores);
                gui.AddScreen(_credits);
                gui.AddScreen(_controls);

                // Only the root menu is made visible here. The others stay hidden until a
                // transition shows them.
                _rootMenu.SetFocus();
                _rootMenu.IsVisible = true;
            });
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Called by the game state on each Update while the game is not in trial mode.
        /// </summary>
        public void bought()
        {
            _rootMenu.gameBought();
        }


        /// <summary>
        /// The sender and arguments of the easy click are dropped. Subscribers always receive this
        /// layer and EventArgs.Empty.
        /// </summary>
        private void StartGame(object sender, EventArgs e)
        {
            if (StartGameType != null)
                StartGameType(this, EventArgs.Empty);
        }

        /// <summary>
        /// Every back and click handler below is a single MenuTransition from the screen being left
        /// to the screen being entered. For example, controls returns to options, not to the root
        /// menu.
        /// </summary>
        private void OnSubMenu1Back(object sender, EventArgs e)
        {
            MenuTransition(_subMenu1, _rootMenu);
        }

        private void OnOptionsBack(object sender, EventArgs e)
        {
            MenuTransition(_Options, _rootMenu);
        }
        private void OnControlBack(object sender, EventArgs e)
        {
            MenuTransition(_controls, _Options);
        }

        private void OnControl(object sender, EventArgs e)
        {
            MenuTransition(_Options, _controls);
        }

        private void OnHighScoresBack(object sender, EventArgs e)
        {
            MenuTransition(_HighScores, _rootMenu);
        }

        private void OnCreditsBack(object sender, EventArgs e)
        {
            MenuTransition(_credits, _rootMenu);
        }

        private void OnSubMenu1Clicked(object sender, EventArgs e)
        {
            MenuTransition(_rootMenu, _subMenu1);
        }

        private void OnOptionsClicked(object sender, EventArgs e)
        {
            MenuTransition(_rootMenu, _Options);
        }

        private void OnHighScoresClicked(object sender, EventArgs e)
        {
            MenuTransition(_rootMenu, _HighScores);
        }

        private void OnCreditsClicked(object sender, EventArgs e)
        {
            MenuTransition(_rootMenu, _credits);
        }

        /// <summary>
        /// Looks for the signed-in gamer whose PlayerIndex matches player one and whose
        /// communication privilege is not blocked. It then opens a compose-message guide prefilled
        /// with that gamer's friends. Any exception from fetching friends or showing the guide is
        /// caught and discarded.
        /// </summary>
        private void OnPromotionClicked(object sender, EventArgs e)
        {
                FriendCollection friends;
                foreach (SignedInGamer gamer in SignedInGamer.SignedInGamers)
                {
                    if (gamer.PlayerIndex == Application.Input.PlayerOne.PlayerIndex && gamer.Privileges.AllowCommunication != GamerPrivilegeSetting.Blocked)
                    {
                        try
                        {
                            friends = gamer.GetFriends();
                            Guide.ShowComposeMessage(Application.Input.PlayerOne.PlayerIndex, "Checkout The $1 Zombie Game. Go to Bing on the dashboard and search for '$1 Zombie' to find the game.", friends);
                        }
                        catch (Exception)
                        {
                            
                        }
                    }

                }

            // Focus goes back to the root menu whether or not a gamer matched or the guide opened.
            _rootMenu.SetFocus();
        }

        public void GuideActive()
        {
        }

        public void GuideInActive()
        {
        }

        #endregion

        #region Private Methods

        private void MessageClosed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Both halves run together over 0.15 seconds. The hidden menu's X moves from 0 to -500
        /// while its alpha falls as 1 - progress; the shown menu's X moves from -500 to 0 while its
        /// alpha rises with progress. At progress 0.5, both alphas are 0.5. A new call while either
        /// interpolator is still set returns at once, so a click during a running transition is
        /// ignored.
        /// </summary>
        private void MenuTransition(Screen hideMenu, Screen showMenu)
        {
            // Avoid that transitions overlap.
            if (_hideMenuTransitionInterpolator != null || _showMenuTransitionInterpolator != null)
                return;

            // Hide menu to the left.
            _hideMenuTransitionInterpolator = Interpolator.Create(MenuShownXCoordinate, MenuHiddenXCoordinate, 0.15f, step =>
            {
                hideMenu.X = (int)step.Value;
                hideMenu.Alpha = 1 - step.Progress;
            }, completed =>
            {
                _hideMenuTransitionInterpolator = null;
                // The old menu is hidden only once its slide finishes. The new menu gets focus
                // only once its own slide finishes, so no screen holds focus mid-transition.
                hideMenu.IsVisible = false;
            });

            // Show menu from the left.
            showMenu.IsVisible = true;
            _showMenuTransitionInterpolator = Interpolator.Create(MenuHiddenXCoordinate, MenuShownXCoordinate, 0.15f, step =>
            {
                showMenu.X = (int)step.Value;
                showMenu.Alpha = step.Progress;
            }, completed =>
            {
                _showMenuTransitionInterpolator = null;
                showMenu.SetFocus();
            });
        }

        #endregion

        #region IContentHost Members

        /// <summary>
        /// <see cref="MenuLayer"/>
        /// </summary>
        /// <param name="catalogue"></param>
        /// <param name="manager"></param>
        public void LoadContent(IContentCatalogue catalogue, ContentManager manager)
        {
            // Grab all the menu as content hosts so they get added to the collection too.
            
            catalogue.Add(_rootMenu);
            // The press-start screen itself is not added to the catalogue; UnloadContent disposes
            // it instead.
            catalogue.Add(_background);
            catalogue.Add(_loading);
            catalogue.Add(_subMenu1);
            catalogue.Add(_Options);
            catalogue.Add(_HighScores);
            catalogue.Add(_credits);
            catalogue.Add(_controls);

            
        }

        /// <summary>
        /// <see cref="Menu_Sample_Windows"/>
        /// </summary>
        public void UnloadContent(IContentCatalogue catalogue)
        {
            // This is the only cleanup here. MenuSampleGameState calls it just before dropping its
            // reference to this layer.
            _pressStartScreen.Dispose();
        }
        #endregion

        /// <summary>
        /// Called from the game state's OnStart. It swaps the title background for the loading
        /// image and hides the sub menu the player started from.
        /// </summary>
        public void LOADSCREEN()
        {
            _background.IsVisible = false;
            _loading.IsVisible = true;
            _subMenu1.IsVisible = false;
        }
    }
}
