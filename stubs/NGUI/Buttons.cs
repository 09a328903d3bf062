// Stand-in for NGUI: UIButton, UIImageButton and UIToggle, which keep their state.
using UnityEngine;

/// <summary>Button; the scripts call its OnPress/OnHover, and nothing reads the state back, so it keeps none.</summary>
public class UIButton : MonoBehaviour
{
	public void OnPress(bool isPressed) { }
	public void OnHover(bool isOver) { }
}

/// <summary>Button with images; disabling it also disables its collider, so it can't be clicked.</summary>
public class UIImageButton : MonoBehaviour
{
	public bool isEnabled
	{
		set
		{
			Collider c = GetComponent<Collider>();
			if (c != null) c.enabled = value;
		}
	}
}

/// <summary>Check box / radio button; only its radio group number is kept (the scripts only set it).</summary>
public class UIToggle : MonoBehaviour
{
	public int group;
}
