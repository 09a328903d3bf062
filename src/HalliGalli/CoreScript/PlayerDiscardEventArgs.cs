using System;

namespace HalliGalli.CoreScript {
    /// <summary>
    /// Event data of PlayersModel.PlayerDiscardStatusChanged (one player's discard status). Nothing
    /// raises that event yet, so it carries no data.
    /// </summary>
    public class PlayerDiscardEventArgs : EventArgs {
    }
}
