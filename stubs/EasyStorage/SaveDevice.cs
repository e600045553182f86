// Stand-in for the EasyStorage library (not served): a small working replacement that saves real
// files. The one device of this machine is a root folder, a folder per container under it: the
// folder named by the environment variable EASYSTORAGE_ROOT if set, else
// <local application data>/EasyStorage.
using System;
using System.IO;
using Microsoft.Xna.Framework;

namespace EasyStorage
{
    /// <summary>
    /// A game component that selects a storage device when asked and reads and writes its files.
    /// </summary>
    public abstract class SaveDevice : GameComponent, IAsyncSaveDevice
    {
        private const string RootVariable = "EASYSTORAGE_ROOT";

        private bool promptPending;
        private bool selected;

        /// <summary>
        /// Creates a device with none selected; add it to the game's components so it is updated.
        /// </summary>
        protected SaveDevice()
            : base(null)
        {
        }

        /// <summary>
        /// Raised on the Update that selects the device; the sender is this device.
        /// </summary>
        public event EventHandler DeviceSelected;

        /// <summary>
        /// Raised when the player cancels the selector (never: the stand-in shows none).
        /// </summary>
        public event EventHandler<SaveDeviceEventArgs> DeviceSelectorCanceled;

        /// <summary>
        /// Raised when the selected device goes away (never: the folder stays).
        /// </summary>
        public event EventHandler<SaveDeviceEventArgs> DeviceDisconnected;

        /// <summary>
        /// True once a device is selected.
        /// </summary>
        public bool IsReady
        {
            get { return selected; }
        }

        /// <summary>
        /// Asks for a device: the one device of this machine is selected on the next Update, which
        /// then raises <see cref="DeviceSelected"/>.
        /// </summary>
        public void PromptForDevice()
        {
            promptPending = true;
        }

        /// <summary>
        /// Selects the device if it was asked for since the last Update.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            if (promptPending)
            {
                promptPending = false;
                selected = true;
                if (DeviceSelected != null)
                {
                    DeviceSelected(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Whether the file exists in the container.
        /// </summary>
        public bool FileExists(string containerName, string fileName)
        {
            return File.Exists(GetPath(containerName, fileName));
        }

        /// <summary>
        /// Opens the file for reading, hands its stream to the action, then closes it.
        /// </summary>
        public void Load(string containerName, string fileName, FileAction loadAction)
        {
            using (FileStream stream = File.OpenRead(GetPath(containerName, fileName)))
            {
                loadAction(stream);
            }
        }

        /// <summary>
        /// Creates or replaces the file, hands its stream to the action, then closes it. It is
        /// written before this returns.
        /// </summary>
        public void SaveAsync(string containerName, string fileName, FileAction saveAction)
        {
            string path = GetPath(containerName, fileName);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                saveAction(stream);
            }
        }

        private string GetPath(string containerName, string fileName)
        {
            if (!selected)
            {
                throw new InvalidOperationException("No save device is selected.");
            }
            string root = Environment.GetEnvironmentVariable(RootVariable);
            if (string.IsNullOrEmpty(root))
            {
                root = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "EasyStorage");
            }
            return Path.Combine(root, containerName, fileName);
        }
    }
}
