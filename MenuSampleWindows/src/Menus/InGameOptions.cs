/*
 * Runs the in-game pause menu: a half-transparent dark overlay, a "Paused" title and a column of
 * six buttons. Music volume, aim sensitivity and invert aim are read from and written back to the
 * shared static MenuSampleApplication._gameData. Clicking one of those three buttons only sets it
 * Active, and HandleInput then changes its value from thumbstick or d-pad input and rebuilds its
 * label. Controls, Restart and Quit clicks are passed on through public events, and Quit first
 * tries to save the game data. The constructor sets rough positions, and LoadContent later sets
 * the final X positions once the controls are registered.
 */
using System;

#region INDIEFREAKS
using Indiefreaks.Xna.Core;
using Indiefreaks.Xna.Input;
using Indiefreaks.Xna.Rendering.Gui;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
using EasyStorage;
#endregion

namespace Menu_Sample_Windows.Menus
{
    public sealed class InGameOptions : Screen, IContentHost
    {
        readonly Label _menuName;
        readonly MyMenuButton _menu1;
        readonly MyMenuButton _menu2;
        readonly MyMenuButton _menu3;
        readonly MyMenuButton _invertOption;
        readonly MyMenuButton _restart;
        readonly MyMenuButton _back;
        readonly Image _fade;

        /// <summary>
        /// Latch so that one stick push past ±0.5 changes a value only once. It is cleared after
        /// each change and set again when the stick returns inside ±0.5 or no adjustable button is
        /// Active.
        /// </summary>
        bool _thumbStickRest = true;
        int menuXLocation;
        /// <summary>
        /// Running Y cursor for the button column. The first button uses 234 directly, and each
        /// MenuYLocation call adds 36, giving 270, 306, 342, 378 and 414.
        /// </summary>
        int menuYLocation = 234;
        int menuYSpacing = 36;
        public InGameOptions(int number, PlayerInput playerInput)
            : base(true, true, playerInput)
        {
            // Half the viewport width. LoadContent later replaces this for the buttons and offsets
            // it for the title.
            menuXLocation = (int)(Application.SunBurn.GraphicsDeviceManager.GraphicsDevice.Viewport.Width * 0.5f);
            _menuName = new Label("Fonts/arialBold48", "Paused")
            {
                X = menuXLocation,
                Y = 120,
            };
            _menuName.TextColor = Color.Red;
            // Volume is stored from 0 to 1 but shown as whole steps from 0 to 10. For example, 0.7
            // * 10 rounds to 7.
            _menu1 = new MyMenuButton("Music Volume:  " + (int)Math.Round(MenuSampleApplication._gameData._musicVolume * 10, 0))
                         {
                             X = menuXLocation,
                             Y = menuYLocation,

                         };

            _menu2 = new MyMenuButton("Aim Sensitivity: " + MenuSampleApplication._gameData._sensitivity)
                         {
                             X = menuXLocation,
                             Y = MenuYLocation(),
                         };

            // A negative _invertY is shown as "Yes" and any other value as "No".
            _invertOption = new MyMenuButton("Invert Aim: " + ((MenuSampleApplication._gameData._invertY < 0) ? "Yes" : "No"))
                                {
                                    X = menuXLocation,
                                    Y = MenuYLocation(),
                                };

            _menu3 = new MyMenuButton("Controls")
                         {
                             X = menuXLocation,
                             Y = MenuYLocation(),
                         };
            _restart = new MyMenuButton("Restart")
            {
                X = menuXLocation,
                Y = MenuYLocation(),
            };
            _back = new MyMenuButton("Quit")
                        {
                            X = menuXLocation,
                            Y = MenuYLocation(),
                        };

            // Music, sensitivity and invert clicks only activate their button. The values change
            // in HandleInput while the button stays Active.
            _back.Clicked += OnBackClicked;
            _menu1.Clicked += OnMusicClicked;
            _menu2.Clicked += OnSensitivityClicked;
            _menu3.Clicked += OnControlsClicked;
            _invertOption.Clicked += OnInvertClicked;
            _restart.Clicked += OnRestart;

            // A one-pixel texture scaled to a fixed 1152x640 and tinted black at half alpha
            // darkens the game behind the menu. Its size does not follow the viewport.
            _fade = new Image("Textures/1pixel")
                        {
                            Scale = new Vector2(1152, 640),
                            Color = new Color(0, 0, 0, 0.5f)
                                    ,
                            X = 0,
                            Y = 0,
                            IsVisible = true
                        };
            Add(_fade);

            Add(_menuName);
            Add(_menu1);
            Add(_menu2);
            Add(_invertOption);
            Add(_menu3);
            Add(_restart);
            Add(_back);
        }

        /// <summary>
        /// Forwards the Restart click to subscribers with null event args.
        /// </summary>
        void OnRestart(object sender, EventArgs e)
        {
            if (RestartEv != null)
                RestartEv.Invoke(this, null);
        }

