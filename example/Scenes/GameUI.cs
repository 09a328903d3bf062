/*
 * Builds the Game scene's NGUI screens as GameObject trees through the Build helpers: player
 * selection, the result screen, the pause overlay and the HUD. Each public method takes the UIRoot
 * object to build under, creates a named panel, fills it with sprites, labels and buttons, and
 * mostly adds the panel's script component after its children. Seat and Anchor are shared helpers.
 * Anchor returns the new UIAnchor so a caller can also set its pixelOffset. Hud is the only
 * builder that hands something back: the bell hint labels, in a fixed order.
 */
using UnityEngine;
using HalliGalli.GameScript;
using HalliGalli.MenuScript;
using HalliGalli.PlayerSelectScript;

namespace Example.Scenes
{
	/// <summary>
	/// The Game scene's NGUI parts: player selection, the result screen, the pause
	/// overlay and the HUD, each under its own UIRoot and camera, away from the table's column.
	/// </summary>
	public static class GameUI
	{
		#region player selection
		/// <summary>PlayerSelectPanel with PlayersScreen, then Player1..4 with PlayerPanel (Start in that order).</summary>
		public static void PlayerSelect(GameObject pRoot)
		{
			GameObject go = Build.Panel("PlayerSelectPanel", pRoot);
			go.AddComponent<PlayersScreen>();

			// "PlayButton" holds the first "Enabled" and "Disabled" of the panel.
			GameObject play = Build.Clickable(go, "PlayButton", 220, 90);
			play.AddComponent<UIButton>();
			Build.Label(Build.Sprite(play, "Enabled", 220, 90).gameObject, "Label", "Game.PlayerSelect.Play", true);
			Build.Label(Build.Sprite(play, "Disabled", 220, 90).gameObject, "Label", "Game.PlayerSelect.PlayDisabled", true);
			Build.Texture(go, "Sunburst", 400, 400, 0, 0);

			Build.Button(go, "BackButton", "Game.PlayerSelect.Back", 200, 60, -530, 0);

			GameObject buy = Build.Sprite(go, "SinglePlayerBuy", 500, 160, 0, -150).gameObject;
			Build.Label(buy, "Label", "Game.PlayerSelect.BuyText", true, 0, 40);
			Build.Button(buy, "BuyButton", "Game.PlayerSelect.Buy", 200, 60, 0, -30);

			Build.Header(go, "Game.PlayerSelect.Title", 300);

			// Seats get the IDs 1 to 4, which become the "Player1".."Player4" object names and
			// each PlayerPanel's playerID.
			for (int i = 1; i <= 4; i++)
			{
				Seat(go, i);
			}
		}

		/// <summary>One seat: the join button and the selection boxes are anchored bottom-left (PlayersScreen
		/// writes absolute screen positions into their pixel offsets).</summary>
		static void Seat(GameObject pParent, int pPlayerID)
		{
			GameObject seat = Build.Obj("Player" + pPlayerID, pParent);
			seat.AddComponent<PlayerPanel>().playerID = pPlayerID;

			GameObject human = Build.Sprite(seat, "HumanPlayer", 240, 100).gameObject;
			Anchor(human, UIAnchor.Side.BottomLeft);
			Build.WidgetCollider(human, 240, 100).AddComponent<UIButton>();
			Build.Label(human, "Label", "Game.PlayerSelect.Human", true);
			Build.Texture(human, "PersonalSunburst", 200, 200).gameObject.AddComponent<SunBurst>();

			GameObject selection = Build.Sprite(seat, "SelectionHuman", 280, 150).gameObject;
			Anchor(selection, UIAnchor.Side.BottomLeft);
			// Each channel is 189/255, about 0.74, a light grey. Alpha 0 leaves the tint invisible
			// until something sets it.
			Build.Sprite(selection, "PlayerColor", 280, 150).color = new Color(189 / 255f, 189 / 255f, 189 / 255f, 0);
			Build.Label(selection, "Label", "Game.PlayerSelect.Human", true, 0, 40);
			GameObject cancel = Build.Clickable(selection, "CancelButton", 120, 50, 0, -10);
			cancel.AddComponent<UIButton>();
			Build.Label(cancel, "Label", "Game.PlayerSelect.Cancel", true);
			string[] colours = { "PlayerColorRed", "PlayerColorGreen", "PlayerColorBlue", "PlayerColorPurple" };
			for (int c = 0; c < colours.Length; c++)
			{
				// Swatch c sits at x = -90 + 60c, so the four colours land at -90, -30, 30 and 90,
				// all at y -55.
				Build.Clickable(selection, colours[c], 40, 40, -90 + 60 * c, -55).AddComponent<UIImageButton>();
			}
			// The selected-colour frame starts at x -90, over the first swatch, red. It is 48 x 48
			// so it surrounds the 40 x 40 swatch.
			Build.Sprite(selection, "PlayerColorSelected", 48, 48, -90, -55);

			GameObject computer = Build.Sprite(seat, "SelectionComputer", 280, 150).gameObject;
			Anchor(computer, UIAnchor.Side.BottomLeft);
			Build.Label(computer, "Label", "Game.PlayerSelect.Computer", true, 0, 40);
			string[] levels = { "Game.PlayerSelect.Easy", "Game.PlayerSelect.Normal", "Game.PlayerSelect.Hard" };
			for (int l = 0; l < 3; l++)
			{
				// The buttons are named AILevel1..AILevel3 and sit at x -90, 0 and 90. Index l
				// matches levels[l]: Easy, Normal, Hard.
				Build.Button(computer, "AILevel" + (l + 1), levels[l], 80, 40, -90 + 90 * l, -40).AddComponent<UIToggle>();
			}
			// The computer join button is made last in the seat, also anchored bottom-left like
			// the other seat pieces.
			Anchor(Build.Button(seat, "ComputerPlayer", "Game.PlayerSelect.Computer", 200, 50, 0, 0), UIAnchor.Side.BottomLeft);
		}

