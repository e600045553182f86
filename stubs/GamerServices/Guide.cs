// Stand-in for the Xbox LIVE guide of XNA's Microsoft.Xna.Framework.GamerServices (not in MonoGame):
// a plain stand-in. The game runs as an unpaid trial, and every dialog closes at once with nothing
// bought, chosen or sent.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// The icon a message box shows.
    /// </summary>
    public enum MessageBoxIcon
    {
        /// <summary>A warning.</summary>
        Warning
    }

    /// <summary>
    /// The platform guide: trial state, marketplace, message boxes and messages to friends.
    /// </summary>
    public static class Guide
    {
        /// <summary>
        /// What <see cref="IsTrialMode"/> answers; true (not paid) unless a test sets it.
        /// </summary>
        public static bool SimulateTrialMode { get; set; } = true;

        /// <summary>
        /// True while one of the guide's dialogs is open. Each closes within the call that opens it,
        /// so no game code ever sees one open: false.
        /// </summary>
        public static bool IsVisible
        {
            get { return false; }
        }

        /// <summary>
        /// True while the game has not been bought: the value of <see cref="SimulateTrialMode"/>.
        /// </summary>
        public static bool IsTrialMode
        {
            get { return SimulateTrialMode; }
        }

        /// <summary>
        /// Opens the marketplace, which closes without a purchase.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        /// <summary>
        /// Shows a message box, which closes at once with no button chosen; the callback is then
        /// called, inside this call, with a completed result.
        /// </summary>
        public static IAsyncResult BeginShowMessageBox(PlayerIndex player, string title, string text,
            IEnumerable<string> buttons, int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            MessageBoxResult result = new MessageBoxResult(state);
            if (callback != null)
            {
                callback(result);
            }
            return result;
        }

        /// <summary>
        /// Ends a message box: the index of the chosen button, or null when none was chosen (always).
        /// </summary>
        public static int? EndShowMessageBox(IAsyncResult result)
        {
            return null;
        }

        /// <summary>
        /// Opens the message composer for the given recipients, which closes without sending.
        /// </summary>
        public static void ShowComposeMessage(PlayerIndex player, string text, IEnumerable<Gamer> recipients)
        {
        }

        /// <summary>
        /// A message box call that completed when it began.
        /// </summary>
        private sealed class MessageBoxResult : IAsyncResult
        {
            private ManualResetEvent waitHandle;

            public MessageBoxResult(object state)
            {
                AsyncState = state;
            }

            public object AsyncState { get; }

            public WaitHandle AsyncWaitHandle
            {
                get
                {
                    if (waitHandle == null)
                    {
                        waitHandle = new ManualResetEvent(true);
                    }
                    return waitHandle;
                }
            }

            public bool CompletedSynchronously
            {
                get { return true; }
            }

            public bool IsCompleted
            {
                get { return true; }
            }
        }
    }
}
