// Stand-in for the EasyStorage library (not served): a small working replacement that saves real
// files. The device interfaces and the delegate that reads or writes one file.
using System.IO;

namespace EasyStorage
{
    /// <summary>
    /// Reads or writes one file through the stream the device opens for it.
    /// </summary>
    public delegate void FileAction(Stream stream);

    /// <summary>
    /// A place where the game's files are stored.
    /// </summary>
    public interface ISaveDevice
    {
        /// <summary>
        /// True once a device is selected and files can be read and written.
        /// </summary>
        bool IsReady { get; }

        /// <summary>
        /// Whether the file exists in the container.
        /// </summary>
        bool FileExists(string containerName, string fileName);

        /// <summary>
        /// Opens the file of the container for reading and hands its stream to the action.
        /// </summary>
        void Load(string containerName, string fileName, FileAction loadAction);
    }

    /// <summary>
    /// A save device that can also write files.
    /// </summary>
    public interface IAsyncSaveDevice : ISaveDevice
    {
        /// <summary>
        /// Creates or replaces the file of the container and hands its stream to the action.
        /// </summary>
        void SaveAsync(string containerName, string fileName, FileAction saveAction);
    }
}