		/// <summary>A UIAnchor on that side of the screen of its UIRoot's camera (UIAnchor finds that camera).</summary>
		static UIAnchor Anchor(GameObject pObject, UIAnchor.Side pSide)
		{
			UIAnchor anchor = pObject.AddComponent<UIAnchor>();
			anchor.side = pSide;
			return anchor;
		}
		#endregion

		#region result screen
		/// <summary>WonPanel with PlayerWonPanel, the seat feedbacks, and the two scene-wide particle objects.</summary>
		public static void Won(GameObject pRoot)
		{
			GameObject go = Build.Panel("WonPanel", pRoot);

			Build.Label(Build.Obj("Header", go, 0, 260), "Label", "Game.Result.Header", true);
			Build.Label(Build.Obj("HeaderLost", go, 0, 260), "Label", "Game.Result.HeaderLost", true);
			GameObject player = Build.Obj("Player", go, 0, 170);
			Build.Label(player, "Label", "Game.Result.Winner", true);
			Build.Label(player, "LabelLost", "Game.Result.LabelLost", true);

			// The 900 x 900 sunburst sits under its own panel, created with a 1280 x 720 Vector4,
			// instead of directly under WonPanel.
			GameObject clip = Build.Panel("SunBurstClipPanel", go, 0, 0, new Vector4(0, 0, 1280, 720));
			Build.Texture(clip, "SunBurst", 900, 900).gameObject.AddComponent<SunBurst>();
			Build.Sprite(go, "Star_Left", 80, 80, -200, 120).gameObject.AddComponent<PlayerWon_Stars>();
			Build.Sprite(go, "Star_Front", 100, 100, 0, 140).gameObject.AddComponent<PlayerWon_Stars>();
			Build.Sprite(go, "Star_Right", 80, 80, 200, 120).gameObject.AddComponent<PlayerWon_Stars>();
			Build.Sprite(go, "PlayerCrown", 120, 90, 90, 111);

			Anchor(Build.Sprite(go, "Corner_PlayerWon", 200, 200).gameObject, UIAnchor.Side.TopLeft);
			Anchor(Build.Texture(go, "CornerSunburst", 500, 500).gameObject, UIAnchor.Side.TopLeft);

			Build.Button(go, "RestartButton", "Game.Result.Restart", 220, 70, -150, -200);
			Build.Button(go, "QuitButton", "Game.Result.Quit", 220, 70, 150, -200);
			Build.Button(go, "BuyButton", "Game.Result.Buy", 200, 60, 0, -290);

			UIAnchor.Side[] sides = { UIAnchor.Side.TopLeft, UIAnchor.Side.TopRight, UIAnchor.Side.BottomRight, UIAnchor.Side.BottomLeft };
			// Feedback i uses sides[i]: P1 top-left, P2 top-right, P3 bottom-right, P4
			// bottom-left. Its win and lose sprites share that corner; the arrow gets no anchor.
			for (int i = 0; i < 4; i++)
			{
				GameObject feedback = Build.Obj("P" + (i + 1) + "_feedback", go);
				Anchor(Build.Sprite(feedback, "win", 120, 120).gameObject, sides[i]);
				Anchor(Build.Sprite(feedback, "lose", 120, 120).gameObject, sides[i]);
				Build.Sprite(feedback, "arrow", 60, 60);
				feedback.AddComponent<PlayerFeedback>();
			}

			// PlayerWonPanel is added only after the headers, stars, buttons and all four feedback
			// objects exist.
			go.AddComponent<PlayerWonPanel>();

			// Both particle groups hang from pRoot, not from WonPanel, so they are siblings of the
			// panel rather than its children.
			GameObject fire = Build.Obj("PlayerWon", pRoot, 0, 100);
			Build.Particles(Build.Obj("BellParticles", fire));
			GameObject fruits = Build.Obj("Particles_WinScreen_Fruit", pRoot);
			foreach (string fruit in new string[] { "Won_Bananas", "Won_Grapes", "Won_Plums", "Won_Strawberries" })
			{
				Build.Particles(Build.Obj(fruit, fruits));
			}
		}
		#endregion

