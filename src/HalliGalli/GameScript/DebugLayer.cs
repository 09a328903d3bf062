/*
 * Draws a panel of debug text with Unity's immediate-mode GUI, reached through a static Instance
 * set on Awake. Show and Hide switch drawing on and off; AddDebugData appends numbered lines and
 * trims the oldest once the text holds MAX_LINES breaks.
 */
using UnityEngine;

namespace HalliGalli.GameScript {
	internal class DebugLayer : MonoBehaviour {
		public const int MARGIN = 20;
		public const int MAX_LINES = 25;
		public const string NEW_LINE = "\n";
		//-----------------------------
		public static DebugLayer Instance { get; private set; }
		//-----------------------------
		public Color32 DebugColor {
			get { return debugColor; }
			set { debugColor = value; }
		}

		#region Private Variables
		private int lineCounter;
		private string debugString = "Debug layer" + NEW_LINE + "Test";
		private Rect drawRect;
		private bool isPresent = false;

		// remember that colors in Unity range from 0 to 1
		// you can either do Red / 255f or specify them in the Color32 syntax between 0 - 255
		// color32 stores them in the 0-255 integer way, but are simpler in the notation
		private Color32 debugColor = Color.magenta;
		#endregion

		#region Payload
		void Awake () {
			Instance = this;

			if(isPresent) {
				DontDestroyOnLoad(gameObject);
			}
		}
		void OnGUI () {
			if(isPresent) {
				// Rebuilt each GUI pass so the panel follows the current screen size, inset MARGIN
				// pixels on every side.
				drawRect = new Rect(MARGIN, MARGIN, Screen.width - MARGIN * 2, Screen.height - MARGIN * 2);
				// Only the background depends on BGTextures; the text is drawn regardless.
				if(BGTextures.Instance) {
					GUI.DrawTexture(drawRect, BGTextures.Instance.debugFillTex);
				}
				GUI.contentColor = debugColor;
				GUI.Label(drawRect, debugString);
			}
		}
		#endregion

		#region Methods
		public void Hide() {
			isPresent = false;
		}

		public void Show() {
			isPresent = true;
		}
		
		public void SetDebugString(string pString) {
			debugString = pString;
		}

		public void AddDebugData(string pString) {
			lineCounter ++;
			// At 25 or more breaks, everything through the first break is cut before appending,
			// holding the count at the cap; lineCounter still counts every call.
			if (CountNewLines() >= MAX_LINES) {
				debugString = debugString.Substring(debugString.IndexOf(NEW_LINE) + NEW_LINE.Length);
				debugString += NEW_LINE + lineCounter + ": " + pString;
			} else {
				debugString += NEW_LINE + lineCounter + ": " + pString;
			}
		}
		
		/// <summary>
		/// Counts NEW_LINE occurrences by cutting the string after each match until none is left;
		/// two lines that each end in a break give 2.
		/// </summary>
		private int CountNewLines() {
			int l_lineCount = 0;
			string l_searchString = debugString;
			int l_index = 0;
			do {
				l_index = l_searchString.IndexOf(NEW_LINE);
				if (l_index != -1) {
					// delete substring including new line data
					if(l_index + NEW_LINE.Length < l_searchString.Length) {
						l_searchString = l_searchString.Substring(l_index + NEW_LINE.Length);
					} else {
						l_searchString = string.Empty;
					}
					l_lineCount ++;
				}
			} while (l_index >= 0);
			return l_lineCount;
		}
		#endregion
	}
}
