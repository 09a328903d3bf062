// Stand-in for NGUI: UIButton, UIImageButton and UIToggle, which keep their state.
using UnityEngine;

/// <summary>Button that remembers whether it is pressed and hovered (also called directly by the scripts).</summary>
public class UIButton : MonoBehaviour
{
	public bool isPressed;
	public bool isHovered;

	public void OnPress(bool isPressed) { this.isPressed = isPressed; }
	public void OnHover(bool isOver) { isHovered = isOver; }
}

/// <summary>Button with images; disabling it also disables its collider, so it can't be clicked.</summary>
public class UIImageButton : MonoBehaviour
{
	bool mEnabled = true;

	public bool isEnabled
	{
		get { return mEnabled; }
		set
		{
			mEnabled = value;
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
