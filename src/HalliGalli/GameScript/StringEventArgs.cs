using System;

namespace HalliGalli.GameScript {
	/// <summary>
	/// Event data carrying a text (the name of the flipped card's object, CardFlickScript). Derives
	/// from EventArgs, so handlers taking EventArgs can listen to it (CardView.CardFlipped_Handler).
	/// </summary>
	public class StringEventArgs : EventArgs {
		public string Value { get; private set; }

		public StringEventArgs(string pValue) {
			Value = pValue;
		}
	}
}
