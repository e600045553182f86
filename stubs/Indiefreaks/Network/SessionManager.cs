// Stand-in for the Indiefreaks.Xna game framework's sessions (Indiefreaks.Xna.Network, not served):
// while identification runs, the first player to press Start signs in.
using System;
using Indiefreaks.Xna.Core;
using Indiefreaks.Xna.Input;
using SynapseGaming.LightingSystem.Core;

namespace Indiefreaks.Xna.Network
{
    /// <summary>
    /// A signed-in player.
    /// </summary>
    public class IdentifiedPlayer
    {
        internal IdentifiedPlayer(PlayerInput input)
        {
            Input = input;
        }

        /// <summary>
        /// Gets the player's input.
        /// </summary>
        public PlayerInput Input { get; private set; }
    }

    /// <summary>
    /// Tells which player signed in.
    /// </summary>
    public class IdentifiedPlayerEventArgs : EventArgs
    {
        internal IdentifiedPlayerEventArgs(IdentifiedPlayer identifiedPlayer)
        {
            IdentifiedPlayer = identifiedPlayer;
        }

        /// <summary>
        /// Gets the signed-in player.
        /// </summary>
        public IdentifiedPlayer IdentifiedPlayer { get; private set; }
    }

    /// <summary>
    /// Signs players in: while identifying, the first player to press Start raises PlayerLogin.
    /// </summary>
    public class SessionManager : IManagerService
    {
        private bool identifying;

        internal SessionManager()
        {
        }

        /// <summary>
        /// Raised when a player signs in.
        /// </summary>
        public event EventHandler<IdentifiedPlayerEventArgs> PlayerLogin;

        /// <summary>
        /// Starts waiting for a player to press Start.
        /// </summary>
        public void BeginPlayerIdentification()
        {
            identifying = true;
        }

        /// <summary>
        /// Stops waiting for players.
        /// </summary>
        public void EndPlayerIdentification()
        {
            identifying = false;
        }

        /// <summary>
        /// Checks the players' Start buttons (the application calls it each frame).
        /// </summary>
        internal void Poll(InputManager input)
        {
            if (!identifying)
            {
                return;
            }

            foreach (PlayerInput player in input.Players)
            {
                if (player.Buttons.Start.IsPressed)
                {
                    if (PlayerLogin != null)
                    {
                        PlayerLogin(this, new IdentifiedPlayerEventArgs(new IdentifiedPlayer(player)));
                    }

                    return;
                }
            }
        }
    }
}

namespace Indiefreaks.Xna.Network.Live
{
    /// <summary>
    /// The session manager of the application (no Live service: players sign in locally).
    /// </summary>
    public class LiveSessionManager : SessionManager
    {
        /// <summary>
        /// Creates the session manager.
        /// </summary>
        public LiveSessionManager(Application application)
        {
        }
    }
}
