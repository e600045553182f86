/*
 * Drives one running game held by the shared fixture: each test presses keys, steps frames or sets
 * fields of the game's states, player, weapons and zombies directly, then asserts on the text on
 * screen, on those fields or on the save file. The tests run in written order on the same game, so
 * each test starts where the one before it stopped. Most tests therefore begin with ToMainMenu or
 * ToLevel to reach a known screen. Trial mode is switched off only inside a try around the step
 * that should save, and each finally sets it to true again, so the following tests still run as
 * trial.
 */
using System;
using System.IO;
using System.Linq;
using DigitalRune.Geometry;
using DigitalRune.Geometry.Collisions;
using DigitalRune.Geometry.Meshes;
using DigitalRune.Geometry.Shapes;
using DigitalRune.Mathematics.Algebra;
using Indiefreaks.Xna.Core;
using Menu_Sample_Windows;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace Tests
{
    /// <summary>
    /// What a player does in the game, then the rules that play rests on; all on the one running
    /// game, in the order the tests are written.
    /// </summary>
    [Collection("Game")]
    [TestCaseOrderer("Tests.InWrittenOrder", "Tests")]
    public class GameTests
    {
        /// <summary>
        /// The same fixture serves every test here, so the game, its states and the static game
        /// data carry over from one test to the next.
        /// </summary>
        private readonly GameFixture g;

        /// <summary>
        /// xUnit builds a new GameTests for each test but passes in the same collection fixture,
        /// which is why the game state persists.
        /// </summary>
        public GameTests(GameFixture fixture)
        {
            g = fixture;
        }

        [Fact]
        public void SplashThenTitleWithPressStartAndMusic()
        {
            // The introduction state has to appear first, then the title prompt within the much
            // larger limit of 900.
            Assert.True(g.Until(() => g.State is IntroductionGameState, 60));
            Assert.True(g.Until(() => g.Shows("Press Start"), 900));

            // Once the prompt shows, the current state is PressStartState and the media player
            // reports Playing.
            Assert.IsType<PressStartState>(g.State);
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
        }

        [Fact]
        public void StartChoosesTheSaveDeviceLoadsSettingsAndShowsTheMenu()
        {
            Assert.True(g.Until(() => g.Shows("Press Start"), 900));
            // A save with sensitivity 7 is written before Start is pressed, and after Start the
            // loaded game data is expected to hold 7.
            GameData saved = MenuSampleApplication._gameData;
            saved._sensitivity = 7;
            g.WriteSave(saved);

            // Start is pressed with trial simulation off. The finally sets it back to true even if
            // the wait for the save device fails.
            Guide.SimulateTrialMode = false;
            try
            {
                g.Press(Keys.Enter, 0);
                Assert.True(g.Until(() => MenuSampleApplication.SaveDevice != null, 10));
            }
            finally
            {
                Guide.SimulateTrialMode = true;
            }

            Assert.Equal(7, MenuSampleApplication._gameData._sensitivity);
            // The menu state and its Play Game entry can arrive some frames after the device is
            // chosen, so they are waited for.
            Assert.True(g.Until(() => g.State is MenuSampleGameState && g.Shows("Play Game")));
        }

        [Fact]
        public void PlayGameLeadsToTheLevelAndMainMenuOrBGoBack()
        {
            g.ToMainMenu();
            g.Choose("Play Game");
            Assert.True(g.Shows("Start Game"));
            // Back and the Main Menu entry are both checked as ways to leave the play submenu, and
            // each must land with Play Game still selected.
            g.Press(Keys.Back);
            Assert.True(g.Until(() => g.Selected() == "Play Game" && !g.Shows("Start Game"), 30));
            g.Choose("Play Game");
            g.Choose("Main Menu");
            Assert.True(g.Until(() => g.Selected() == "Play Game" && !g.Shows("Start Game"), 30));

            g.Choose("Play Game");
            g.Choose("Start Game");

            // Start Game has to produce a level whose HUD shows Health.
            Assert.True(g.Until(() => g.Level != null && g.Shows("Health")));
        }

        [Fact]
        public void OptionsChangeWithLeftRightAndSaveOnMainMenuOutsideTrial()
        {
            g.ToMainMenu();
            // Known starting values make the steps exact. Right takes volume 0.5 to 0.6, shown as
            // "Music Volume:  6" with two spaces. Down and Left take sensitivity 4 to 3. Down and
            // Right turn Invert Aim to Yes.
            MenuSampleApplication._gameData._musicVolume = 0.5f;
            MenuSampleApplication._gameData._sensitivity = 4;
            MenuSampleApplication._gameData._invertY = 1;
            g.Choose("Options");

            g.Press(Keys.Right);
            g.Press(Keys.Down);
            g.Press(Keys.Left);
            g.Press(Keys.Down);
            g.Press(Keys.Right);
            Assert.True(g.Shows("Music Volume:  6") && g.Shows("Aim Sensitivity: 3") && g.Shows("Invert Aim: Yes"));

            // The save file is deleted first so that the file read afterwards can only come from
            // leaving Options.
            File.Delete(g.SaveFile);
            Guide.SimulateTrialMode = false;
            try
            {
                g.Choose("Main Menu");
            }
            finally
            {
                Guide.SimulateTrialMode = true;
            }

            GameData saved = g.ReadSave();
            // Invert Aim Yes is stored as -1. The int values are widened into a float array so one
            // comparison checks all three settings.
            Assert.Equal(new[] { 0.6f, 3, -1 }, new[] { saved._musicVolume, saved._sensitivity, saved._invertY });
            // Leaving Options goes back to the main menu with Options still selected.
            Assert.True(g.Until(() => g.Selected() == "Options" && !g.Shows("Invert Aim"), 30));
        }

        [Fact]
        public void ChallengesCreditsAndControlsShowAndGoBack()
        {
            g.ToMainMenu();
            g.Choose("Challenges");
            // The labels are matched exactly as the screen spells them, including the double space
            // in the 1000 label.
            Assert.True(g.Shows("100 Zombies Killed: ") && g.Shows("1000  Zombies Killed: ") && g.Shows("Survivor: "));
            g.Press(Keys.Back);
            Assert.True(g.Until(() => g.Selected() == "Challenges" && !g.Shows("Survivor"), 30));

            g.Choose("Credits");
            Assert.True(g.Shows("Game: Sam Carter"));
            g.Choose("Main Menu");
            Assert.True(g.Until(() => g.Selected() == "Credits" && !g.Shows("Game: Sam Carter"), 30));

            // Controls sits under Options. Each Back returns one level: first to the options list
            // with Controls selected, then to the main menu with Options selected.
            g.Choose("Options");
            g.Choose("Controls");
            Assert.True(g.Shows("Shoot (RT)"));
            g.Press(Keys.Back);
            Assert.True(g.Until(() => g.Selected() == "Controls" && !g.Shows("Shoot (RT)"), 30));
            g.Press(Keys.Back);
            Assert.True(g.Until(() => g.Selected() == "Options" && !g.Shows("Aim Sensitivity"), 30));
        }

        [Fact]
        public void TrialBuyHintBackTellYourFriendsAndReturnToDashboard()
        {
            // A menu frame outside trial mode counts as bought and hides the hint for good, so
            // the hint is looked for on a menu built after a level.
            g.ToLevel();
            g.ToMainMenu();
            Assert.True(g.Shows("Press The Back Button To Buy Game"));
            // Escape on the menu leaves trial mode on, and the hint stays on screen.
            g.Press(Keys.Escape);
            Assert.True(Guide.IsTrialMode && g.Shows("Press The Back Button To Buy Game"));

            g.Choose("Tell Your Friends");
            // Choosing the entry leaves it selected, and only the start of its text is checked.
            Assert.StartsWith("Tell Your Friends", g.Selected());

            bool exiting = false;
            // The handler only records that Exiting fired. It is detached in the finally so it
            // does not stay attached to the shared game.
            EventHandler<ExitingEventArgs> onExiting = (sender, e) => exiting = true;
            g.Game.Exiting += onExiting;
            try
            {
                g.Choose("Return To Dashboard");
            }
            finally
            {
                g.Game.Exiting -= onExiting;
            }

            // Choosing Return To Dashboard must raise the game's Exiting event.
            Assert.True(exiting);
        }

        [Fact]
        public void PlayerMovesLooksJumpsCrouchesAimsFiresReloadsSwapsAndHeals()
        {
            // ToLevel returns the state of the level it reached.
            GameMainState level = g.ToLevel();
            // The lead-in is held, so no zombie hurts the player during this test.
            level._levelWaitTimer = -60000;
            Player player = level._player;
            Assert.True(g.Shows("Health: ") && g.Shows("Zombies Remaining: ") && g.Shows("Day: "));
            Vector3F start = player.Pose.Position;

            // Walk and sprint are measured with W alone and with W plus Shift. Back toggles crouch
            // on before the third measurement and off after it. For example, a walk of 4 units a
            // second needs a sprint above 4.8, a crouch below 2.4, and more than 1 unit moved in
            // total.
            float walk = Speed(player, Keys.W);
            float sprint = Speed(player, Keys.W, Keys.LeftShift);
            g.Press(Keys.Back, 0);
            float crouch = Speed(player, Keys.W);
            g.Press(Keys.Back, 0);
            Assert.True(sprint > walk * 1.2f && crouch < walk * 0.6f && (player.Pose.Position - start).Length > 1f);

            Vector3 look = LookDirection(level);
            g.Frames(10, Keys.I);
            float up = LookDirection(level).Y - look.Y;
            MenuSampleApplication._gameData._invertY *= -1;
            look = LookDirection(level);
            g.Frames(10, Keys.I);
            MenuSampleApplication._gameData._invertY *= -1;
            Assert.True(up != 0 && Math.Sign(LookDirection(level).Y - look.Y) == -Math.Sign(up));

            // A single frame of Space must lift the player more than 0.2 above the starting height
            // within 20.
            g.Frames(1, Keys.Space);
            Assert.True(g.Until(() => player.Pose.Position.Y > start.Y + 0.2f, 20));
            float fov = level._playerCamera.FieldOfView;
            // Holding LeftAlt for 10 frames must narrow the camera's field of view.
            g.Frames(10, Keys.LeftAlt);
            Assert.True(level._playerCamera.FieldOfView < fov);

            Weapon gun = player._currentWeaponObject;
            int clip = gun._weaponData._currentClipAmmo;
            // Ten frames with LeftControl held must spend exactly one round. Two more frames let
            // the HUD show the new count among the screen texts.
            g.Frames(10, Keys.LeftControl);
            g.Frames(2);
            Assert.Equal(clip - 1, gun._weaponData._currentClipAmmo);
            Assert.Contains((clip - 1).ToString(), g.Texts());
            // After R, the clip must come back to its starting count within 300.
            g.Press(Keys.R, 0);
            Assert.True(g.Until(() => gun._weaponData._currentClipAmmo == clip, 300));

            // A swap during a reload cancels it, so the reload never ends on the other gun.
            gun._weaponData._currentClipAmmo = clip - 1;
            player._seconday._weaponData._currentClipAmmo = 1;
            g.Frames(1, Keys.R);
            g.Press(Keys.Q, 0);
            Assert.True(g.Until(() => player._currentWeaponObject == player._seconday, 120));
            // The wait is 2.6 seconds of real time, and afterwards neither clip may have changed:
            // the primary keeps clip minus one and the secondary keeps 1.
            var clock = System.Diagnostics.Stopwatch.StartNew();
            g.Until(() => clock.ElapsedMilliseconds > 2600);
            Assert.Equal(new[] { clip - 1, 1 }, new[] { gun._weaponData._currentClipAmmo, player._seconday._weaponData._currentClipAmmo });

            // With health at 40, E must bring it to 90 (40 plus 50), use one health pack, and show
            // 90 on screen.
            player._health = 40;
            int packs = player._healthPacks;
            g.Press(Keys.E, 2);
            Assert.Equal(new[] { 90, packs - 1 }, new[] { player._health, player._healthPacks });
            Assert.Contains("90", g.Texts());
        }

        [Fact]
        public void WaveSpawnsChasesHurtsDiesFromShotsAndClearsToTheNextDay()
        {
            GameMainState level = g.ToLevel();
            // No zombie is alive before the lead-in ends. Skipping the lead-in must spawn a first
            // wave of 10 and show 10 on the HUD.
            Assert.Equal(0, Zombie.zombiesAlive);
            g.SkipLeadIn();
            Assert.Equal(10, Zombie.zombiesAlive);
            Assert.True(g.Until(() => g.Texts().Contains("10"), 5));
            var wave = g.Zombies().Where(z => z.ACTIVE).ToList();
            // New zombies start invulnerable, so the test waits until the whole wave can be hurt.
            Assert.True(g.Until(() => wave.All(z => !z.INVULNERABLE), 300));

            // A flinch ends with the zombie running at its own speed again, not slower.
            Assert.True(g.Until(() => wave.All(z => RunSpeed(z) > 0), 30));
            // Speeds are recorded before each zombie takes 1 damage and is stopped dead. Once all
            // run again, each speed must equal its recorded value to two decimals.
            double[] speeds = wave.Select(RunSpeed).ToArray();
            foreach (Zombie zombie in wave)
            {
                zombie.Damage(1);
                zombie._zombieRigidBody.LinearVelocity = Vector3F.Zero;
            }

            Assert.True(g.Until(() => wave.All(z => RunSpeed(z) > 0), 300));
            Assert.Equal(speeds, wave.Select(RunSpeed).ToArray());

            Vector3F p = level._player.Pose.Position;
            // One zombie is placed 6 units off along X and 2 back along Z, and it must reach and
            // hurt the player within 400.
            wave[0]._zombieRigidBody.Pose = new Pose(new Vector3F(p.X + 6f, 0.9f, p.Z - 2f));
            Assert.True(g.Until(() => level._player._health < 100, 400), "no zombie came to hurt the player");

            // A second zombie is placed 6 units along Z, and one frame lets it settle before a
            // single shot.
            wave[1]._zombieRigidBody.Pose = new Pose(new Vector3F(p.X, 0.9f, p.Z + 6f));
            g.Frames(1);
            int kills = MenuSampleApplication._gameData._zombiesKilled;
            int deadBefore = wave.Count(z => z.DEAD);
            g.Frames(1, Keys.LeftControl);
            int dead = wave.Count(z => z.DEAD);
            Assert.True(wave[1]._health < 100 && wave[1].DEAD);
            // The kill counter must grow by the number of zombies that died on the firing frame.
            // The alive count is then 10 less every dead zombie.
            Assert.Equal(kills + dead - deadBefore, MenuSampleApplication._gameData._zombiesKilled);
            Assert.Equal(10 - dead, Zombie.zombiesAlive);

            // The rest of the wave is killed outright so that the wave is cleared.
            foreach (Zombie zombie in wave.Where(z => !z.DEAD))
            {
                zombie.Damage(1000);
            }

            Assert.True(g.Until(() => level._levelEndWaitTimer > 0, 5));
            // The end timer is set to 4000 to cut the wait short. The Day 2 screen then shows its
            // message and the new primary weapon.
            level._levelEndWaitTimer = 4000;
            Assert.True(g.Until(() => g.Shows("Day 2"), 10));
            Assert.True(g.Shows("I will survive") && g.Shows("Primary Weapon: 50Cal Sniper"));
        }

        [Fact]
        public void StartPausesWithOptionsControlsRestartQuitAndAPadLossPauses()
        {
            GameMainState level = g.ToLevel();
            // Enter pauses a running level.
            g.Press(Keys.Enter);
            Assert.True(level.PAUSED && g.Shows("Paused"));
            int sensitivity = MenuSampleApplication._gameData._sensitivity;
            g.Choose("Aim Sensitivity");
            // Left in the pause menu lowers sensitivity by one, and the menu shows the lowered
            // value.
            g.Press(Keys.Left);
            Assert.True(g.Shows("Aim Sensitivity: " + (sensitivity - 1)));
            g.Choose("Controls");
            Assert.True(g.Shows("Shoot (RT)"));
            g.Press(Keys.Back);
            Assert.True(g.Until(() => g.Selected() == "Controls" && !g.Shows("Shoot (RT)"), 30));

            // Restart must build a new level object, not reuse the paused one.
            g.Choose("Restart");
            Assert.True(g.Until(() => g.Level != null && g.Level != level && g.Shows("Health")));
            level = g.Level;
            // A game pad state built from empty parts is fed to player one. The level must stay
            // unpaused on the frame that reads it and be paused by the next frame.
            var pad = new GamePadState(new GamePadThumbSticks(), new GamePadTriggers(), new GamePadButtons(), new GamePadDPad());
            Application.Input.PlayerOne.Update(pad, new KeyboardState(), new MouseState());
            g.Game.RunOneFrame();
            Assert.False(level.PAUSED);
            g.Frames(1);
            Assert.True(level.PAUSED);

            // Quitting from the pause menu in trial mode must write no save file and remove every
            // Player component from the game.
            File.Delete(g.SaveFile);
            g.Choose("Quit");
            Assert.True(g.Until(() => g.State is MenuSampleGameState && g.Shows("Play Game")));
            Assert.False(File.Exists(g.SaveFile));
            Assert.Empty(g.Game.Components.OfType<Player>());
        }

        [Fact]
        public void DeathShowsKillsRestartsAndDay50WinsAndQuitSavesAchievements()
        {
            GameMainState level = g.ToLevel();
            // With 3 kills, setting health to 0 starts the death timer. Setting the timer to 3000
            // skips the wait before the death screen shows the kill count.
            MenuSampleApplication._gameData._zombiesKilled = 3;
            level._player._health = 0;
            Assert.True(g.Until(() => level._deathTimer > 0, 10));
            level._deathTimer = 3000;
            Assert.True(g.Until(() => g.Shows("You Died"), 30));
            Assert.True(g.Shows("Zombies Killed: 3"));

            g.Choose("Restart");
            Assert.True(g.Until(() => g.Level != null && g.Level != level && g.Shows("Health")));
            level = g.Level;
            // The level number is set to 49 and the spawn controller is restarted, so the
            // level-end timer starts. After the wait is cut short, the win screen "You survived"
            // appears.
            g.SkipLeadIn();
            GameMainState._levelNumber = 49;
            level._zombies.Restart();
            Assert.True(g.Until(() => level._levelEndWaitTimer > 0, 5));
            level._levelEndWaitTimer = 4000;
            Assert.True(g.Until(() => g.Shows("You survived"), 30));

            // With 100 kills, quitting outside trial must save the 100-kill and survivor flags,
            // but not the 1000-kill flag.
            MenuSampleApplication._gameData._zombiesKilled = 100;
            File.Delete(g.SaveFile);
            Guide.SimulateTrialMode = false;
            try
            {
                g.Choose("Quit");
                Assert.True(g.Until(() => g.State is MenuSampleGameState));
            }
            finally
            {
                Guide.SimulateTrialMode = true;
            }

            GameData saved = g.ReadSave();
            Assert.True(saved._killed100 && saved._survior && !saved._killed1000);
        }

        [Fact]
        public void OptionStepsStayInTheirBoundsAndTrialSavesNothing()
        {
            g.ToMainMenu();
            // Settings start at their edges. Two Rights from volume 0.95 stop at 1, shown as 10.
            // Two Lefts from 0.1 stop at 0.
            MenuSampleApplication._gameData._musicVolume = 0.95f;
            MenuSampleApplication._gameData._sensitivity = 10;
            MenuSampleApplication._gameData._invertY = 1;
            g.Choose("Options");

            g.Press(Keys.Right);
            g.Press(Keys.Right);
            Assert.Equal(1f, MenuSampleApplication._gameData._musicVolume);
            Assert.True(g.Shows("Music Volume:  10"));
            MenuSampleApplication._gameData._musicVolume = 0.1f;
            g.Press(Keys.Left);
            g.Press(Keys.Left);
            Assert.Equal(0f, MenuSampleApplication._gameData._musicVolume);

            // Sensitivity 10 must stay 10 after Right, and 0 must stay 0 after Left.
            g.Press(Keys.Down);
            g.Press(Keys.Right);
            Assert.True(g.Shows("Aim Sensitivity: 10"));
            MenuSampleApplication._gameData._sensitivity = 0;
            g.Press(Keys.Left);
            Assert.True(g.Shows("Aim Sensitivity: 0"));

            // With invertY at 1, Space turns Invert Aim to Yes and Left turns it back to No.
            g.Press(Keys.Down);
            g.Press(Keys.Space);
            Assert.True(g.Shows("Invert Aim: Yes"));
            g.Press(Keys.Left);
            Assert.True(g.Shows("Invert Aim: No"));

            // In trial mode, leaving Options must not create a save file.
            File.Delete(g.SaveFile);
            g.Press(Keys.Back);
            Assert.True(g.Until(() => g.Selected() == "Options", 30));
            Assert.False(File.Exists(g.SaveFile));
            // Volume and sensitivity are set back to the values the other tests expect.
            MenuSampleApplication._gameData._musicVolume = 0.5f;
            MenuSampleApplication._gameData._sensitivity = 4;
        }

        [Fact]
        public void WavesAdvanceOnlyWhenClearedAndFollowTheLevelTable()
        {
            GameMainState level = g.ToLevel();
            // Ten frames before the lead-in is skipped must not start the level-end timer. After
            // the skip, a restart of the spawn controller ends day 1, and the level number still
            // reads 1.
            g.Frames(10);
            Assert.Equal(0, level._levelEndWaitTimer);
            g.SkipLeadIn();
            level._zombies.Restart();
            Assert.True(g.Until(() => level._levelEndWaitTimer > 0, 5));
            Assert.Equal(1, GameMainState._levelNumber);

            // day, zombies, their health, primary and secondary weapon, packs gained
            var table = new (int, int, int, string, string, int)[]
            {
                (2, 15, 100, "50Cal Sniper", "Artic Eagle", 0),
                (5, 30, 100, "M4", "P93B", 1),
                (25, 50, 350, "Swat Shotgun", "M9", 1),
                (26, 50, 355, "British Bullpup", "M1911", 0),
                (40, 50, 436, "AK74", "M9", 1)
            };
            // Each row sets the level number to the day before and clears it. For example, the row
            // for day 25 sets 24, then expects 50 zombies of 350 health each, a Swat Shotgun and
            // an M9, and one more health pack.
            foreach (var (day, zombies, health, primary, secondary, packs) in table)
            {
                GameMainState._levelNumber = day - 1;
                int before = level._player._healthPacks;
                level._zombies.Restart();
                Assert.True(g.Until(() => level._levelEndWaitTimer > 0, 5));
                level._levelEndWaitTimer = 4000;
                Assert.True(g.Until(() => GameMainState._levelNumber == day, 5));
                g.SkipLeadIn();

                Assert.Equal(zombies, Zombie.zombiesAlive);
                Assert.All(g.Zombies().Where(z => !z.DEAD), z => Assert.Equal(health, z._health));
                Assert.Equal(primary, level._player._primary._weaponData._name);
                Assert.Equal(secondary, level._player._seconday._weaponData._name);
                Assert.Equal(before + packs, level._player._healthPacks);
            }
        }

        [Fact]
        public void ShotDamageFallsWithRangeAndReloadRefillsFromTheReserve()
        {
            GameMainState level = g.ToLevel();
            g.SkipLeadIn();
            Zombie zombie = g.Zombies().First(z => z.ACTIVE);
            Assert.True(g.Until(() => !zombie.INVULNERABLE, 300));
            Vector3F p = level._player.Pose.Position;
            // The zombie is placed 6 units along Z from the player. One frame lets it settle
            // before its health is reset to 100.
            zombie._zombieRigidBody.Pose = new Pose(new Vector3F(p.X, 0.9f, p.Z + 6f));
            g.Frames(1);
            zombie._health = 100;
            ZombieSpawnController shots = level._zombies;

            // The calls differ only in their first four numbers. The expected drops are 30, then
            // 29, then 7. With 0.5 as the first number the call returns false and the zombie's
            // health stays at 34.
            Assert.True(shots.BulletCollisionCheck(10f, 30f, 100f, 200f, 0.5f, 0f, 0f));
            Assert.Equal(70, zombie._health);
            Assert.True(shots.BulletCollisionCheck(10f, 30f, 0f, 1000f, 0.5f, 0f, 0f));
            Assert.Equal(41, zombie._health);
            Assert.True(shots.BulletCollisionCheck(7f, 30f, 0.1f, 0.2f, 0.5f, 0f, 0f));
            Assert.Equal(34, zombie._health);
            Assert.False(shots.BulletCollisionCheck(0.5f, 30f, 0.1f, 0.2f, 0.5f, 0f, 0f));
            Assert.Equal(34, zombie._health);

            // A wall behind the zombie does not weaken the shot that hits it: each wall counts at
            // its distance from the gun.
            CollisionObject levelMesh = level.level._levelBulletCollisionMesh;
            IGeometricObject levelShape = levelMesh.GeometricObject;
            var walls = new TriangleMesh();
            foreach (float z in new[] { 5f, 7f })
            {
                walls.Add(new Triangle(new Vector3F(p.X - 9f, -1f, p.Z + z), new Vector3F(p.X + 9f, -1f, p.Z + z), new Vector3F(p.X, 9f, p.Z + z)));
            }

            levelMesh.GeometricObject = new GeometricObject(new TriangleMeshShape(walls), Pose.Identity);
            Assert.True(shots.BulletCollisionCheck(100f, 100f, 100f, 200f, 0.5f, 0f, 0f));
            // The level's own shape is put back before the assertion. This shot takes health from
            // 34 to 22.
            levelMesh.GeometricObject = levelShape;
            Assert.Equal(22, zombie._health);

            // With a magazine of 30, clip 1 and carry 30, ReloadEnd fills the clip to 30 and
            // leaves carry at 1. From clip 0 it then moves the last round, giving clip 1 and carry
            // 0, and a further reload changes nothing.
            Weapon rifle = level._player._primary;
            int magazine = rifle._weaponData._magazineSize;
            rifle._weaponData._currentClipAmmo = 1;
            rifle._weaponData._currentCarryAmmo = magazine;
            rifle.ReloadEnd();
            Assert.Equal(new[] { magazine, 1 }, new[] { rifle._weaponData._currentClipAmmo, rifle._weaponData._currentCarryAmmo });
            rifle._weaponData._currentClipAmmo = 0;
            rifle.ReloadEnd();
            Assert.Equal(new[] { 1, 0 }, new[] { rifle._weaponData._currentClipAmmo, rifle._weaponData._currentCarryAmmo });
            rifle.ReloadEnd();
            Assert.Equal(1, rifle._weaponData._currentClipAmmo);

            // The secondary must fill its clip from a carry of 1, and its carry must then read 99.
            Weapon pistol = level._player._seconday;
            pistol._weaponData._currentClipAmmo = 0;
            pistol._weaponData._currentCarryAmmo = 1;
            pistol.ReloadEnd();
            Assert.Equal(new[] { pistol._weaponData._magazineSize, 99 }, new[] { pistol._weaponData._currentClipAmmo, pistol._weaponData._currentCarryAmmo });
        }

        /// <summary>
        /// The player's speed in units a second over frames with the keys held.
        /// </summary>
        private float Speed(Player player, params Keys[] keys)
        {
            // The first three frames are not measured, so the speed is taken once the movement is
            // under way. It is measured over real elapsed time, not over the frame count.
            g.Frames(3, keys);
            Vector3F from = player.Pose.Position;
            var clock = System.Diagnostics.Stopwatch.StartNew();
            g.Frames(12, keys);
            return (player.Pose.Position - from).Length / (float)clock.Elapsed.TotalSeconds;
        }

        /// <summary>
        /// The zombie's speed along the ground, to two decimals.
        /// </summary>
        private static double RunSpeed(Zombie zombie)
        {
            // Only X and Z count, so a jump or fall does not change the result. Rounding lets
            // speeds taken at different times compare as equal.
            Vector3F velocity = zombie._zombieRigidBody.LinearVelocity;
            return Math.Round(new Vector3F(velocity.X, 0f, velocity.Z).Length, 2);
        }

        private static Vector3 LookDirection(GameMainState level)
        {
            // The camera's target minus its position, normalized, gives the direction of view, and
            // its Y rises as the view turns up.
            return Vector3.Normalize(level._playerCamera.TargetPosition - level._playerCamera.Position);
        }
    }
}
