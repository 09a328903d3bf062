// Stand-in for the localization library (LocalizeWidget): shows its UILabel's key in the current language.
using UnityEngine;

/// <summary>
/// The key is the label's text at Awake. Whenever someone else writes a new text into the label
/// (a dropdown showing its selected item), that text becomes the key. Follows LanguageManager.OnChangeLanguage.
/// </summary>
public class LocalizeWidget : MonoBehaviour
{
	UILabel mLabel;
	string key, mShown;

	void Awake()
	{
		mLabel = GetComponent<UILabel>();
		LanguageManager.Instance.OnChangeLanguage += OnChangeLanguage;
		Localize();
	}

	void LateUpdate()
	{
		if (mLabel.text != mShown) Localize();
	}

	void OnDestroy()
	{
		if (LanguageManager.HasInstance) LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
	}

	void OnChangeLanguage(LanguageManager thisLanguageManager)
	{
		Localize();
	}

	void Localize()
	{
		string text = mLabel.text;
		if (text != mShown) key = text;
		mShown = LanguageManager.Instance.GetTextValue(key);
		mLabel.text = mShown;
	}
}
