// Stand-in for the gamer profiles of XNA's Microsoft.Xna.Framework.GamerServices (not in MonoGame):
// a plain stand-in. Nobody is signed in to the service, so the signed-in collection is always empty.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// Whether a privilege is granted.
    /// </summary>
    public enum GamerPrivilegeSetting
    {
        /// <summary>Not granted.</summary>
        Blocked
    }

    /// <summary>
    /// A player profile of the service.
    /// </summary>
    public abstract class Gamer
    {
        private static readonly SignedInGamerCollection signedInGamers = new SignedInGamerCollection();

        /// <summary>
        /// The gamers signed in on this machine: none.
        /// </summary>
        public static SignedInGamerCollection SignedInGamers
        {
            get { return signedInGamers; }
        }
    }

    /// <summary>
    /// A gamer signed in on a controller of this machine (there never is one here).
    /// </summary>
    public class SignedInGamer : Gamer
    {
        internal SignedInGamer(PlayerIndex playerIndex)
        {
            PlayerIndex = playerIndex;
            Privileges = new GamerPrivileges();
        }

        /// <summary>
        /// The controller the gamer signed in on.
        /// </summary>
        public PlayerIndex PlayerIndex { get; }

        /// <summary>
        /// What the gamer may do.
        /// </summary>
        public GamerPrivileges Privileges { get; }

        /// <summary>
        /// The gamer's friends: none.
        /// </summary>
        public FriendCollection GetFriends()
        {
            return new FriendCollection();
        }
    }

    /// <summary>
    /// A friend of a signed-in gamer.
    /// </summary>
    public class FriendGamer : Gamer
    {
    }

    /// <summary>
    /// The friends of a signed-in gamer: always empty.
    /// </summary>
    public class FriendCollection : IEnumerable<FriendGamer>
    {
        internal FriendCollection()
        {
        }

        /// <summary>
        /// Enumerates the friends: none.
        /// </summary>
        public IEnumerator<FriendGamer> GetEnumerator()
        {
            return new List<FriendGamer>().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// The gamers signed in on this machine: always empty.
    /// </summary>
    public class SignedInGamerCollection : IEnumerable<SignedInGamer>
    {
        internal SignedInGamerCollection()
        {
        }

        /// <summary>
        /// The gamer signed in on the given controller: null, nobody is signed in.
        /// </summary>
        public SignedInGamer this[PlayerIndex index]
        {
            get { return null; }
        }

        /// <summary>
        /// Enumerates the signed-in gamers: none.
        /// </summary>
        public IEnumerator<SignedInGamer> GetEnumerator()
        {
            return new List<SignedInGamer>().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// What a gamer may do: nothing is granted.
    /// </summary>
    public class GamerPrivileges
    {
        internal GamerPrivileges()
        {
        }

        /// <summary>
        /// Whether the gamer may buy content: no.
        /// </summary>
        public bool AllowPurchaseContent
        {
            get { return false; }
        }

        /// <summary>
        /// Whether the gamer may send messages: blocked.
        /// </summary>
        public GamerPrivilegeSetting AllowCommunication
        {
            get { return GamerPrivilegeSetting.Blocked; }
        }
    }
}