        /// <summary>
        /// Has a side effect: each call moves the shared Y cursor down by menuYSpacing before
        /// returning it. Calling it again anywhere shifts every button placed after that call.
        /// </summary>
        int MenuYLocation()
        {
            menuYLocation += menuYSpacing;

            return menuYLocation;
        }

        void OnControlsClicked(object sender, EventArgs e)
        {
            if (ControlClicked != null)
                ControlClicked.Invoke(this, null);
        }
        
        /// <summary>
        /// Nothing happens, not even the save, unless BackClicked has a subscriber. The save is
        /// skipped in trial mode, without a save device, or when the device is not ready.
        /// </summary>
        void OnBackClicked(object sender, EventArgs e)
        {
            if (BackClicked != null)
            {
                if (MenuSampleApplication.SaveDevice != null && !Guide.IsTrialMode)
                {
                    try
                    {
                        if (MenuSampleApplication.SaveDevice.IsReady)
                        {
                            // Save the file asynchronously
                            MenuSampleApplication.SaveDevice.SaveAsync(
                                MenuSampleApplication.saveData, 
                                "Game_Data", 
                                stream =>
                                    {
                                        using (var writer = new System.IO.StreamWriter(stream))
                                        {
                                            // The XML serializer writes straight to the writer's
                                            // base stream. Disposing the writer at the end of the
                                            // using block closes that stream.
                                            var serializer = new System.Xml.Serialization.XmlSerializer(
                                                typeof(GameData));
                                            serializer.Serialize(
                                                writer.BaseStream, 
                                                MenuSampleApplication._gameData);
                                        }
                                    });
                        }
                    }
                    catch (Exception)
                    {
                        // ignore storage-related exceptions
                    }
                } 
                // Raised whether the save ran or not. Because SaveAsync is asynchronous, the write
                // may still be running at this point.
                BackClicked(this, EventArgs.Empty);
            }
        }

        void OnMusicClicked(object sender, EventArgs e)
        {
            _menu1.State = ButtonState.Active;
        }

        void OnSensitivityClicked(object sender, EventArgs e)
        {
            _menu2.State = ButtonState.Active;
        }

        void OnInvertClicked(object sender, EventArgs e)
        {
            _invertOption.State = ButtonState.Active;
        }

        /// <summary>
        /// Below 0.11 the volume snaps to 0. Otherwise it is rounded to a tenth step and lowered by
        /// one step: 0.5 becomes 5, then 4, then 0.4.
        /// </summary>
        void OnMusicDecrease()
        {
            if (MenuSampleApplication._gameData._musicVolume < 0.11f)
                MenuSampleApplication._gameData._musicVolume = 0f;
            else
            {
                var vol = (int)Math.Round(MenuSampleApplication._gameData._musicVolume * 10, 0);
                vol -= 1;
                MenuSampleApplication._gameData._musicVolume = vol / 10f;
            }

            // The player volume is the square of the stored value, so a stored 0.4 plays at 0.16.
            var level = (float)Math.Pow(MenuSampleApplication._gameData._musicVolume, 2);
            MediaPlayer.Volume = level;
        }

        void OnMusicIncrease()
        {
            // Above 0.89 the volume snaps to 1. Otherwise it is raised by one tenth step: 0.9
            // becomes 9, then 10, then 1.0, which plays at 1.
            if (MenuSampleApplication._gameData._musicVolume > 0.89f)
                MenuSampleApplication._gameData._musicVolume = 1f;
            else
            {
                var vol = (int) Math.Round(MenuSampleApplication._gameData._musicVolume*10, 0);
                vol += 1;
                MenuSampleApplication._gameData._musicVolume = vol/10F;
            }

            var level = (float)Math.Pow(MenuSampleApplication._gameData._musicVolume, 2);
            MediaPlayer.Volume = level;
        }

        void OnSensitivityDecrease()
        {
            // Holds sensitivity at 0 at the bottom. Together with the increase check, this keeps a
            // starting value between 0 and 10 inside that range.
            if (MenuSampleApplication._gameData._sensitivity == 0)
                MenuSampleApplication._gameData._sensitivity = 0;
            else
                MenuSampleApplication._gameData._sensitivity--;
        }

        void OnSensitivityIncrease()
        {
            if (MenuSampleApplication._gameData._sensitivity == 10)
                MenuSampleApplication._gameData._sensitivity = 10;
            else
                MenuSampleApplication._gameData._sensitivity++;
        }

        void OnInvertChanged()
        {
            // Multiplying by -1 flips the sign, which toggles the Yes/No shown on the label. A
            // value of 0 stays 0 and shows "No".
            MenuSampleApplication._gameData._invertY = MenuSampleApplication._gameData._invertY*-1;
        }
        
