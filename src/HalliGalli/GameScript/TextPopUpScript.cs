using UnityEngine;

namespace HalliGalli.GameScript
{
	/// <summary>
	/// A short text on the table, such as the "+ 5" of won cards (CardsView.SpawnPopUp), written
	/// on the prefab's TextMesh. Lives under the PopUpContainer, which pauses it.
	/// </summary>
	public class TextPopUpScript : MonoBehaviour
	{
		#region Constants
		/// <summary>
		/// The colour of won cards: the game's green.
		/// </summary>
		public static readonly Color PROFIT_COLOR = new Color(165f / 255f, 226f / 255f, 77f / 255f, 1f);

		/// <summary>
		/// The pop-up floats above a full stack of cards (56 × 0.0123 ≈ 0.69), so no card covers it.
		/// </summary>
		private const float POPUP_HEIGHT = 1.0f;
		/// <summary>
		/// How far (world units, along the text's up) and how long (seconds) UpAndAway floats.
		/// </summary>
		private const float FLOAT_DISTANCE = 0.75f;
		private const float FLOAT_DURATION = 1.0f;
		#endregion

		#region Enums
		public enum PopUpBehaviour
		{
			/// <summary>
			/// Floats up while it fades out, then is gone.
			/// </summary>
			UpAndAway
		}
		#endregion

		#region Private Variables
		private TextMesh textMesh;
		private Color color;
		private Vector3 startPosition;
		/// <summary>
		/// Seconds since the float began; negative during the delay.
		/// </summary>
		private float floatTime;
		private bool isPaused = false;
		#endregion

		#region Unity standard methods
		private void Update()
		{
			if (isPaused)
			{
				return;
			}

			floatTime += Time.deltaTime;
			if (floatTime < 0)
			{
				return;
			}

			float l_progress = Mathf.Clamp01(floatTime / FLOAT_DURATION);
			transform.position = startPosition + transform.up * (FLOAT_DISTANCE * l_progress);
			textMesh.color = new Color(color.r, color.g, color.b, color.a * (1f - l_progress));

			if (l_progress >= 1f)
			{
				Destroy(gameObject);
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Shows pText in pColor at pPosition, turned like the card counter of the seat (pRotation is
		/// the seat's pile rotation), and starts its behaviour (UpAndAway is the only one) after
		/// pDelay seconds.
		/// </summary>
		public void Init(Vector3 pPosition, Quaternion pRotation, string pText, Color pColor, PopUpBehaviour pBehaviour, float pDelay)
		{
			textMesh = GetComponentInChildren<TextMesh>();
			textMesh.text = pText;
			textMesh.color = pColor;
			color = pColor;
			floatTime = -pDelay;

			// Lies flat as instantiated and faces the seat the same way the card counter text does
			// (CardsView.Start: the pile's yaw - 90).
			transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x, pRotation.eulerAngles.y - 90, transform.rotation.eulerAngles.z);
			startPosition = new Vector3(pPosition.x, POPUP_HEIGHT, pPosition.z);
			transform.position = startPosition;
		}

		public void Pause()
		{
			isPaused = true;
		}

		public void Unpause()
		{
			isPaused = false;
		}
		#endregion
	}
}
