/*
 * Runs the options screen: music volume, aim sensitivity and invert-aim entries plus Controls and
 * Main Menu buttons, all reading and writing the shared MenuSampleApplication._gameData. Clicking
 * a value entry only marks it Selected; HandleInput then turns left/right stick or D-pad input on
 * that entry into a value change and rewrites its label. Leaving through the Main Menu button or
 * the B button starts an XML save of the settings before BackClicked is raised. LoadContent
 * registers the controls built by the constructor and then repositions them once their sizes are
 * known.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using Indiefreaks.Xna.Core;
using Indiefreaks.Xna.Effects;
using Indiefreaks.Xna.Input;
using Indiefreaks.Xna.Rendering.Graph;
using Indiefreaks.Xna.Rendering.Gui;
using SkinnedModelInstancing;
using EasyStorage;
using Microsoft.Xna.Framework.GamerServices;
using ButtonState = Indiefreaks.Xna.Rendering.Gui.ButtonState;

namespace Menu_Sample_Windows.Menus {
    public sealed class Options : Screen, IContentHost {
         #region Fields

        /// <summary>
        /// Cleared whenever a stick or D-pad step is applied, and set again only once the stick's X
        /// is back inside (-0.5, 0.5) or no value entry is active. Holding the stick past the
        /// threshold therefore changes a value once rather than every frame.
        /// </summary>
        bool _thumbStickRest = true;
        /// <summary>
        /// Horizontal centre of the viewport at construction; LoadContent later replaces the
        /// buttons' X with a fixed column and shifts the title left.
        /// </summary>
        int menuXLocation = (int) (Application.SunBurn.GraphicsDeviceManager.GraphicsDevice.Viewport.Width *.5f);
        /// <summary>
        /// Row cursor advanced by MenuYLocation: buttons land at 300, 340, 380 and 420, then 460 is
        /// skipped and Main Menu sits at 500.
        /// </summary>
        int menuYLocation = 300;
        int menuYSpacing = 40;

        readonly Label _menuName;
        readonly MyMenuButton _menu1;
        readonly MyMenuButton _menu2;
        readonly MyMenuButton _menu3;
        readonly MyMenuButton _invertOption;
        readonly MyMenuButton _back;

        #endregion

        #region Events
        public event EventHandler BackClicked;
        public event EventHandler ControlClicked;

        #endregion

        public Options( int number, PlayerInput playerInput )
            : base( true, true, playerInput ) {

                _menuName = new Label( "Fonts/arialBold48", "Options" ) { X = menuXLocation, Y = 150 };
                _menuName.TextColor = Color.Red;

                // Volume is stored as a 0 to 1 fraction and shown in rounded tenths, so 0.7
                // displays as 7.
                _menu1 = new MyMenuButton( "Music Volume:  " + (int)Math.Round( MenuSampleApplication._gameData._musicVolume*10, 0 ) ) { X = menuXLocation, Y = menuYLocation };
                _menu2 = new MyMenuButton( "Aim Sensitivity: " + MenuSampleApplication._gameData._sensitivity ) { X = menuXLocation, Y = MenuYLocation() };
                // The sign of _invertY carries the setting: a negative value means inverted.
                _invertOption = new MyMenuButton( "Invert Aim: " + (MenuSampleApplication._gameData._invertY < 0 ? "Yes" : "No") ) { X = menuXLocation, Y = MenuYLocation() };
                _menu3 = new MyMenuButton( "Controls" ) { X = menuXLocation, Y = MenuYLocation() };
                // Result discarded to leave one empty 40 pixel row above the Main Menu button.
                MenuYLocation();
                _back = new MyMenuButton( "Main Menu" ) { X = menuXLocation, Y = MenuYLocation() };

                _back.Clicked += OnBackClicked;
                // The B button shares this handler, so it also triggers the save.
                BButtonPressed += OnBackClicked;
                _menu1.Clicked += OnMusicClicked;
                _menu2.Clicked += OnSensitivityClicked;
                _menu3.Clicked += OnControlsClicked;
                _invertOption.Clicked += OnInvertClicked;
                
                Add(_menuName);
                Add(_menu1);
                Add(_menu2);
                Add(_invertOption);
                Add(_menu3);
                Add(_back);
            }

        /// <summary>
        /// Advances the cursor before returning it, so the first call yields 340, not the starting
        /// 300.
        /// </summary>
        int MenuYLocation() {
            menuYLocation += menuYSpacing;
            return menuYLocation;
        }
        void OnControlsClicked( object sender, EventArgs e ) {
            if (ControlClicked != null)
                ControlClicked( this, null );
        }
        void OnBackClicked( object sender, EventArgs e ) {
            // With no subscriber the handler returns before any save is attempted.
            if (BackClicked == null) return;
            
            #region Background Save of Game Settings
                  // Saving is skipped without a save device or in trial mode, and any exception
                  // from the attempt is swallowed so leaving the screen still proceeds.
                  if (MenuSampleApplication.SaveDevice != null && !Guide.IsTrialMode) {
                      try {
                          if (MenuSampleApplication.SaveDevice.IsReady) {
                              MenuSampleApplication.SaveDevice.SaveAsync( MenuSampleApplication.saveData, "Game_Data", stream => {
                                  // The serializer writes to sw.BaseStream directly; the using
                                  // block only serves to dispose the writer and, with it, the
                                  // stream.
                                  using (StreamWriter sw = new StreamWriter( stream )) {
                                      XmlSerializer xml = new XmlSerializer( typeof (GameData) );
                                      xml.Serialize( sw.BaseStream, MenuSampleApplication._gameData );
                                  }
                              } );
                          }
                      }
                      catch { }
                  }
            #endregion

                  // Raised right after the save request is issued.
                  BackClicked( this, EventArgs.Empty);

        }
        void OnMusicClicked( object sender, EventArgs e ) {
            _menu1.State = ButtonState.Selected;
        }
        void OnSensitivityClicked( object sender, EventArgs e ) {
            _menu2.State = ButtonState.Selected;
        }
        void OnInvertClicked( object sender, EventArgs e ) {
            _invertOption.State = ButtonState.Selected;
        }

        /// <summary>
        /// Steps in whole tenths so float error cannot build up: 0.3 becomes 3, then 2, then 0.2.
        /// Values under 0.11 clamp to 0. The player gets the square, so 0.2 plays at 0.04.
        /// </summary>
        void OnMusicDecrease() {

            if (MenuSampleApplication._gameData._musicVolume < .11f) {
                MenuSampleApplication._gameData._musicVolume = 0;
            }else {
                int musicValue = (int)Math.Round( MenuSampleApplication._gameData._musicVolume*10, 0 );
                musicValue -= 1;
                MenuSampleApplication._gameData._musicVolume = musicValue/10f;
            }
            float volume = (float) Math.Pow( MenuSampleApplication._gameData._musicVolume, 2 );
            MediaPlayer.Volume = volume;
        }
        /// <summary>
        /// Mirror of OnMusicDecrease: values above 0.89 clamp to 1, otherwise 0.5 becomes 0.6 and
        /// the player volume 0.36.
        /// </summary>
        void OnMusicIncrease() {
            if (MenuSampleApplication._gameData._musicVolume > .89f) {
                MenuSampleApplication._gameData._musicVolume = 1;
            }else {
                int musicValue = (int) Math.Round( MenuSampleApplication._gameData._musicVolume * 10, 0 );
                musicValue += 1;
                MenuSampleApplication._gameData._musicVolume = musicValue / 10f;
            }
            float volume = (float)Math.Pow( MenuSampleApplication._gameData._musicVolume, 2 );
            MediaPlayer.Volume = volume;
        }
        /// <summary>
        /// Keeps sensitivity from stepping below 0; the assignment in the guard leaves the value
        /// unchanged.
        /// </summary>
        void OnSensitivityDecrease() {
            if (MenuSampleApplication._gameData._sensitivity == 0) {
                MenuSampleApplication._gameData._sensitivity = 0;
                return;
            }
            MenuSampleApplication._gameData._sensitivity -= 1;
        }

        /// <summary>
        /// Keeps sensitivity from stepping above 10.
        /// </summary>
        void OnSensitivityIncrease() {
            if (MenuSampleApplication._gameData._sensitivity == 10) {
                MenuSampleApplication._gameData._sensitivity = 10;
                return;
            }
            MenuSampleApplication._gameData._sensitivity += 1;
        }
        /// <summary>
        /// Flips the sign, toggling inversion; a value of 0 would stay 0.
        /// </summary>
        void OnInvertChanged() {
            MenuSampleApplication._gameData._invertY = MenuSampleApplication._gameData._invertY*-1;
        }

        public override void HandleInput( PlayerInput input, GameTime gameTime ) {

            base.HandleInput(input, gameTime);

           // Rearms the stick gate once the stick is centred while any value entry is active, or
           // at once when none is.
           if(_menu1.State != ButtonState.Unselected || _menu2.State != ButtonState.Unselected || _invertOption.State != ButtonState.Unselected) {
                if( input.ThumbSticks.LeftStick.X < .5f && input.ThumbSticks.LeftStick.X > -.5f )
                    _thumbStickRest = true;
           } else
                _thumbStickRest = true;

           // Because && binds tighter than ||, a D-pad press acts whether or not the stick gate is
           // armed.
           if (_menu1.State == ButtonState.Selected && (input.ThumbSticks.LeftStick.X < -.5f && _thumbStickRest || input.Buttons.DpadLeft.IsPressed)) {
                _thumbStickRest = false;
                OnMusicDecrease();
                _menu1.Text = "Music Volume:  " + (int) Math.Round( MenuSampleApplication._gameData._musicVolume*10, 0 );
            }
            if (_menu1.State == ButtonState.Selected && (input.ThumbSticks.LeftStick.X > .5f && _thumbStickRest || input.Buttons.DpadRight.IsPressed)) {
                _thumbStickRest = false;
                OnMusicIncrease();
                _menu1.Text = "Music Volume:  " + (int) Math.Round( MenuSampleApplication._gameData._musicVolume*10, 0 );
            }
            if (_menu2.State == ButtonState.Selected && (input.ThumbSticks.LeftStick.X < -.5f && _thumbStickRest || input.Buttons.DpadLeft.IsPressed)) {
                _thumbStickRest = false;
                OnSensitivityDecrease();
                _menu2.Text = "Aim Sensitivity: " + MenuSampleApplication._gameData._sensitivity;
            }
            if (_menu2.State == ButtonState.Selected && (input.ThumbSticks.LeftStick.X > .5f && _thumbStickRest || input.Buttons.DpadRight.IsPressed)) {
                _thumbStickRest = false;
                OnSensitivityIncrease();
                _menu2.Text = "Aim Sensitivity: " + MenuSampleApplication._gameData._sensitivity;
            }
            // Any horizontal stick push, either D-pad direction or the A button toggles the
            // setting.
            if (_invertOption.State == ButtonState.Selected && ((input.ThumbSticks.LeftStick.X > .5f || input.ThumbSticks.LeftStick.X < -.5f) 
                                                            && _thumbStickRest || input.Buttons.DpadRight.IsPressed || input.Buttons.DpadLeft.IsPressed || input.Buttons.A.IsPressed)) {
                _thumbStickRest = false;
                OnInvertChanged();
                _invertOption.Text = "Invert Aim: " + (MenuSampleApplication._gameData._invertY < 0 ? "Yes" : "No");
            }

        }

        /// <summary>
        /// Adds every control to the catalogue so its content loads and its size becomes known
        /// before the layout below.
        /// </summary>
        public void LoadContent( IContentCatalogue catalogue, ContentManager manager ) {
            catalogue.Add( _menuName);
            catalogue.Add(_menu1);
            catalogue.Add(_menu2);
            catalogue.Add( _invertOption );
            catalogue.Add(_menu3);
            catalogue.Add( _back );

           // Centres the title on its width: with X 640 and Width 300 it moves to 640 - 132 = 508.
           _menuName.X -= (int)((.5f*_menuName.Width) - 18);
          
          // Every button is moved into one fixed column at 478, replacing the centred X set in the
          // constructor.
          _menu1.X = 478;
          _menu2.X = _menu1.X;
          _menu3.X = _menu1.X;
          _invertOption.X = _menu1.X;
          _back.X = _menu1.X;

        }

        public void UnloadContent( IContentCatalogue catalogue ) { }
    }
}
