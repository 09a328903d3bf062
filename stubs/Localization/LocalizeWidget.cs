// Stand-in for the localization library (LocalizeWidget): shows its UILabel's key in the current language.
using UnityEngine;

/// <summary>
/// The key is the `key` field when set, else the label's text at Awake. Whenever someone else writes a
/// new text into the label (a dropdown showing its selected item), that text becomes the key.
/// Follows LanguageManager.OnChangeLanguage.
/// </summary>
public class LocalizeWidget : MonoBehaviour
{
	public string key;

	UILabel mLabel;
	string mShown;

	void Awake()
	{
		mLabel = GetComponent<UILabel>();
		LanguageManager.Instance.OnChangeLanguage += OnChangeLanguage;
		Localize();
	}

	void Start()
	{
		Localize();
	}

	void LateUpdate()
	{
		if (mLabel != null && mLabel.text != mShown) Localize();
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
		if (mLabel == null) return;
		string text = mLabel.text;
		if (mShown == null ? string.IsNullOrEmpty(key) : text != mShown) key = text;
		if (string.IsNullOrEmpty(key)) { mShown = text; return; }
		mShown = LanguageManager.Instance.GetTextValue(key);
		mLabel.text = mShown;
	}
}
