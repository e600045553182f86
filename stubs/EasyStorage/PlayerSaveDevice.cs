// Stand-in for the EasyStorage library (not served): a small working replacement that saves real
// files. The save device of one player.
using Microsoft.Xna.Framework;

namespace EasyStorage
{
    /// <summary>
    /// The save device of one player. This machine has one device, which every player shares.
    /// </summary>
    public sealed class PlayerSaveDevice : SaveDevice
    {
        /// <summary>
        /// Creates the save device of the player on the given controller.
        /// </summary>
        public PlayerSaveDevice(PlayerIndex player)
        {
        }
    }
}
