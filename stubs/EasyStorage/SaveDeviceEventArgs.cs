// Stand-in for the EasyStorage library (not served): a small working replacement that saves real
// files. The arguments of the cancel and disconnect events.
using System;

namespace EasyStorage
{
    /// <summary>
    /// What the device does after its selector is cancelled or the device is disconnected.
    /// </summary>
    public enum SaveDeviceEventResponse
    {
        /// <summary>Nothing more.</summary>
        Nothing,

        /// <summary>Ask the player for a device again.</summary>
        Prompt
    }

    /// <summary>
    /// Arguments of <see cref="SaveDevice.DeviceSelectorCanceled"/> and <see cref="SaveDevice.DeviceDisconnected"/>.
    /// </summary>
    public class SaveDeviceEventArgs : EventArgs
    {
        /// <summary>
        /// What the handler asks the device to do next.
        /// </summary>
        public SaveDeviceEventResponse Response { get; set; }
    }
}
