/*
 * Places and shows per-player win, lose and arrow markers under a UI object. Awake finds the three
 * children named "win", "lose" and "arrow" and hides them all. Setting ID then moves and rotates
 * the win and lose sprites to suit one of four seats. ShowWin switches the arrow on or off. The ID
 * setter reads the fields filled in Awake, so ID must be set only after Awake has run.
 */
using UnityEngine;
using HalliGalli.CoreScript;

namespace HalliGalli.MenuScript
{
	public class PlayerFeedback : MonoBehaviour
	{
		private GameObject winFeedback;
		private GameObject loseFeedback;
		private GameObject arrow;

		/// <summary>
		/// -1 means no seat yet; a value outside 0 to 3 is stored, but the sprites are not moved.
		/// </summary>
		private int id = -1;
		public int ID {
			get {
				return id;

			} set {
				id = value;
				// Turns UI units into screen pixels. For example, a 1080-pixel camera over a
				// 720-high root gives 1.5, so a 100-wide sprite is offset by 50 * 1.5 = 75.
				float pixelSizeAdjustment = (float)Core.gameController.winCamera.pixelHeight / NGUITools.FindInParents<UIRoot>(gameObject).activeHeight;
				// The offset signs give each seat its own corner: 0 is (+x, -y), 1 is (-x, -y), 2
				// is (-x, +y) and 3 is (+x, +y). The lose sprite is always turned 90 degrees past
				// the win sprite.
				switch(id) {
				case 0:
					winFeedback.GetComponent<UIAnchor>().pixelOffset = new Vector2(winFeedback.GetComponent<UISprite>().width / 2 * pixelSizeAdjustment, -winFeedback.GetComponent<UISprite>().height / 2 * pixelSizeAdjustment);
					loseFeedback.GetComponent<UIAnchor>().pixelOffset = new Vector2(loseFeedback.GetComponent<UISprite>().width / 2 * pixelSizeAdjustment, -loseFeedback.GetComponent<UISprite>().height / 2 * pixelSizeAdjustment);
					winFeedback.transform.rotation = Quaternion.Euler(0, 0, 180);
					loseFeedback.transform.rotation = Quaternion.Euler(0, 0, 270);

					break;
				case 1:
					winFeedback.GetComponent<UIAnchor>().pixelOffset = new Vector2(-winFeedback.GetComponent<UISprite>().width / 2 * pixelSizeAdjustment, -winFeedback.GetComponent<UISprite>().height / 2 * pixelSizeAdjustment);
					loseFeedback.GetComponent<UIAnchor>().pixelOffset = new Vector2(-loseFeedback.GetComponent<UISprite>().width / 2 * pixelSizeAdjustment, -loseFeedback.GetComponent<UISprite>().height / 2 * pixelSizeAdjustment);
					winFeedback.transform.rotation = Quaternion.Euler(0, 0, 90);
					loseFeedback.transform.rotation = Quaternion.Euler(0, 0, 180	);
					break;

				case 2:
					winFeedback.GetComponent<UIAnchor>().pixelOffset = new Vector2(-winFeedback.GetComponent<UISprite>().width / 2 * pixelSizeAdjustment, winFeedback.GetComponent<UISprite>().height / 2 * pixelSizeAdjustment);
					loseFeedback.GetComponent<UIAnchor>().pixelOffset = new Vector2(-loseFeedback.GetComponent<UISprite>().width / 2 * pixelSizeAdjustment, loseFeedback.GetComponent<UISprite>().height / 2 * pixelSizeAdjustment);
					winFeedback.transform.rotation = Quaternion.Euler(0, 0, 0);
					loseFeedback.transform.rotation = Quaternion.Euler(0, 0, 90);
					break;

				case 3:
					winFeedback.GetComponent<UIAnchor>().pixelOffset = new Vector2(winFeedback.GetComponent<UISprite>().width / 2 * pixelSizeAdjustment, winFeedback.GetComponent<UISprite>().height / 2 * pixelSizeAdjustment);
					loseFeedback.GetComponent<UIAnchor>().pixelOffset = new Vector2(loseFeedback.GetComponent<UISprite>().width / 2 * pixelSizeAdjustment, loseFeedback.GetComponent<UISprite>().height / 2 * pixelSizeAdjustment);
					winFeedback.transform.rotation = Quaternion.Euler(0, 0, 270);
					loseFeedback.transform.rotation = Quaternion.Euler(0, 0, 0);
					break;
				}

			}

		}

		// Use this for initialization
		void Awake ()
		{
			// Each child must exist, or reading .gameObject from a missing one throws.
			winFeedback = transform.FindChild("win").gameObject;
			loseFeedback = transform.FindChild("lose").gameObject;
			arrow = transform.FindChild("arrow").gameObject;

			NGUITools.SetActive(winFeedback, false);
			NGUITools.SetActive(loseFeedback, false);
			NGUITools.SetActive(arrow, false);
        }

		public void ShowWin(bool pHasWon)
		{
			// Only the arrow changes here.
			if(pHasWon)
			{
				NGUITools.SetActive(arrow, true);
			} else
			{
				NGUITools.SetActive(arrow, false);
			}
		}
	}
}
