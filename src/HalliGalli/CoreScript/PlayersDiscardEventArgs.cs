using System;

namespace HalliGalli.CoreScript {
    /// <summary>
    /// Event data telling all players whether they may discard (PlayersModel.NoOneCanDiscard sends false).
    /// </summary>
    public class PlayersDiscardEventArgs : EventArgs {
        public bool CanDiscard { get; private set; }

        public PlayersDiscardEventArgs(bool pCanDiscard) {
            CanDiscard = pCanDiscard;
        }
    }
}
