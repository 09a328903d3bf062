using UnityEngine;

namespace HalliGalli.GameScript
{
	/// <summary>
	/// A singleton that holds popups. Needs to be attached to a game object.
	/// </summary>
	public class PopUpContainer : MonoBehaviour
	{
		/// <summary>
		/// Set in Awake, so Instance is null until this component has woken, and the last container
		/// to wake replaces any earlier one.
		/// </summary>
		private static PopUpContainer instance;
		
		public static PopUpContainer Instance
		{
			get
			{
				return instance;
			}
		}
	
		private void Awake(){
			instance = this;
		}
		
		/// <summary>
		/// Pauses all popups.
		/// </summary>
		public void Pause()
		{
			// Only children carrying a TextPopUpScript are paused, and other children are left as
			// they are.
			foreach (Transform child in gameObject.transform)
			{
				//we pause all PopUps (scale-out animation needs to be paused for it)
				if (child.gameObject.GetComponent<TextPopUpScript>() != null)
				{
					child.gameObject.GetComponent<TextPopUpScript>().Pause();	
				}
			}
		}
		
		/// <summary>
		/// Unpauses the pop ups.
		/// </summary>
		public void Unpause()
		{
			foreach (Transform child in gameObject.transform)
			{
				//we unpause all PopUps
				if (child.gameObject.GetComponent<TextPopUpScript>() != null)
				{
					child.gameObject.GetComponent<TextPopUpScript>().Unpause();	
				}
			}
		}
		
		/// <summary>
		/// Resets the popups.
		/// </summary>
		public void Reset(){
			
			// Counts down so every index stays valid. Destroy takes effect at the end of the
			// frame, so childCount does not shrink inside the loop.
			for (int i = gameObject.transform.childCount - 1; i >= 0; i--)
			{
				Destroy(gameObject.transform.GetChild(i).gameObject);
			}	
		}
	}
}