		#region pause
		/// <summary>PausePanel with PauseGamePanel: Resume and Quit anchored (their offsets follow Restart), two volume sliders.</summary>
		public static void Pause(GameObject pRoot)
		{
			GameObject go = Build.Panel("PausePanel", pRoot);

			Build.Label(Build.Obj("Header", go, 0, 290), "Label", "Game.Pause.Title", true);

			// The pixelOffset repeats the button's own y (160), so the centre anchor keeps it
			// where it was placed. Quit does the same with -50, and the unanchored Restart stays
			// between them at 55.
			Anchor(Build.Button(go, "ResumeButton", "Game.Pause.Resume", 260, 70, 0, 160), UIAnchor.Side.Center).pixelOffset = new Vector2(0, 160);
			Build.Button(go, "RestartButton", "Game.Pause.Restart", 260, 70, 0, 55);
			Anchor(Build.Button(go, "QuitButton", "Game.Pause.Quit", 260, 70, 0, -50), UIAnchor.Side.Center).pixelOffset = new Vector2(0, -50);
			// The close button is passed null instead of a localization key.
			Build.Button(go, "CloseButton", null, 60, 60, 420, 260);

			Build.Label(go, "MusicTitle", "Game.Pause.Music", true, -300, -160);
			Build.Slider(go, "MusicVolumeSlider", "Music", -150, -160);
			Build.Label(go, "EffectsTitle", "Game.Pause.Effects", true, -300, -240);
			Build.Slider(go, "SoundFXVolumeSlider", "Effects", -150, -240);

			go.AddComponent<PauseGamePanel>();
		}
		#endregion

		#region HUD
		/// <summary>
		/// The HUD seen through "UICamera": the pause button (Unity's OnMouseDown) and the two bell hints,
		/// inactive at the start. Returns the hints' labels: right TopText, BotText, wrong TopText, BotText.
		/// </summary>
		public static UILabel[] Hud(GameObject pRoot)
		{
			GameObject go = Build.Panel("HUD", pRoot);
			Build.Clickable(go, "PauseButton", 80, 80, 590, 0).AddComponent<PauseButton>();

			string[] kinds = { "Right", "Wrong" };
			// Hint i fills slots 2i and 2i+1. "Right" gets 0 (TopText) and 1 (BotText); "Wrong"
			// gets 2 and 3. This gives the order promised in the summary.
			UILabel[] labels = new UILabel[4];
			for (int i = 0; i < 2; i++)
			{
				GameObject hint = Build.Obj("BellInstructions" + kinds[i], go, 0, -250);
				// The keys are assembled from the kind: for "Right" they are "Game.Bell.RightRing"
				// and "Game.Bell.RightRing.Hint".
				labels[2 * i] = Build.Label(hint, "TopText", "Game.Bell." + kinds[i] + "Ring", true, 0, 25);
				labels[2 * i + 1] = Build.Label(hint, "BotText", "Game.Bell." + kinds[i] + "Ring.Hint", true, 0, -25);
				// The hint is switched off only after both its labels exist, so the returned
				// labels belong to inactive objects.
				hint.SetActive(false);
			}
			return labels;
		}
		#endregion
	}
}
