using System;

namespace HalliGalli.CoreScript {
    /// <summary>
    /// Event data carrying the card an event is about (the flipped card).
    /// </summary>
    public class CardEventArgs : EventArgs {
        public CardVO CardVO { get; private set; }

        public CardEventArgs(CardVO pCardVO) {
            CardVO = pCardVO;
        }
    }
}
