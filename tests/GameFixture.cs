using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Serialization;
using Indiefreaks.Xna.Core;
using Indiefreaks.Xna.Rendering.Gui;
using Menu_Sample_Windows;
using Microsoft.Xna.Framework.Input;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

namespace Tests
{
    /// <summary>
    /// The one game of the test process, stepped frame by frame with keys fed as the controller.
    /// </summary>
    public sealed class GameFixture : IDisposable
    {
        private const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;

        public GameFixture()
        {
            SaveRoot = Path.Combine(Path.GetTempPath(), "zss-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(SaveRoot);
            Environment.SetEnvironmentVariable("EASYSTORAGE_ROOT", SaveRoot);
            Game = new MenuSampleApplication();

            // One Update a frame, as each frame feeds one input: a fixed step that falls behind
            // catches up with several Updates on the same input.
            Game.IsFixedTimeStep = false;
            Application.Input.ReadsDevices = false;
            Game.RunOneFrame();
        }

        public MenuSampleApplication Game { get; }

        public string SaveRoot { get; }

        public string SaveFile
        {
            get { return Path.Combine(SaveRoot, MenuSampleApplication.saveData, "Game_Data"); }
        }

        /// <summary>
        /// The state the application runs (null while one loads).
        /// </summary>
        public GameState State
        {
            get { return (GameState)typeof(Application).GetField("currentState", Hidden).GetValue(Game); }
        }

        public GameMainState Level
        {
            get { return State as GameMainState; }
        }

        /// <summary>
        /// Runs frames of about 1/60 s with the given keys held.
        /// </summary>
        public void Frames(int count, params Keys[] keys)
        {
            for (int i = 0; i < count; i++)
            {
                Thread.Sleep(15);
                Application.Input.PlayerOne.Update(new GamePadState(), new KeyboardState(keys), new MouseState());
                Game.RunOneFrame();
            }
        }

        /// <summary>
        /// One frame with the key down, then frames with nothing down until transitions end.
        /// </summary>
        public void Press(Keys key, int after = 14)
        {
            Frames(1, key);
            Frames(after);
        }

        /// <summary>
        /// Runs frames until the condition holds; false if it did not within the limit.
        /// </summary>
        public bool Until(Func<bool> condition, int maxFrames = 600)
        {
            for (int i = 0; i < maxFrames && !condition(); i++)
            {
                Frames(1);
            }

            return condition();
        }

        /// <summary>
        /// The texts the player sees: labels and buttons of the visible screens.
        /// </summary>
        public List<string> Texts()
        {
            var texts = new List<string>();
            var gui = Application.SunBurn.GetManager<GuiManager>(true);
            foreach (Screen screen in (IEnumerable)typeof(GuiManager).GetField("_screens", Hidden).GetValue(gui))
            {
                if (!screen.IsVisible)
                {
                    continue;
                }

                foreach (Control control in (IEnumerable)typeof(Screen).GetField("_controls", Hidden).GetValue(screen))
                {
                    string text = control is Label label ? label.Text : (control as Button)?.Text;
                    if (control.IsVisible && text != null)
                    {
                        texts.Add(text);
                    }
                }
            }

            return texts;
        }

        public bool Shows(string text)
        {
            return Texts().Any(t => t.StartsWith(text, StringComparison.Ordinal));
        }

        /// <summary>
        /// Waits for the focused screen to offer the button starting with the text, moves the
        /// selection down to it and presses A.
        /// </summary>
        public void Choose(string text)
        {
            Assert.True(Until(() => FocusedButtons().Any(b => b.Text.StartsWith(text, StringComparison.Ordinal)), 60), "no button " + text);
            for (int i = 0; i < 10 && !Selected().StartsWith(text, StringComparison.Ordinal); i++)
            {
                Press(Keys.Down, 1);
            }

            Assert.StartsWith(text, Selected());
            Press(Keys.Space);
        }

        /// <summary>
        /// The text of the selected button on the focused screen.
        /// </summary>
        public string Selected()
        {
            Button button = FocusedButtons().FirstOrDefault(b => b.State != Indiefreaks.Xna.Rendering.Gui.ButtonState.Unselected);
            return button == null ? "" : button.Text;
        }

        public void WriteSave(GameData data)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SaveFile));
            using (FileStream stream = File.Create(SaveFile))
            {
                new XmlSerializer(typeof(GameData)).Serialize(stream, data);
            }
        }

        public GameData ReadSave()
        {
            using (FileStream stream = File.OpenRead(SaveFile))
            {
                return (GameData)new XmlSerializer(typeof(GameData)).Deserialize(stream);
            }
        }

        private List<Button> FocusedButtons()
        {
            var focused = (Screen)typeof(Screen).GetProperty("Focused", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            if (focused == null || !focused.IsVisible || typeof(Screen).GetProperty("Manager", Hidden).GetValue(focused) == null)
            {
                return new List<Button>();
            }

            return ((IEnumerable)typeof(Screen).GetField("_controls", Hidden).GetValue(focused)).OfType<Button>().ToList();
        }

        /// <summary>
        /// Brings the game to the main menu with its root screen focused, from wherever it is.
        /// </summary>
        public void ToMainMenu()
        {
            if (!(State is MenuSampleGameState) && Level == null)
            {
                Assert.True(Until(() => Shows("Press Start"), 900), "the title never showed");
                Press(Keys.Enter);
            }

            if (Level != null)
            {
                if (!Shows("Quit"))
                {
                    Press(Keys.Enter);
                }

                Choose("Quit");
            }

            Assert.True(Until(() => State is MenuSampleGameState && Shows("Play Game")), "no main menu");
            for (int i = 0; i < 3 && !RootFocused(); i++)
            {
                Press(Keys.Back);
            }

            Assert.True(Until(RootFocused, 30), "the main menu has no focus");
        }

        /// <summary>
        /// Starts a new level from the main menu and waits for its HUD.
        /// </summary>
        public GameMainState ToLevel()
        {
            ToMainMenu();
            Choose("Play Game");
            Choose("Start Game");
            Assert.True(Until(() => Level != null && Shows("Health")), "no level");
            return Level;
        }

        /// <summary>
        /// Ends the five-second lead-in of the current level and waits for its wave.
        /// </summary>
        public void SkipLeadIn()
        {
            Level._levelWaitTimer = 5000;
            Assert.True(Until(() => Zombie.zombiesAlive > 0, 60), "no wave spawned");
        }

        /// <summary>
        /// The pooled zombies of the running level.
        /// </summary>
        public List<Zombie> Zombies()
        {
            return Game.Components.OfType<Zombie>().ToList();
        }

        private bool RootFocused()
        {
            string selected = Selected();
            return Shows("Play Game") && (selected == "Play Game" || selected == "Options" || selected == "Challenges"
                || selected == "Credits" || selected == "Return To Dashboard" || selected.StartsWith("Tell", StringComparison.Ordinal));
        }

        public void Dispose()
        {
            Game.Dispose();
            Directory.Delete(SaveRoot, true);
        }
    }

    /// <summary>
    /// Runs the game tests in the order they are written, so the title is seen before sign-in.
    /// </summary>
    public sealed class InWrittenOrder : ITestCaseOrderer
    {
        public IEnumerable<TTestCase> OrderTestCases<TTestCase>(IEnumerable<TTestCase> testCases)
            where TTestCase : ITestCase
        {
            return testCases.OrderBy(t => t.TestMethod.Method.ToRuntimeMethod().MetadataToken);
        }
    }

    /// <summary>
    /// The tests that share the one game, run one at a time.
    /// </summary>
    [CollectionDefinition("Game", DisableParallelization = true)]
    public sealed class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
