/*
 * Raises MouseDown with an empty EventArgs when Unity reports a click on this object's collider;
 * with no subscriber nothing happens.
 */
using UnityEngine;
using System;

namespace HalliGalli.GameScript
{
	public class PauseButton : MonoBehaviour
	{		
		public PauseButton ()
		{
			
		}
		
		private void OnMouseDown ()
		{
			OnMouseDown_Handler (this, new EventArgs ());
		}
		
		#region MouseDownHandler
		
		public delegate void MouseDownHandler (object sender, System.EventArgs data);
		public event MouseDownHandler MouseDown;
		private void OnMouseDown_Handler (object sender, System.EventArgs data)
		{
			if (MouseDown != null)
				MouseDown (this, data);
		}
		
		#endregion
	}
}
