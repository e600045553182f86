/*
 * Shows the press-start screen and hands the first player who identifies on to the menu.
 * Initialize builds the menu camera and the press-start layer and loads the music. Once loading
 * completes, it starts the music and begins player identification. OnPlayerLogin ends
 * identification and attaches a save device for that player; when the device is cancelled or
 * selected, saved GameData is loaded if possible. Those handlers record the player's input and set
 * _potentialPlayerFound, which Update polls every frame to unload the scene managers and switch to
 * the menu game state.
 */
using System;
using Indiefreaks.Xna.Core;
using Indiefreaks.Xna.Rendering.Camera;
using Indiefreaks.Xna.Rendering.Skybox;
using Indiefreaks.Xna.Network;
using Indiefreaks.Xna.Rendering.Particles;
using Indiefreaks.Xna;
using Indiefreaks.Xna.Rendering.Scene;
using Indiefreaks.Xna.Components.Scene.Lighting;
using SynapseGaming.LightingSystem.Rendering;
using Indiefreaks.Xna.Input;
using Menu_Sample_Windows.Layers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using EasyStorage;
using System.IO;
using Microsoft.Xna.Framework.Media;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

namespace Menu_Sample_Windows
{
    public class PressStartState : GameState
    {
        private TargetCamera3D _menuCamera;

        private PressStartLayer _pressStart;

        /// <summary>
        /// Written by the save-device event handlers and read by Update; together these two fields
        /// carry the logged-in player across to the menu state.
        /// </summary>
        bool _potentialPlayerFound;
        PlayerInput _logicalPlayerOneInput;
        private IAsyncSaveDevice saveDevice;

        Song menuMusic;

        public PressStartState(Application application) : base("Splash GameState", application) { }

        public override void Initialize()
        {
            _potentialPlayerFound = false;
            _logicalPlayerOneInput = null;

            // Camera 10 units back on Z, aimed at the origin, with a 70 degree field of view and a
            // depth range of 0.1 to 1000.
            _menuCamera = new TargetCamera3D(
                Application.GraphicsDevice.Viewport.AspectRatio,
                MathHelper.ToRadians(70) , 0.1f, 1000f)
                              {
                                  Position = new Vector3(0, 0, -10),
                                  TargetPosition = new Vector3(0, 0, 0)
                              };

            SunBurn.GetManager<CameraManager>().Submit(_menuCamera);

            _pressStart = new PressStartLayer(this);
            AddLayer(_pressStart);

            // Sound
            menuMusic = Application.Content.Load<Song>(@"Sounds\Music2");
                      
            // Music and identification wait for LoadingCompleted, so they start only after the
            // state has finished loading.
            LoadingCompleted += delegate
            {
                // The stored volume is squared before use, so a setting of 0.5 plays at 0.25 and
                // 1.0 stays 1.0.
                float volume = (float)Math.Pow(MenuSampleApplication._gameData._musicVolume, 2);
                MediaPlayer.Volume = volume;
                MediaPlayer.IsRepeating = true;
                MediaPlayer.Play(menuMusic);

                // The login handler is attached before identification begins so that a login
                // raised straight after BeginPlayerIdentification is not missed.
                SunBurn.GetManager<SessionManager>().PlayerLogin +=
                        (new EventHandler<IdentifiedPlayerEventArgs>(OnPlayerLogin));

                SunBurn.GetManager<SessionManager>().BeginPlayerIdentification();
            };
        }

        private void OnPlayerLogin(object sender,IdentifiedPlayerEventArgs e)
        {
            // Identification is stopped at the first login; the player identified here is the one
            // passed on to the menu.
            SunBurn.GetManager<SessionManager>().EndPlayerIdentification();
                        
            EasyStorageSettings.SetSupportedLanguages(Language.English);
                        
            PlayerSaveDevice device = new PlayerSaveDevice(e.IdentifiedPlayer.Input.PlayerIndex);

            // Add the PlayerSaveDevice to the list of game components.
            Application.Components.Add(device);
            saveDevice = device;

            device.DeviceSelectorCanceled += delegate(object sender1, SaveDeviceEventArgs evt)
            {
                // Immediately unload the save device. This notifies the
                // user that they're playing without a saved game.
                MenuSampleApplication.SaveDevice = null;
                
                // Cancelling still lets the game proceed: the player is flagged as found and
                // Update moves on without loaded data.
                _potentialPlayerFound = true;
                _logicalPlayerOneInput = e.IdentifiedPlayer.Input;
            };
            device.DeviceDisconnected += delegate(object sender1, SaveDeviceEventArgs evt)
            {
                //If the Guide UI is visible that means they hit the yes/no select.
                //If it's not visible that means by the time they hit disconnect, it
                //was disconenected already and they're selecting a default.
                if (Guide.IsVisible)
                {
                    evt.Response = SaveDeviceEventResponse.Nothing;
                }
                else
                {
                    evt.Response = SaveDeviceEventResponse.Prompt;
                }
            };

            device.PromptForDevice();

            // Wait until a device is selected to start
            // loading the saved data
            device.DeviceSelected += delegate(object sender1, EventArgs evt)
            {
                // The sender is the device raising the event, and it becomes the application-wide
                // save device; in trial mode loading is skipped and the current _gameData is kept.
                MenuSampleApplication.SaveDevice = (SaveDevice)sender1;
                if (MenuSampleApplication.SaveDevice != null && !Guide.IsTrialMode)
                {
                    // Any failure while checking or loading is swallowed, so a storage problem
                    // does not stop the move to the menu.
                    try
                    {
                        // Loading happens only when the Game_Data file exists in the saveData
                        // container; otherwise _gameData keeps whatever it already holds.
                        if (MenuSampleApplication.SaveDevice.FileExists(MenuSampleApplication.saveData, "Game_Data"))
                        {
                            MenuSampleApplication.SaveDevice.Load(MenuSampleApplication.saveData, "Game_Data", delegate(Stream stream)
                            {

                                using (StreamReader reader = new StreamReader(stream))
                                {
                                    XmlSerializer serializer = new XmlSerializer(typeof(GameData));
                                    // The as cast to GameData? yields null when the XML does not
                                    // hold a GameData, in which case _gameData is left unchanged.
                                    var data = serializer.Deserialize(reader.BaseStream) as GameData?;
                                    if (data.HasValue)
                                    {
                                        MenuSampleApplication._gameData = data.Value;
                                    }
                                }
                            });
                        }
                    }
                    catch
                    {
                        // Load stuff not happened
                    }
                }
                
                // Set whether or not data was loaded, so choosing a device is enough to move the
                // player on to the menu.
                _potentialPlayerFound = true;
                _logicalPlayerOneInput = e.IdentifiedPlayer.Input;
            };
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            // Checked every frame; once it is set, lights and scene objects are unloaded and the
            // menu state is loaded with the player's input, with PleaseWaitGameStateMenu passed as
            // the second state.
            if (_potentialPlayerFound)
            {
                // Unload
                SunBurn.LightManager.Unload();
                SunBurn.ObjectManager.Unload();

                try
                {
                    Application.LoadGameState(new MenuSampleGameState("Menu Sample", Application, _logicalPlayerOneInput),
                    new PleaseWaitGameStateMenu("Please Wait", Application));
                }
                catch
                {
                    // If loading the menu throws, both fields are cleared so Update stops retrying
                    // until an event handler sets them again.
                    _logicalPlayerOneInput = null;
                    _potentialPlayerFound = false;
                }
                
            }
        }
    }
}
