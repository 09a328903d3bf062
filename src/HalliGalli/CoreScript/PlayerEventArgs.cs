using System;

namespace HalliGalli.CoreScript {
    /// <summary>
    /// Event data naming a seat (0..3).
    /// </summary>
    public class PlayerEventArgs : EventArgs {
        public int PlayerID { get; private set; }

        public PlayerEventArgs(int pPlayerID) {
            PlayerID = pPlayerID;
        }
    }
}
