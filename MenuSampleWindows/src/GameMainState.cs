/*
 * Runs one play session of a wave-based zombie shooter. It builds the physics simulation, camera,
 * player, zombie spawner, level, physics and HUD layers and lights, then drives a per-frame loop
 * of pause handling, death timing, wave spawning and level advancement. Each wave waits five
 * seconds and spawns zombies using the count, health and speed that levelSet chose. Once none
 * remain, the HUD fades for four seconds before levelSet sets up the next level's lighting, music
 * and weapons. The static level number and the game data on MenuSampleApplication carry state
 * between calls. Exit and restart requests from the HUD only set flags; a later Update saves
 * progress, releases every resource in a fixed order and loads either a new copy of this state or
 * the menu state.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Indiefreaks.Xna.Core;
using Indiefreaks.Xna.Input;
using Indiefreaks.Xna.Rendering;
using Indiefreaks.Xna.Rendering.Gui;
using Indiefreaks.Xna.Rendering.Particles;
using Indiefreaks.Xna.Rendering.Camera;
using Indiefreaks.Xna.Rendering.Instancing;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using SynapseGaming;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Shadows;
using SynapseGaming.LightingSystem.Lights;
using SynapseGaming.LightingSystem.Rendering;
using SynapseGaming.LightingSystem.Effects;
using DigitalRune;
using DigitalRune.Mathematics;
using DigitalRune.Collections;
using DigitalRune.Geometry;
using DigitalRune.Geometry.Shapes;
using DigitalRune.Geometry.Meshes;
using DigitalRune.Geometry.Collisions;
using DigitalRune.Geometry.Collisions.Algorithms;
using DigitalRune.Geometry.Partitioning;
using DigitalRune.Physics;
using DigitalRune.Physics.ForceEffects;
using DigitalRune.Physics.Constraints;
using DigitalRune.Physics.Specialized;

using SkinnedModelInstancing;
using ProjectMercury;
using EasyStorage;
using DirectionalLight = SynapseGaming.LightingSystem.Lights.DirectionalLight;
using Menu_Sample_Windows.Layers;

namespace Menu_Sample_Windows
{
    /// <summary>
    /// Game state that owns a whole play session. Initialize must run before Update, because Update
    /// reads the simulation, HUD, player and zombie controller that Initialize creates. After a
    /// teardown in Update, the instance is left with nulled fields and is replaced by a newly
    /// loaded state.
    /// </summary>
    public class GameMainState : GameState
    {
        /// <summary>
        /// Milliseconds counted after the player dies before the HUD shows game over and the state
        /// pauses.
        /// </summary>
        private const int DEATHWAIT = 3000;
        /// <summary>
        /// Milliseconds before a wave spawns. LEVELWAIT - 1000, which is 4000 ms, is also the fade
        /// time after a wave is cleared.
        /// </summary>
        private const int LEVELWAIT = 5000;

        /// <summary>
        /// Set by OnExit. The next Update tears everything down and loads the menu state.
        /// </summary>
        private bool EXIT;
        /// <summary>
        /// When true, Update tears everything down and reloads a fresh GameMainState. It is set one
        /// frame after nextRESTART.
        /// </summary>
        private bool RESTART;
        /// <summary>
        /// Set by the Restart handler. Update turns it into RESTART on the following frame, so
        /// teardown starts one Update later than the request.
        /// </summary>
        private bool nextRESTART;
        /// <summary>
        /// While true, Update returns before gameplay logic and Draw returns at once. It is set by
        /// the pause toggle, by a controller disconnect, by game over and by winning.
        /// </summary>
        public bool PAUSED;
        /// <summary>
        /// Static, so its value outlives one instance. Initialize puts it back to 1 and Update
        /// raises it by one each time a wave is cleared.
        /// </summary>
        public static int _levelNumber = 1;

        /// <summary>
        /// Level geometry layer. In Initialize it is built from the "CityLv1" level and added first
        /// among the three layers.
        /// </summary>
        public LevelLayer level;
        PhysicsLayer physicsDraw;
        Hudlayer _hudLayer;
        /// <summary>
        /// Spawns zombies and is registered in Application.Components, so the game loop updates it
        /// independently of this state.
        /// </summary>
        public ZombieSpawnController _zombies;
        public Player _player;
        public PlayerInput _playerInput;
        public float _fov = MathHelper.ToRadians(70);
        /// <summary>
        /// Per-level caption text. It holds 52 entries and is indexed directly by the level number
        /// when levelSet passes it to the HUD.
        /// </summary>
        public string[] _levelMessage;
        
        /// <summary>
        /// Third-person camera created in Initialize and submitted to the SunBurn camera manager.
        /// </summary>
        public TargetCamera3D _playerCamera;
        /// <summary>
        /// Milliseconds since the current level was set up. When it passes LEVELWAIT and the wave
        /// is not yet spawned, the wave spawns.
        /// </summary>
        public int _levelWaitTimer;
        /// <summary>
        /// Milliseconds since the last zombie of a spawned wave died. It drives the HUD fade and
        /// the move to the next level.
        /// </summary>
        public int _levelEndWaitTimer;
        public int _levelStartWaitTimer;
        /// <summary>
        /// Milliseconds since the player died, compared with DEATHWAIT.
        /// </summary>
        public int _deathTimer;

        /// <summary>
        /// _levelSpawned is true from the moment a wave spawns until Update advances the level
        /// after that wave is cleared.
        /// </summary>
        bool _levelReady;
        bool _levelSpawned;

        /// <summary>
        /// Becomes false the first frame the player's health is at or below zero and is never set
        /// back within this instance.
        /// </summary>
        bool playerAlive = true;
        /// <summary>
        /// Spawn parameters for the next wave: zombie health, zombie count and zombie speed. The
        /// field defaults are the values used for level 1, and levelSet overwrites them for later
        /// levels.
        /// </summary>
        int health = 100;
        int amount = 10;
        float speed = 1;

        /// <summary>
        /// Scene lights created in Initialize and changed in place by levelSet for each level, so
        /// each level's look builds on the values left by the reset at the top of levelSet.
        /// </summary>
        AmbientLight ambientLight = null;
        DirectionalLight directionalLight = null;
        /// <summary>
        /// Point light submitted disabled. It is public so other components can enable or move it.
        /// </summary>
        public PointLight gunLight =null;

        /// <summary>
        /// Milliseconds of unpaused drawing since the last forced garbage collection in Draw.
        /// </summary>
        int gctimer = 0;

        /// <summary>
        /// Sounds played when a wave spawns and when the player dies. They are disposed during
        /// teardown.
        /// </summary>
        SoundEffect _spawnSound;
        SoundEffect _playerDeath;

        /// <summary>
        /// Music tracks that levelSet and the restart path play with MediaPlayer. They are all
        /// disposed and nulled during teardown.
        /// </summary>
        Song musics1;
        Song musics2;
        Song musics3;
        Song musics4;
        Song musics5;
        Song musics6;
        Song musics7;

        /// <summary>
        /// DigitalRune physics world. It is created in Initialize only when null, stepped once per
        /// unpaused Update, and cleared and nulled during teardown.
        /// </summary>
        public Simulation Simulation { get; private set; }

        /// <summary>
        /// Loads the sounds, the seven music tracks and the level captions. The caption at index N
        /// is shown by levelSet for level N.
        /// </summary>
        public GameMainState(string name, Application application, PlayerInput playerInput)
            : base(name, application, 1024, 600, DetailPreference.Medium, DetailPreference.Medium)
        {
            // Stored first because Initialize, Update and the HUD all read the player index and
            // buttons from this input.
            _playerInput = playerInput;
            _spawnSound = Application.Content.Load<SoundEffect>("Sounds/zombieSpawn");
            _playerDeath = Application.Content.Load<SoundEffect>("Sounds/playerDeath");

            musics1 = Application.Content.Load<Song>("Sounds\\Music1");
            musics2 = Application.Content.Load<Song>("Sounds\\Music2");
            musics3 = Application.Content.Load<Song>("Sounds\\Music3");
            musics4 = Application.Content.Load<Song>("Sounds\\Music4");
            musics5 = Application.Content.Load<Song>("Sounds\\Music5");
            musics6 = Application.Content.Load<Song>("Sounds\\Music6");
            musics7 = Application.Content.Load<Song>("Sounds\\Music7");

            // 52 slots cover indices 0 through 51. levelSet only indexes levels below 50, because
            // level 50 and above return earlier.
            _levelMessage = new string[52];
            _levelMessage[0] = "Standard Zombie Killing Setup";
            _levelMessage[1] = "Is this the end?";
            _levelMessage[2] = "I will survive";
            _levelMessage[3] = "Must go on...";
            _levelMessage[4] = "Is this it?";
            _levelMessage[5] = "Never go out at night";
            _levelMessage[6] = "This gun is very nice";
            _levelMessage[7] = "One week since...";
            _levelMessage[8] = "They are getting stronger!";
            _levelMessage[9] = "This suit is starting to smell";
            _levelMessage[10] = "Canned beans and zombie hamburgers";
            _levelMessage[11] = "Why me?";
            _levelMessage[12] = "Can not sleep";
            _levelMessage[13] = "Lets snipe";
            _levelMessage[14] = "Two Weeks";
            _levelMessage[15] = "Such a nice summer, except...";
            _levelMessage[16] = "Here kitty kitty";
            _levelMessage[17] = "Do not pet the zombie kittens";
            _levelMessage[18] = "Its my birthday and I can kill zombies if I want to";
            _levelMessage[19] = "Dance, dance, dance";
            _levelMessage[20] = "Baahhaah";
            _levelMessage[21] = "Mmmmm Zombie Bacon";
            _levelMessage[22] = ":)";
            _levelMessage[23] = "(;_;)";
            _levelMessage[24] = "Its a wonderful day in the apocalypse";
            _levelMessage[25] = "I <3 50 cals";
            _levelMessage[26] = "Wanna make my afternoon";
            _levelMessage[27] = "Midnight Blues";
            _levelMessage[28] = "I am the last one?";
            _levelMessage[29] = "Static on the radio?";
            _levelMessage[30] = "Must persist";
            _levelMessage[31] = "One Month...";
            _levelMessage[32] = "...";
            _levelMessage[33] = "Tomorrow tomorrow";
            _levelMessage[34] = "What do zombies dream about?";
            _levelMessage[35] = "Someone else must be alive";
            _levelMessage[36] = "hmmm";
            _levelMessage[37] = "Why do they glow in the dark?";
            _levelMessage[38] = "Why do I not glow in the dark?";
            _levelMessage[39] = "I am a Stealth Clown!";
            _levelMessage[40] = "Urrraaaaaaaaaaahhhhhhhh";
            _levelMessage[41] = "I am my own best friend";
            _levelMessage[42] = "Tick toc tick toc";
            _levelMessage[43] = "!!!!!!!!!!!!!!!!!!!!!!?";
            _levelMessage[44] = "Must hold it together";
            _levelMessage[45] = "I hear helicopters";
            _levelMessage[46] = "Over here";
            _levelMessage[47] = "Heeeelp";
            _levelMessage[48] = "Save me";
            _levelMessage[49] = "The helicopters are coming";
            _levelMessage[50] = "Freedom";
            _levelMessage[51] = "Freedom";
            
        }

        public override void Initialize()
        {
            // Starts a session with zero kills in the shared game data and at level 1. Subscribing
            // to Disconnected here is matched by the unsubscribe at the end of teardown in Update.
            MenuSampleApplication._gameData._zombiesKilled = 0;
            _levelNumber = 1;
            _playerInput.Disconnected += OnDisCon;

            //Create the physics simulation.
            if (Simulation == null)
            {
                // Multithreading is turned on for both collision detection and the simulation
                // step.
                Simulation = new Simulation();
                Simulation.CollisionDomain.EnableMultithreading = true;
                Simulation.Settings.EnableMultithreading = true;
                
                // The simulation advances in fixed 1/30 s steps and does at most one step per
                // Update call. Per DigitalRune's timing, time beyond that step is not made up in
                // later calls.
                Simulation.Settings.Timing.FixedTimeStep = 1f / 30;
                Simulation.Settings.Timing.MaxNumberOfSteps = 1;

                // Lower-cost settings: partial contact sets per frame, no collision domain
                // synchronization, one constraint iteration and no constraint randomization.
                // Bodies that leave the world are kept.
                Simulation.CollisionDomain.CollisionDetection.FullContactSetPerFrame = false;
                
                Simulation.Settings.SynchronizeCollisionDomain = false;
                Simulation.Settings.Constraints.MinConstraintImpulse = 0.0001f;
                Simulation.Settings.Constraints.NumberOfConstraintIterations = 1;
                Simulation.Settings.Constraints.RandomizeConstraints = false;
                Simulation.Settings.Motion.RemoveBodiesOutsideWorld = false;
                // Bodies at rest for 0.5 s become eligible to sleep.
                Simulation.Settings.Sleeping.TimeThreshold = 0.5f;

                // Enable some global forces: Gravity and linear/angular velocity damping.
                Simulation.ForceEffects.Add(new Gravity());
                Simulation.ForceEffects.Add(new Damping());

                // Collision groups are numbered 0 to 31. Set(a, b, flag) turns collision between
                // groups a and b on or off. Later calls on the same pair replace earlier ones, so
                // the order of these calls decides the final table.
                CollisionFilter filter = new CollisionFilter();
                // Objects in group 2 do not collide with each other.
                filter.Set(2, 2, false);
                filter.Set(11, 1, true);
                filter.Set(11, 2, true);
                filter.Set(11, 20, true);
                filter.Set(11, 12, false);
                filter.Set(12, 1, true);
                filter.Set(12, 2, false);
                filter.Set(12, 10, false);
                filter.Set(12, 12, false);
                filter.Set(12, 20, false);              
                // Groups 18, 19 and 20 first lose collision with every group. This loop runs after
                // the group 11 and 12 settings, so any pair it touches, such as (20, 11), stays
                // off unless switched back on below.
                for (int i = 0; i < 32; i++)
                {
                    filter.Set(18, i, false);
                    filter.Set(19, i, false);
                    filter.Set(20, i, false);
                }
                // Switches back on only these pairs for groups 18 to 20. (20, 11) must come after
                // the loop, or the loop would leave it disabled.
                filter.Set(19, 20, true);
                filter.Set(20, 19, true);
                filter.Set(20, 11, true);
                filter.Set(18, 19, true);
                // The filter takes effect only once it is assigned to collision detection.
                Simulation.CollisionDomain.CollisionDetection.CollisionFilter = filter;
            }

            // Vertical field of view of 70 degrees, near plane 0.1 and far plane 1000, using the
            // current viewport's aspect ratio.
            _playerCamera = new TargetCamera3D(Application.GraphicsDevice.Viewport.AspectRatio, MathHelper.ToRadians(70), 0.1f, 1000);
            // Places the camera at (-6.5, 2.5, 0), looking at (0, 1, 0).
            _playerCamera.Position = Vector3.Zero + (Vector3.UnitY * 2.5f) - (6.5f * Vector3.UnitX);
            _playerCamera.TargetPosition = (Vector3.UnitY);
            SunBurn.GetManager<CameraManager>(true).Submit(_playerCamera);

            // Spawns the player at (-8.1, 1, -22.1). Adding the player to Application.Components
            // lets the game loop update it. Teardown later removes it again.
            _player = new Player(Application, _playerInput, this, new Vector3(-8.1f, 1f, -22.1f));
            Application.Components.Add(_player);

            _zombies = new ZombieSpawnController(Application, this);
            Application.Components.Add(_zombies);

            // The three layers are created in this order. The zombie controller must already
            // exist, because the physics layer receives it.
            level = new LevelLayer(this, "CityLv1");
            AddLayer(level);
            
            physicsDraw = new PhysicsLayer(this, _zombies);
            AddLayer(physicsDraw);

            _hudLayer = new Hudlayer(this, _playerInput);
            AddLayer(_hudLayer);
            
            // The HUD raises these events for exit and restart. The handlers only set flags, and
            // the real teardown happens in Update.
            _hudLayer.StartGameType += new EventHandler(OnExit);
            _hudLayer.RestartGame += new EventHandler(Restart);

            // These starting light values match the ones levelSet gives level 1.
            ambientLight = new AmbientLight { Depth = .15f, Enabled = true, DiffuseColor = new Vector3(.652f, .813f, .969f), Intensity = 0.9f };
            directionalLight = new DirectionalLight
            {
                Direction = new Vector3(-0.1910579f, -0.7915645f, 0.5804505f),
                ShadowQuality = 0.2f,
                ShadowPrimaryBias = 1f,
                ShadowSecondaryBias = .2f,
                ShadowPerSurfaceLOD = true,
                ShadowType = ShadowType.AllObjects,
                Enabled = true,
                DiffuseColor = new Vector3(.949f, .551f, .129f),
                Intensity = 1.2f
            };

            gunLight = new PointLight
            {
                Enabled = false,
                Intensity = 0.6f,
                FalloffStrength = 0.5f,
                Radius = 5,
                DiffuseColor = new Vector3(.977f, .902f, .680f),
                ShadowType = ShadowType.None
            };

            // All three lights are handed to SunBurn's light manager, and teardown later unloads
            // and clears that manager.
            Application.SunBurn.LightManager.Submit(directionalLight);
            Application.SunBurn.LightManager.Submit(ambientLight);
            Application.SunBurn.LightManager.Submit(gunLight);
            // Zombie.zombiesAlive is static and could hold a count from an earlier session, so it
            // is reset before the first wave is checked against it.
            Zombie.zombiesAlive = 0;
            // The HUD stays hidden until the first wave spawns in Update.
            _hudLayer.hideHud();
   
            // Runs a full garbage collection once content loading for this state finishes.
            this.LoadingCompleted += (e,s) => { GC.Collect(); };
             
        }

        

        /// <summary>
        /// Sets up level _levelNumber. It first resets the spawn parameters and the base lighting,
        /// then applies the per-level lighting, music and weapon loadout, then computes the zombie
        /// health and speed curve and pushes the level info to the HUD. Update calls it right after
        /// raising _levelNumber, with amount1 as the zombie count.
        /// </summary>
        private void levelSet(int amount1)
        {
            // Baseline values each level starts from. The switch changes only some of these, and
            // the others keep these defaults.
            speed = 1f;
            health = 100;
            amount = amount1;
            directionalLight.Enabled = true;
            ambientLight.Intensity = 1f;
            ambientLight.DiffuseColor = new Vector3(.652f, .813f, .969f);
            // Past level 50 nothing beyond the baseline reset is applied: no weapons, no curve and
            // no HUD update.
            if (_levelNumber > 50)
            { 
                return; 
            }
            
            // Reaching level 50 is a win. The state plays a track, shows the win and game over
            // screens, pauses and records the survivor flag in the shared game data, then returns
            // without setting weapons or difficulty.
            if (_levelNumber == 50)
            {
                MediaPlayer.Play(musics1);
                _hudLayer.win();
                _hudLayer.GameOver();
                PAUSED = true;
                MenuSampleApplication._gameData._survior = true;
                return;
            }

            // Each case sets the directional light's direction, color and intensity, may change
            // ambient color and intensity, sometimes starts a music track, and picks the primary
            // and secondary weapons plus a third value for SetWeapons. Cases that disable the
            // directional light give dark levels where only the ambient light is left.
            switch (_levelNumber)
            {
                case 0:
                    _player.SetWeapons(Weapon.AK47, Weapon.REMINTON, 3);
                    break;

                case 1:
                    directionalLight.Direction = new Vector3(-0.1910579f, -0.7915645f, 0.5804505f);
                    directionalLight.DiffuseColor = new Vector3(.949f, .551f, .129f);
                    directionalLight.Intensity = 1.2f;
                    _player.SetWeapons(Weapon.AK47, Weapon.REMINTON, 3);
                    break;

                case 2:
                    directionalLight.Direction = new Vector3(-0.2f, -0.7f, -0.4f);
                    directionalLight.DiffuseColor = Color.LightSalmon.ToVector3();
                    directionalLight.Intensity = 1f;
                    ambientLight.Intensity = 0.9f;
                    _player.SetWeapons(Weapon.BAZOOKA, Weapon.GRENADER, 3);
                    break;

                case 3:
                    directionalLight.Direction = new Vector3(-2f, -7f, 4f);
                    directionalLight.DiffuseColor = Color.LightSalmon.ToVector3();
                    directionalLight.Intensity = 0.5f;
                    ambientLight.DiffuseColor = Color.PowderBlue.ToVector3();
                    ambientLight.Intensity = 0.8f;
                    _player.SetWeapons(Weapon.BIZON, Weapon.REMINTON, 3);
                    break;

                case 4:
                    MediaPlayer.Play(musics5);
                    directionalLight.Direction = new Vector3(.1f, -0.7f, 0f);
                    directionalLight.DiffuseColor = Color.LightBlue.ToVector3();
                    directionalLight.Intensity = 0.6f;
                    ambientLight.DiffuseColor = Color.LightGoldenrodYellow.ToVector3();
                    ambientLight.Intensity = 0.8f;
                    _player.SetWeapons(Weapon.MP7, Weapon.DEAGLE, 3);
                    break;

                case 5:
                    directionalLight.Enabled = false;
                    ambientLight.Intensity = 0.4f;
                    _player.SetWeapons(Weapon.M4, Weapon.MP5, 2);
                    break;

                case 6:
                    directionalLight.Direction = new Vector3(-2f, -7f, 4f);
                    directionalLight.DiffuseColor = Color.Red.ToVector3();
                    directionalLight.Intensity = 0.35f;
                    ambientLight.Intensity = 1f;
                    _player.SetWeapons(Weapon.FIVESEVEN, Weapon.USP, 2);
                    break;

                case 7:

                    MediaPlayer.Play(musics4);
                    directionalLight.Direction = new Vector3(-.3910579f, -0.5915645f, 0.6804505f);
                    directionalLight.DiffuseColor = Color.Honeydew.ToVector3();
                    directionalLight.Intensity = 0.3f;
                    ambientLight.DiffuseColor = Color.LightPink.ToVector3();
                    _player.SetWeapons(Weapon.AK47, Weapon.GRENADER, 6);
                    break;

                case 8:
                    directionalLight.Direction = new Vector3(-4f, -7f, 4f);
                    directionalLight.DiffuseColor = Color.Sienna.ToVector3();
                    directionalLight.Intensity = 0.8f;
                    ambientLight.DiffuseColor = Color.LightSlateGray.ToVector3();
                    ambientLight.Intensity = 0.8f;
                    _player.SetWeapons(Weapon.MINIGUN, Weapon.REMINTON, 4);
                    break;

                case 9:
                    MediaPlayer.Play(musics2);
                    directionalLight.Direction = new Vector3(-2f, -7f, 4f);
                    directionalLight.DiffuseColor = Color.SandyBrown.ToVector3();
                    directionalLight.Intensity = 0.6f;
                    ambientLight.Intensity = 0.75f;
                    _player.SetWeapons(Weapon.SKORPION, Weapon.DEAGLE, 5);
                    break;

                case 10:
                    directionalLight.Direction = new Vector3(-20f, -7f, 4f);
                    directionalLight.DiffuseColor = Color.IndianRed.ToVector3();
                    directionalLight.Intensity = 0.6f;
                    ambientLight.DiffuseColor = Color.LightCoral.ToVector3();
                    ambientLight.Intensity = 0.8f;
                    _player.SetWeapons(Weapon.FNFAL, Weapon.GRENADER, 6);
                    break;

                case 11:
                    MediaPlayer.Play(musics7);
                    directionalLight.Direction = new Vector3(-2f, -7f, 4f);
                    directionalLight.DiffuseColor = Color.Peru.ToVector3();
                    directionalLight.Intensity = 0.5f;
                    ambientLight.Intensity = .9f;
                    _player.SetWeapons(Weapon.AWP, Weapon.REMINTON, 5);
                    break;

                case 12:
                    directionalLight.Direction = new Vector3(-2f, -70f, 42f);
                    directionalLight.DiffuseColor = Color.Violet.ToVector3();
                    directionalLight.Intensity = .4f;
                    ambientLight.Intensity = .9f;
                    _player.SetWeapons(Weapon.BAZOOKA, Weapon.MP5, 8);
                    break;

                case 13:
                    MediaPlayer.Play(musics6);
                    directionalLight.Direction = new Vector3(-5f, -7f, 4f);
                    directionalLight.DiffuseColor = Color.LightGoldenrodYellow.ToVector3();
                    directionalLight.Intensity = .6f;
                    ambientLight.Intensity = .8f;
                    _player.SetWeapons(Weapon.SPAS12, Weapon.USP, 5);
                    break;

                case 14:
                    directionalLight.Direction = new Vector3(-2f, -70f, 4f);
                    directionalLight.DiffuseColor = Color.Gold.ToVector3();
                    directionalLight.Intensity = .4f;
                    ambientLight.Intensity = 1.1f;
                    _player.SetWeapons(Weapon.FIVESEVEN, Weapon.MP5, 6);
                    break;

                case 15:
                    MediaPlayer.Play(musics3);
                    directionalLight.Direction = new Vector3(-0.1910579f, -0.7915645f, 0.5804505f);
                    directionalLight.DiffuseColor = new Vector3(.949f, .551f, .129f);
                    directionalLight.Intensity = 1.25f;
                    _player.SetWeapons(Weapon.M4, Weapon.MP5, 6);
                    break;

                case 16:
                    directionalLight.Direction = new Vector3(-2f, -7f, 4f);
                    directionalLight.DiffuseColor = Color.Thistle.ToVector3();
                    directionalLight.Intensity = .5f;
                    ambientLight.Intensity = 1.1f;
                    _player.SetWeapons(Weapon.AK47, Weapon.REMINTON, 25);
                    break;

                case 17:
                    MediaPlayer.Play(musics2);
                    directionalLight.Direction = new Vector3(-1f, -7f, 4f);
                    directionalLight.DiffuseColor = Color.Gold.ToVector3();
                    directionalLight.Intensity = .3f;
                    ambientLight.Intensity = 1.1f;
                    _player.SetWeapons(Weapon.FNFAL, Weapon.GRENADER, 9);
                    break;

                case 18:
                    directionalLight.Direction = new Vector3(-8f, -7f, 4f);
                    directionalLight.DiffuseColor = Color.Violet.ToVector3();
                    directionalLight.Intensity = .6f;
                    ambientLight.Intensity = 1.1f;
                    _player.SetWeapons(Weapon.BIZON, Weapon.GRENADER, 8);
                    break;

               case 19:
                    MediaPlayer.Play(musics7);
                    directionalLight.Direction = new Vector3(0f, -7f, 4f);
                    directionalLight.DiffuseColor = Color.HotPink.ToVector3();
                    directionalLight.Intensity = .4f;
                    ambientLight.Intensity = 1f;
                    _player.SetWeapons(Weapon.M4, Weapon.MP5, 10);
                    break;

                case 20:
                    directionalLight.Direction = new Vector3(-4f, -7f, 4f);
                    directionalLight.DiffuseColor = Color.Sienna.ToVector3();
                    directionalLight.Intensity = .6f;
                    ambientLight.DiffuseColor = Color.LightSlateGray.ToVector3();
                    ambientLight.Intensity = 0.9f;
                    _player.SetWeapons(Weapon.SKORPION, Weapon.REMINTON, 7);
                    break;

                case 21:
                    MediaPlayer.Play(musics4);
                    directionalLight.Direction = new Vector3(-12f, -17f, 14f);
                    directionalLight.DiffuseColor = Color.NavajoWhite.ToVector3();
                    directionalLight.Intensity = .8f;
                    ambientLight.Intensity = .9f;
                    _player.SetWeapons(Weapon.AWP, Weapon.GRENADER, 5);
                    break;

                case 22:
                    directionalLight.Direction = new Vector3(-2f, -7f, -40f);
                    directionalLight.DiffuseColor = Color.Turquoise.ToVector3();
                    directionalLight.Intensity = .4f;
                    ambientLight.Intensity = 1f;
                    _player.SetWeapons(Weapon.MP7, Weapon.MP5, 7);
                    break;

                case 23:
                    directionalLight.Direction = new Vector3(-2f, -70f, 4f);
                    directionalLight.DiffuseColor = Color.Tomato.ToVector3();
                    directionalLight.Intensity = .5f;
                    ambientLight.DiffuseColor = Color.WhiteSmoke.ToVector3();
                    ambientLight.Intensity = 1.1f;
                    _player.SetWeapons(Weapon.MINIGUN, Weapon.USP, 7);
                    break;

                case 24:
                    MediaPlayer.Play(musics5);
                    directionalLight.Direction = new Vector3(-2f, -7f, 4f);
                    directionalLight.DiffuseColor = Color.Khaki.ToVector3();
                    directionalLight.Intensity = .8f;
                    ambientLight.Intensity = .6f;
                    _player.SetWeapons(Weapon.FIVESEVEN, Weapon.DEAGLE, 20);
                    break;

                case 25:
                    directionalLight.Direction = new Vector3(-0.1910579f, -0.7915645f, 0.5804505f);
                    directionalLight.DiffuseColor = Color.Bisque.ToVector3();
                    directionalLight.Intensity = .7f;
                    _player.SetWeapons(Weapon.SPAS12, Weapon.USP, 5);
                    break;

                case 26:
                    MediaPlayer.Play(musics2);
                    directionalLight.Direction = new Vector3(-0.1910579f, -0.7915645f, 0.5804505f);
                    directionalLight.DiffuseColor = new Vector3(.949f, .551f, .129f);
                    directionalLight.Intensity = .8f;
                    _player.SetWeapons(Weapon.FNFAL, Weapon.REMINTON, 10);
                    break;

                case 27:
                    _player.SetWeapons(Weapon.AWP, Weapon.DEAGLE, 10);
                    
                    directionalLight.Enabled = false;
                    ambientLight.DiffuseColor = Color.LightBlue.ToVector3();
                    ambientLight.Intensity = 0.45f;
                    break;

                case 28:
                    directionalLight.Direction = new Vector3(-2f, -6f, -4f);
                    directionalLight.DiffuseColor = Color.LightGoldenrodYellow.ToVector3();
                    directionalLight.Intensity = .4f;
                    ambientLight.Intensity = 1f;
                    _player.SetWeapons(Weapon.AK47, Weapon.REMINTON, 100);
                    break;

                case 29:
                    MediaPlayer.Play(musics4);
                    directionalLight.Direction = new Vector3(2f, -70f, 4f);
                    directionalLight.DiffuseColor = Color.LightYellow.ToVector3();
                    directionalLight.Intensity = .5f;
                    ambientLight.Intensity = 1f;
                    _player.SetWeapons(Weapon.SKORPION, Weapon.MP5, 10);
                    break;

                case 30:
                    directionalLight.Direction = new Vector3(-2f, -7f, 4f);
                    directionalLight.DiffuseColor = Color.Azure.ToVector3();
                    directionalLight.Intensity = .4f;
                    ambientLight.Intensity = 1.1f;
                    _player.SetWeapons(Weapon.M4, Weapon.USP, 11);
                    break;

                case 31:
                    MediaPlayer.Play(musics3);
                    directionalLight.Direction = new Vector3(-2f, -70f, 4f);
                    directionalLight.DiffuseColor = Color.Gold.ToVector3();
                    directionalLight.Intensity = .7f;
                    ambientLight.Intensity = 1.1f;
                    _player.SetWeapons(Weapon.FIVESEVEN, Weapon.USP, 15);
                    break;

                case 32:
                    directionalLight.Direction = new Vector3(-2f, -7f, -4f);
                    directionalLight.DiffuseColor = Color.LightSalmon.ToVector3();
                    directionalLight.Intensity = 1.3f;
                    ambientLight.Intensity = 0.7f;
                    _player.SetWeapons(Weapon.BAZOOKA, Weapon.DEAGLE, 12);
                    break;

                case 33:
                    MediaPlayer.Play(musics6);
                    directionalLight.Direction = new Vector3(-2f, -20f, 4f);
                    directionalLight.DiffuseColor = Color.ForestGreen.ToVector3();
                    directionalLight.Intensity = .4f;
                    ambientLight.DiffuseColor = Color.LightSlateGray.ToVector3();
                    ambientLight.Intensity = 1f;
                    _player.SetWeapons(Weapon.SPAS12, Weapon.MP5, 12);
                    break;

                case 34:
                    directionalLight.Direction = new Vector3(5f, -7f, -4f);
                    directionalLight.DiffuseColor = Color.PeachPuff.ToVector3();
                    directionalLight.Intensity = .8f;
                    ambientLight.Intensity = 0.9f;
                    _player.SetWeapons(Weapon.MP7, Weapon.GRENADER, 9);
                    break;

                case 35:
                    MediaPlayer.Play(musics7);
                    directionalLight.Enabled = false;
                    ambientLight.Intensity = 0.45f;
                    _player.SetWeapons(Weapon.AWP, Weapon.MP5, 7);
                    break;

                case 36:
                    directionalLight.Direction = new Vector3(-2f, -7f, 4f);
                    directionalLight.DiffuseColor = Color.Plum.ToVector3();
                    directionalLight.Intensity = .7f;
                    ambientLight.Intensity = 1.1f;
                    _player.SetWeapons(Weapon.FNFAL, Weapon.USP, 1);
                    break;

                case 37:
                    MediaPlayer.Play(musics4);
                    directionalLight.Enabled = false;
                    ambientLight.Intensity = 0.45f;
                    _player.SetWeapons(Weapon.AWP, Weapon.DEAGLE, 12);
                    break;

                case 38:
                    directionalLight.Enabled = false;
                    ambientLight.Intensity = 0.45f;
                    ambientLight.DiffuseColor = Color.LightGray.ToVector3();
                    _player.SetWeapons(Weapon.SKORPION, Weapon.MP5, 15);
                    break;

                case 39:
                    MediaPlayer.Play(musics3);
                    directionalLight.Direction = new Vector3(-2f, -7f, 4f);
                    directionalLight.DiffuseColor = Color.Red.ToVector3();
                    directionalLight.Intensity = .7f;
                    ambientLight.Intensity = 1.1f;
                    _player.SetWeapons(Weapon.BAZOOKA, Weapon.MP5, 13);
                    break;

                case 40:
                    directionalLight.Direction = new Vector3(-2f, -6f, -4f);
                    directionalLight.DiffuseColor = Color.SeaShell.ToVector3();
                    directionalLight.Intensity = .7f;
                    ambientLight.Intensity = 1.1f;
                    _player.SetWeapons(Weapon.AK47, Weapon.USP, 100);
                    break;

                case 41:
                    MediaPlayer.Play(musics2);
                    directionalLight.Direction = new Vector3(3f, -5f, 4f);
                    directionalLight.DiffuseColor = Color.Tan.ToVector3();
                    directionalLight.Intensity = .7f;
                    ambientLight.Intensity = 1.1f;
                    _player.SetWeapons(Weapon.AWP, Weapon.REMINTON, 20);
                    break;

                case 42:
                    directionalLight.Direction = new Vector3(-2f, -2f, 3f);
                    directionalLight.DiffuseColor = Color.SkyBlue.ToVector3();
                    directionalLight.Intensity = .7f;
                    ambientLight.Intensity = 1.1f;
                    _player.SetWeapons(Weapon.MP7, Weapon.GRENADER, 15);
                    break;

                case 43:
                    MediaPlayer.Play(musics3);
                    directionalLight.Direction = new Vector3(-4f, -7f, 4f);
                    directionalLight.DiffuseColor = Color.Sienna.ToVector3();
                    directionalLight.Intensity = 1.2f;
                    ambientLight.DiffuseColor = Color.LightSlateGray.ToVector3();
                    ambientLight.Intensity = 0.7f;
                    _player.SetWeapons(Weapon.AWP, Weapon.REMINTON, 15);
                    break;

                case 44:
                    directionalLight.Direction = new Vector3(0f, -7f, 2f);
                    directionalLight.DiffuseColor = Color.Wheat.ToVector3();
                    directionalLight.Intensity = .7f;
                    ambientLight.Intensity = 1.1f;
                    _player.SetWeapons(Weapon.AK47, Weapon.DEAGLE, 100);
                    break;

                case 45:
                    MediaPlayer.Play(musics5);
                    directionalLight.Enabled = false;
                    ambientLight.Intensity = 0.67f;
                    ambientLight.DiffuseColor = Color.Violet.ToVector3();
                    _player.SetWeapons(Weapon.M4, Weapon.MP5, 15);
                    break;

                case 46:
                    directionalLight.Direction = new Vector3(-3f, -7f, 4f);
                    directionalLight.DiffuseColor = Color.Gold.ToVector3();
                    directionalLight.Intensity = .7f;
                    ambientLight.Intensity = 1.1f;
                    _player.SetWeapons(Weapon.FNFAL, Weapon.DEAGLE, 15);
                    break;

                case 47:
                    MediaPlayer.Play(musics3);
                    directionalLight.Direction = new Vector3(-2f, -100f, 4f);
                    directionalLight.DiffuseColor = Color.Salmon.ToVector3();
                    directionalLight.Intensity = .7f;
                    ambientLight.DiffuseColor = Color.SandyBrown.ToVector3();
                    ambientLight.Intensity = 1.1f;
                    _player.SetWeapons(Weapon.M4, Weapon.GRENADER, 15);
                    break;

                case 48:
                    MediaPlayer.Play(musics1);
                    directionalLight.Direction = new Vector3(-2f, -1f, 4f);
                    directionalLight.DiffuseColor = Color.Peru.ToVector3();
                    directionalLight.Intensity = .6f;
                    ambientLight.Intensity = 1.3f;
                    _player.SetWeapons(Weapon.AWP, Weapon.MP5, 20);
                    break;

                case 49:
                    directionalLight.Direction = new Vector3(-4f, -7f, 9f);
                    directionalLight.DiffuseColor = Color.Ivory.ToVector3();
                    directionalLight.Intensity = .5f;
                    ambientLight.DiffuseColor = Color.OldLace.ToVector3();
                    ambientLight.Intensity = 1.1f;
                    _player.SetWeapons(Weapon.FIVESEVEN, Weapon.USP, 30);
                    break;

                case 50:
                    directionalLight.Direction = new Vector3(-2f, -7f, 4f);
                    directionalLight.DiffuseColor = Color.Gold.ToVector3();
                    directionalLight.Intensity = .8f;
                    ambientLight.Intensity = .9f;
                    _player.SetWeapons(Weapon.FNFAL, Weapon.GRENADER, 10);
                    break;

                default:
                    _player.SetWeapons(Weapon.AK47, Weapon.REMINTON, 8);
                    break;
            }

            // Difficulty curve for zombies. Levels up to 25 raise speed by 0.04 per level, and
            // health grows by 10 per level only above level 5. For level 10: speed 1.4, health
            // 200. For level 3: speed 1.12, health stays at 100 from the reset above.
            directionalLight.Direction.Normalize();
            if (_levelNumber <= 25)
            {
                speed = 1f + (_levelNumber * 0.04f);
                if (_levelNumber > 5)
                { health = 100 + (_levelNumber * 10); }
            }
            else if (_levelNumber < 40)
            {
                speed = 2f + ((_levelNumber - 25) * 0.01725f);
                health = 350 + ((_levelNumber - 25) * 5);
            }
            else if (_levelNumber >= 40)
            {
                speed = 2.25f;
                health = 425 + ((_levelNumber-39) * 11);
            }
            // Passes the caption, level number and both weapon names by reference. SetWeapons in
            // the switch must run first, because the names come from the player's current primary
            // and secondary weapons.
            _hudLayer.setLevelInfo(ref _levelMessage[_levelNumber], ref _levelNumber, ref _player._primary._weaponData._name, ref _player._seconday._weaponData._name);
            GC.Collect();
            // The wave counter is reset again so the new level's wave starts counting from zero.
            Zombie.zombiesAlive = 0;
            // The player's per-level reset is skipped only for level 1.
            if (_levelNumber != 1)
            { _player.LevelSet(); }
        }

        /// <summary>
        /// Clears kills, restarts the zombie controller, resets the player and zeroes the level
        /// number and wave timer. The next level advance in Update raises the level to 1 and calls
        /// levelSet(10).
        /// </summary>
        private void reset()
        {
            MenuSampleApplication._gameData._zombiesKilled = 0;
            _zombies.Restart();
            _player.Reset();
            _levelWaitTimer = 0;
            _levelNumber = 0;
            _levelSpawned = false;
        }

        /// <summary>
        /// Per-frame flow. The guide overlay, teardown for exit or restart, the deferred restart
        /// flag, the pause toggle and the paused state can each end the frame early. Otherwise the
        /// frame handles the HUD, death, wave spawning and clearing, the physics step and the
        /// trial-mode purchase prompt, in that order.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
        base.Update(gameTime);
                    // While the system guide is open, vibration is stopped and nothing else in the
                    // state runs.
                    if (Guide.IsVisible )
                    {GamePad.SetVibration(_playerInput.PlayerIndex, 0f, 0f); return;}
            // Teardown path, taken on the Update after OnExit, or two Updates after Restart.
            // Everything below up to the return must run in one frame, because it nulls fields
            // that the rest of Update reads.
            if (RESTART || EXIT)
            {
                if (RESTART)
                {
                    MediaPlayer.Play(musics3);
                }
                GamePad.SetVibration(_playerInput.PlayerIndex, 0f, 0f);
                // Records the kill milestones in the shared game data before saving: 100 or more
                // kills sets the first flag, and 1000 or more sets both.
                if (MenuSampleApplication._gameData._zombiesKilled >= 100)
                {
                   
                    MenuSampleApplication._gameData._killed100 = true;
                    if (MenuSampleApplication._gameData._zombiesKilled >= 1000)
                    {
                        MenuSampleApplication._gameData._killed1000 = true;
                    }
                   
                }
                

                // Saving is skipped when there is no save device or in trial mode. Any exception
                // thrown by the save call is discarded, so teardown continues either way.
                if (MenuSampleApplication.SaveDevice != null&&!Guide.IsTrialMode)
                {
                    {
                        try
                        {
                            if (MenuSampleApplication.SaveDevice.IsReady)
                            {
                                // Asynchronous save under the file name "Game_Data". The callback
                                // XML-serializes the shared GameData directly to the stream it is
                                // given.
                                MenuSampleApplication.SaveDevice.SaveAsync(
                                MenuSampleApplication.saveData,
                                "Game_Data",
                                stream =>
                                {
                                    using (StreamWriter writer = new StreamWriter(stream))
                                    {
                                        XmlSerializer x = new XmlSerializer(typeof(GameData));
                                        x.Serialize(writer.BaseStream, MenuSampleApplication._gameData);
                                    }
                                });
                            }
                        }
                        catch { }
                    }
                }



                // Releases loaded content and then every SunBurn manager, particle, instancing and
                // render resource, followed by all physics bodies, contacts, collision objects and
                // constraints and DigitalRune's pooled resources.
                Application.Content.Unload();
                Content.Dispose();
                SunBurn.LightManager.Unload();
                
                SunBurn.ObjectManager.Unload();
                SunBurn.GetManager<ParticleSystemManager>(true).Unload();
                SunBurn.GetManager<InstancingManager>(true).Clear();
                SunBurn.RenderManager.Clear();
                Simulation.RigidBodies.Clear();
                Simulation.CollisionDomain.ContactSets.Clear();
                Simulation.CollisionDomain.CollisionObjects.Clear();
                Simulation.Constraints.Clear();
                DigitalRune.ResourcePool.ClearAll();
                SunBurn.Unload();
                
                // After this, any later call that touches Simulation would fail, which is one
                // reason this path returns at its end.
                Simulation = null;
                // The zombie controller is unloaded, disposed, removed from the game's components
                // and dropped.
                _zombies.Unload();
                _zombies.Dispose();
                // MonoGame's Dispose leaves a component in Components, where XNA removed it.
                Application.Components.Remove(_zombies);
                _zombies = null;
                
                // Releases static weapon and zombie resources, which belong to the classes and not
                // to this instance.
                Weapon.Unload();
                Zombie.Unload();
                musics1.Dispose();musics2.Dispose();
                musics3.Dispose();
                
                musics4.Dispose();
                musics5.Dispose();
                musics6.Dispose();
                musics7.Dispose();
                musics1 = null; musics2 = null; musics3 = null; musics4 = null; musics5 = null; musics6 = null; musics7 = null;
                
                // The player goes through the same unload, dispose, remove and null sequence as
                // the zombie controller.
                _player.Unload();
                _player.Dispose();
                Application.Components.Remove(_player);
                _player = null;
                // SunBurn managers are cleared a second time here, after the player and zombies
                // are gone.
                SunBurn.ResourceManager.Clear();
                SunBurn.RenderManager.Clear();
                SunBurn.Clear();
                SunBurn.ShadowMapManager.Clear();
                SunBurn.ObjectManager.Clear();
                SunBurn.LightManager.Clear();
                _levelMessage = null;
                // Each layer unloads its content from this state's content manager before its
                // field is nulled.
                _hudLayer.UnloadContent(Content); ;
                _hudLayer = null;
                physicsDraw.UnloadContent(Content);
                physicsDraw = null;
                level.UnloadContent(Content);
                level.Unload();
                level = null;
                _spawnSound.Dispose();
                _spawnSound = null;
                _playerDeath.Dispose();
                _playerDeath = null;

                // The GUI manager is unloaded and cleared so the next state starts without this
                // session's HUD controls.
                GuiManager gm = Application.SunBurn.GetManager<GuiManager>(true);
                gm.Unload();
                gm.Clear();
                GC.Collect();
                // Matches the subscription made in Initialize, so the input object no longer calls
                // into this discarded state.
                _playerInput.Disconnected -= OnDisCon;
                // Restart loads a new GameMainState together with a waiting state. Exit loads the
                // menu state. Both reuse the same player input.
                if (RESTART)
                { Application.LoadGameState(new GameMainState("Menu Sample", Application, _playerInput), new PleaseWaitGameState("PP", Application)); }
                else
                { Application.LoadGameState(new MenuSampleGameState("Menu Sample", Application, _playerInput)); }
                // Returns at once, because most fields used below are now null.
                return;
            }
            // Turns the restart request into RESTART, so teardown runs on the next Update and not
            // in this one.
            if (nextRESTART)
            { RESTART = true; return; }

                    
            // Start toggles pause unless the HUD controls or score screens have focus. B or Back
            // only unpause, because they count only while paused, and are ignored while the
            // controls screen has focus.
            if (_playerInput.Buttons.Start.IsPressed && !_hudLayer.ControlsFocus()&&!_hudLayer.ScoreFocus()
                || PAUSED && _playerInput.Buttons.B.IsPressed && !_hudLayer.ControlsFocus() 
                || PAUSED && _playerInput.Buttons.Back.IsPressed && !_hudLayer.ControlsFocus())  
            {
                 // When the player is dead the toggle press is ignored, and the rest of this
                 // frame, physics included, is skipped.
                 if(!playerAlive){return;}
                GamePad.SetVibration(_playerInput.PlayerIndex, 0f, 0f);
                PAUSED = !PAUSED;
                if (PAUSED)
                { _hudLayer.Pause(); }
                else
                { _hudLayer.Unpause(); }
            }
            

            // While paused, vibration is held at zero and none of the gameplay below runs.
            if (PAUSED){
                GamePad.SetVibration(_playerInput.PlayerIndex, 0f, 0f);
            return;
            }

            _hudLayer.Update(0, false, 50, false);

            #region DEATH
            // While dead, vibration stays off, kill milestones are recorded, and after DEATHWAIT
            // ms the game over screen is shown and the state pauses. From then on the dead player
            // blocks the pause toggle.
            if (!playerAlive)
            {
                GamePad.SetVibration(_playerInput.PlayerIndex, 0f, 0f);
                if (MenuSampleApplication._gameData._zombiesKilled >= 100)
                {
                  
                    MenuSampleApplication._gameData._killed100 = true;
                    if (MenuSampleApplication._gameData._zombiesKilled >= 1000)
                    {
                        MenuSampleApplication._gameData._killed1000 = true;
                    }
                   
                }
                // ElapsedGameTime.Milliseconds is only the milliseconds part of the frame time (0
                // to 999), so each frame adds at most 999 ms to these timers.
                _deathTimer += gameTime.ElapsedGameTime.Milliseconds;
                if (_deathTimer > DEATHWAIT)
                {
                    _hudLayer.GameOver();
                    PAUSED = true;
                }
            }

            // Death is detected after the timer block above, so the 3000 ms count starts on the
            // frame after health first reaches zero.
            if (_player._health <= 0 && playerAlive)
            {
                playerAlive = false;
                _playerDeath.Play();
                _deathTimer = 0;
            }
            #endregion DEATH

            // Counts toward the next spawn. It is set back to zero each time the level advances.
            _levelWaitTimer += gameTime.ElapsedGameTime.Milliseconds;
            
            // Once 5000 ms have passed, the HUD is shown, the spawn sound plays and the wave
            // spawns with the count, health and speed from levelSet, only once per level.
            if (_levelWaitTimer > LEVELWAIT && !_levelSpawned)
            {
                _hudLayer.showHud();
                _levelSpawned = true;
                _spawnSound.Play();
                _zombies.Spawn(amount, health, speed);
               
            }

            // A level ends only after its wave has spawned and the shared live-zombie counter has
            // dropped to zero.
            if (_levelSpawned)
            {
                if (Zombie.zombiesAlive == 0)
                {
                    _levelEndWaitTimer += gameTime.ElapsedGameTime.Milliseconds;
                    // For the first 4000 ms after clearing, the HUD fade value rises from 0 to 1.
                    // For example, 2000 ms gives 0.5.
                    if (_levelEndWaitTimer < LEVELWAIT - 1000)
                    {
                        float c = (float)_levelEndWaitTimer / (LEVELWAIT - 1000);
                        _hudLayer.FadeIn(c);
                    }
                    // After more than 4000 ms the level advances. A frame ending at exactly 4000
                    // ms matches neither test and simply keeps counting.
                    if (_levelEndWaitTimer > LEVELWAIT - 1000)
                    {

                        _levelEndWaitTimer = 0;
                        _levelNumber += 1;
                        // Zombie count grows by 5 per level, from 10 at level 1 to 40 at level 7,
                        // then stays at 50 from level 8 on.
                        switch (_levelNumber)
                        {
                            case 1: levelSet(10); break;
                            case 2: levelSet(15); break;
                            case 3: levelSet(20); break;
                            case 4: levelSet(25); break;
                            case 5: levelSet(30); break;
                            case 6: levelSet(35); break;
                            case 7: levelSet(40); break;

                            default:
                                levelSet(50); break;
                        }
                        // Hides the HUD and re-arms the 5000 ms spawn wait for the new level.
                        _hudLayer.hideHud();
                        _levelSpawned = false;
                        _levelWaitTimer = 0;
                        // Every fifth level (5, 10, 15, ...) gives the player one more health
                        // pack.
                        if (_levelNumber % 5 == 0)
                        { _player._healthPacks += 1; }

                    }
                }
            }
            try
            {
                // Steps the physics world by the frame time, limited by the fixed-step settings
                // from Initialize. Any exception from the step is discarded.
                Simulation.Update((float)gameTime.ElapsedGameTime.TotalSeconds);
            }
            catch { }
            // In trial mode, Back opens the marketplace when this player is allowed to buy.
            // Otherwise it shows a warning message box whose callback is confirmwarning.
            // Exceptions from either guide call are discarded.
            if (Guide.IsTrialMode)
            {
                if (_playerInput.Buttons.Back.IsPressed)
                 {
                    if (MenuSampleApplication.CanPlayerBuyGame(_playerInput.PlayerIndex))
                    {
                       try{ Guide.ShowMarketplace(_playerInput.PlayerIndex);}catch{}
                    }
                    else
                    {
                        try
                       { Guide.BeginShowMessageBox(_playerInput.PlayerIndex, "XNA Creators Club required for LIVE", "An XNA Creators Club subscription (trial or premium) is required to sign onto LIVE. If you do not have one, use an offline profile.", new string[] { "Ok" }, 0, MessageBoxIcon.Warning, new AsyncCallback(confirmwarning), null);}
                        catch
                        {}
                    }
                }
            }

        }

        /// <summary>
        /// While not paused, forces a garbage collection after more than 10000 ms of accumulated
        /// draw time, then starts the count again.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            if (PAUSED) { return; }
            gctimer += gameTime.ElapsedGameTime.Milliseconds;
            if (gctimer > 10000) { gctimer = 0; GC.Collect(); };
        }

        /// <summary>
        /// Completes the asynchronous message box started in Update. Each BeginShowMessageBox needs
        /// a matching EndShowMessageBox.
        /// </summary>
        void confirmwarning(IAsyncResult result)
        {
            Guide.EndShowMessageBox(result);
        }

        /// <summary>
        /// Raised when the player's controller disconnects. It pauses the game and shows the HUD
        /// pause screen. Subscribed in Initialize and removed during teardown.
        /// </summary>
        public void OnDisCon(object sender, EventArgs e)
        {
            PAUSED = true;
            _hudLayer.Pause();
        }

        /// <summary>
        /// Exit is only flagged here. The teardown and switch to the menu state run at the start of
        /// the next Update.
        /// </summary>
        public void OnExit(object sender, EventArgs e)
        {
            EXIT = true;
        }

        /// <summary>
        /// Tells the HUD to show its menu loading screen and flags the restart. Update turns the
        /// flag into RESTART on its next call and tears down on the call after that.
        /// </summary>
        public void Restart(object sender, EventArgs e){
            _hudLayer.LOADMENU();
            nextRESTART = true;
        }
    }
}