        public event EventHandler BackClicked;
        public event EventHandler ControlClicked;
        public event EventHandler RestartEv;

        /// <summary>
        /// Runs the base screen input first, then applies left/right adjustments to whichever
        /// adjustable buttons are Active.
        /// </summary>
        public override void HandleInput(PlayerInput input, GameTime gameTime)
        {
            base.HandleInput(input, gameTime);

            // Frees the latch when no adjustable button is Active or the stick is near centre.
            // That way the next push past ±0.5 counts again.
            if ((_menu1.State == ButtonState.Inactive && _menu2.State == ButtonState.Inactive && _invertOption.State == ButtonState.Inactive)
                || (input.ThumbSticks.LeftStick.X < 0.5f && input.ThumbSticks.LeftStick.X > -0.5f))
                _thumbStickRest = true;

            // Decrease and increase are separate checks. With the d-pad, both can fire in the same
            // call if both directions report pressed.
            if (_menu1.State == ButtonState.Active)
            {
                if ((input.ThumbSticks.LeftStick.X < -0.5f && _thumbStickRest)
                    || input.Buttons.DpadLeft.IsPressed)
                {
                    _thumbStickRest = false;
                    OnMusicDecrease();
                    // The label is rebuilt from the stored value after each change, so it matches
                    // the clamped and rounded result.
                    _menu1.Text = "Music Volume:  " + (int)Math.Round(MenuSampleApplication._gameData._musicVolume * 10, 0);
                }
            }
            if (_menu1.State == ButtonState.Active)
            {
                if ((input.ThumbSticks.LeftStick.X > 0.5f && _thumbStickRest)
                    || input.Buttons.DpadRight.IsPressed)
                {
                    _thumbStickRest = false;
                    OnMusicIncrease();
                    _menu1.Text = "Music Volume:  " + (int)Math.Round(MenuSampleApplication._gameData._musicVolume * 10, 0);
                }
            }

            if (_menu2.State == ButtonState.Active)
            {
                if ((input.ThumbSticks.LeftStick.X < -0.5f && _thumbStickRest)
                    || input.Buttons.DpadLeft.IsPressed)
                {
                    _thumbStickRest = false;
                    OnSensitivityDecrease();
                    _menu2.Text = "Aim Sensitivity: " + MenuSampleApplication._gameData._sensitivity;
                }
            }
            if (_menu2.State == ButtonState.Active)
            {
                if ((input.ThumbSticks.LeftStick.X > 0.5f && _thumbStickRest)
                    || input.Buttons.DpadRight.IsPressed)
                {
                    _thumbStickRest = false;
                    OnSensitivityIncrease();
                    _menu2.Text = "Aim Sensitivity: " + MenuSampleApplication._gameData._sensitivity;
                }
            }

            if (_invertOption.State == ButtonState.Active)
            {
                // Because && binds tighter than ||, only the stick path needs the latch. D-pad
                // left or right, or A, toggles the setting whenever IsPressed reports true.
                if ((input.ThumbSticks.LeftStick.X > 0.5f || input.ThumbSticks.LeftStick.X < -0.5f) && _thumbStickRest
                    || input.Buttons.DpadRight.IsPressed || input.Buttons.DpadLeft.IsPressed || input.Buttons.A.IsPressed)
                {
                    _thumbStickRest = false;
                    OnInvertChanged();
                    _invertOption.Text = "Invert Aim: " + ((MenuSampleApplication._gameData._invertY < 0) ? "Yes" : "No");
                    
                }
            }
        }

        /// <summary>
        /// Registers every control with the content catalogue, then applies the final layout that
        /// needs the title's Width.
        /// </summary>
        public void LoadContent(IContentCatalogue catalogue, ContentManager manager)
        {
            catalogue.Add(_menuName);
            catalogue.Add(_menu1);
            catalogue.Add(_menu2);
            catalogue.Add(_invertOption);
            catalogue.Add(_menu3);
            catalogue.Add(_restart);
            catalogue.Add(_back);
            catalogue.Add(_fade);
            // Moves the title left by half its width minus 18 from the viewport centre. For
            // example, a 200-wide title at centre 640 ends at 640 - 82 = 558.
            _menuName.X -= (int)(0.5f * _menuName.Width - 18);
            // All buttons share a fixed X of 478, which replaces the viewport-based X set in the
            // constructor.
            _menu1.X = 478;
            _menu2.X = _menu1.X;
            _menu3.X = _menu1.X;
            _invertOption.X = _menu1.X;
            _back.X = _menu1.X;
            _restart.X = _menu1.X;
        }

        /// <summary>
        /// Releases nothing. The controls were only added to the catalogue in LoadContent.
        /// </summary>
        public void UnloadContent(IContentCatalogue catalogue)
        {

        }
    }
}
