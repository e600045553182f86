/*
 * Sets up the game application. The constructor and InitializeSunBurn configure graphics, add the
 * GUI, instancing, particle and Live session managers, and select a deferred renderer. Initialize
 * resets the saved settings, loads the first game state and fills the shared lookup tables. The
 * static NUMBERS and ZERONUMBERS arrays hold prebuilt strings that screens such as the HUD index
 * into instead of formatting numbers. _gameData holds the settings and progress that LoadGameData
 * can replace from XML. Until Initialize has run, the string tables hold only null entries.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Xml.Serialization;
using DigitalRune;
using EasyStorage;
using Indiefreaks.Xna.Core;
using Indiefreaks.Xna.Network.Live;
using Indiefreaks.Xna.Rendering;
using Indiefreaks.Xna.Rendering.Gui;
using Indiefreaks.Xna.Rendering.Instancing;
using Indiefreaks.Xna.Rendering.Particles;

namespace Menu_Sample_Windows
{
    /// <summary>
    /// This is the main application instance.
    /// </summary>
    public class MenuSampleApplication : Application
    {
        public static string saveData = "Zombie_Survivor_Stories_Part_1";
        /// <summary>
        /// Holds the decimal text of each integer from 0 to 999 at its own index, filled by
        /// PopulateNumbers. Callers index it directly, so a value outside 0..999 throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static string[] NUMBERS = new string[1000];
        /// <summary>
        /// Holds 0..99 padded to three digits, used for the lower three digits of a money amount.
        /// </summary>
        public static string[] ZERONUMBERS = new string[100];
        /// <summary>
        /// GameData is read through GameData? below, so it is a value type and GameDataDefault
        /// writes its fields in place on this static copy.
        /// </summary>
        public static GameData _gameData;

        public static IAsyncSaveDevice SaveDevice;

        public enum LOGICAL_CONTROLS
        {
            A,
            X,
            Y,
            B,
            START,
            BACK,
            LEFTBUMPER,
            RIGHTBUMPER,
            RIGHTTRIGGER,
            LEFTTRIGGER,
            LEFTTHUMBCLICK,
            RIGHTTHUMBCLICK,
            DPADUP,
            DPADDOWN,
            DPADLEFT,
            DPADRIGHT
        };

        /// <summary>
        /// Maps each LOGICAL_CONTROLS value, cast to int, to a numeric index; it is filled by
        /// PopulateContollerMap.
        /// </summary>
        public Dictionary<int, int> _controllerMap = new Dictionary<int, int>();

        /// <summary>
        /// Initializes a new instance of the <see cref="MenuSampleApplication"/> class.
        /// </summary>
        public MenuSampleApplication() : base("Zombie_Survivor_Stories_Part_1", "Content")
        {
            // Avoid camera flickering and ensure we are in the right ZBuffer quality mode
            Graphics.PreferMultiSampling = true;

            Content.RootDirectory = "Content";
        }

        public void PopulateNumbers()
        {
            for (int i = 0; i < NUMBERS.Length; i++)
            {
                NUMBERS[i] = i.ToString();
            }

            for (int i = 0; i < ZERONUMBERS.Length; i++)
            {
                // Values below 10 get two leading zeros and 10..99 get one, so 7 becomes "007" and
                // 42 becomes "042".
                if (i < 10)
                {
                    ZERONUMBERS[i] = "00" + i.ToString();
                }
                else
                {
                    ZERONUMBERS[i] = "0" + i.ToString();
                }
            }
        }

        public void PopulateContollerMap()
        {
            // Dictionary.Add throws ArgumentException for a key already present, so this method
            // can run only once per instance; Initialize calls it once.
            _controllerMap.Add((int)LOGICAL_CONTROLS.A, 0);
            _controllerMap.Add((int)LOGICAL_CONTROLS.X, 12);
            _controllerMap.Add((int)LOGICAL_CONTROLS.Y, 13);
            _controllerMap.Add((int)LOGICAL_CONTROLS.B, 1);
            _controllerMap.Add((int)LOGICAL_CONTROLS.START, 11);
            _controllerMap.Add((int)LOGICAL_CONTROLS.BACK, 2);
            _controllerMap.Add((int)LOGICAL_CONTROLS.LEFTBUMPER, 9);
            _controllerMap.Add((int)LOGICAL_CONTROLS.RIGHTBUMPER, 10);
            _controllerMap.Add((int)LOGICAL_CONTROLS.RIGHTTRIGGER, 15);
            _controllerMap.Add((int)LOGICAL_CONTROLS.LEFTTRIGGER, 14);
            _controllerMap.Add((int)LOGICAL_CONTROLS.LEFTTHUMBCLICK, 7);
            _controllerMap.Add((int)LOGICAL_CONTROLS.RIGHTTHUMBCLICK, 8);
            _controllerMap.Add((int)LOGICAL_CONTROLS.DPADDOWN, 3);
            _controllerMap.Add((int)LOGICAL_CONTROLS.DPADUP, 6);
            _controllerMap.Add((int)LOGICAL_CONTROLS.DPADLEFT, 4);
            _controllerMap.Add((int)LOGICAL_CONTROLS.DPADRIGHT, 5);
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        protected override void Initialize()
        {
            // The base setup runs first, then defaults are written before the first game state is
            // loaded, and the string tables and controller map are filled last.
            base.Initialize();

            GameDataDefault();

            Licensing.AddSerialNumber("YOUR-DIGITALRUNE-SERIAL-NUMBER");

            // Initialize the game state
            LoadGameState(new IntroductionGameState(this));

            PopulateNumbers();

            PopulateContollerMap();
        }

        public void LoadGameData(StreamReader reader)
        {
            XmlSerializer x = new XmlSerializer(typeof(GameData));

            // If the deserialized object is not a GameData, the as-cast yields null and the
            // defaults are restored instead of keeping the previous values.
            GameData? data = x.Deserialize(reader.BaseStream) as GameData?;
            if (data.HasValue)
            {
                _gameData = data.Value;
            }
            else
            {
                GameDataDefault();
            }
        }

        public void GameDataDefault()
        {
            _gameData._musicVolume = 0.5f;
            _gameData._soundVolume = 0.5f;
            _gameData._invertY = 1;
            _gameData._sensitivity = 4;
            _gameData._survior = false;
            _gameData._killed100 = false;
            _gameData._killed1000 = false;
            _gameData._zombiesKilled = 0;
        }

        /// <summary>
        /// Initializes the sun burn.
        /// </summary>
        protected override void InitializeSunBurn()
        {
            Graphics.GraphicsDevice.Clear(Microsoft.Xna.Framework.Color.Black);
            // Turn vsync off
            Graphics.SynchronizeWithVerticalRetrace = false;


            LightingSystemPreferences.EffectDetail = SynapseGaming.LightingSystem.Core.DetailPreference.High;
            LightingSystemPreferences.LightingDetail = SynapseGaming.LightingSystem.Core.DetailPreference.High;
            LightingSystemPreferences.TextureSampling =
                SynapseGaming.LightingSystem.Core.SamplingPreference.Quality;

            // The constructor set this same property to true; the value assigned last is the one
            // that stays.
            Graphics.PreferMultiSampling = false;

            // Add the GUI, Instancing, particle and Live session managers
            SunBurn.AddManager(new GuiManager(GraphicsDeviceManager));
            SunBurn.AddManager(new InstancingManager());
            SunBurn.AddManager(new ParticleSystemManager(GraphicsDeviceManager));
            SunBurn.AddManager(new LiveSessionManager(this));
            
            // Select the deferred mode for SunBurn
            CreateRenderer(Renderers.Deferred);
        }

        /// <summary>
        /// Looks up the gamer signed in on that controller slot; with nobody signed in it returns
        /// false, otherwise it reports whether that profile may purchase content.
        /// </summary>
        public static bool CanPlayerBuyGame(Microsoft.Xna.Framework.PlayerIndex player)
        {
            Microsoft.Xna.Framework.GamerServices.SignedInGamer g = Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[player];
            if (g != null)
            {
                return g.Privileges.AllowPurchaseContent;
            }

            return false;
        }
    }
}
