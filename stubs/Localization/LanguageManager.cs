// Stand-in for the localization library (LanguageManager): one language file per culture under Resources/Languages, the current language, its texts and textures.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguageManager);

/// <summary>
/// Reads every Resources/Languages/&lt;culture&gt;.txt (lines "key=value", '#' comments, "\n" in a value is a
/// line break). Made on first use and kept across scenes; the starting language is English ("en").
/// </summary>
public class LanguageManager : MonoBehaviour
{
	public const string DefaultLanguage = "en";

	static LanguageManager mInstance;

	public event ChangeLanguageEventHandler OnChangeLanguage;

	string mLanguage = DefaultLanguage;
	List<CultureInfo> mCultures;
	Dictionary<string, Dictionary<string, string>> mTexts;

	public static LanguageManager Instance
	{
		get
		{
			if (mInstance == null)
			{
				GameObject go = new GameObject("LanguageManager");
				DontDestroyOnLoad(go);
				mInstance = go.AddComponent<LanguageManager>();
			}
			return mInstance;
		}
	}

	public static bool HasInstance { get { return mInstance != null; } }

	/// <summary>The current culture name, e.g. "en".</summary>
	public string language { get { return mLanguage; } }

	public List<CultureInfo> AvailableLanguagesCultureInfo
	{
		get { Load(); return mCultures; }
	}

	void OnDestroy()
	{
		mInstance = null;
	}

	public CultureInfo GetCultureInfo(string languageCode)
	{
		return AvailableLanguagesCultureInfo.Find(delegate (CultureInfo c) { return c.Name == languageCode; });
	}

	/// <summary>The text in the current language, else in English, else the key itself.</summary>
	public string GetTextValue(string key)
	{
		return Lookup(key) ?? key;
	}

	/// <summary>The texture whose Resources path the current language gives for the key.</summary>
	public Texture GetTexture(string key)
	{
		return Resources.Load(Lookup(key)) as Texture;
	}

	/// <summary>Switches to a loaded culture and raises OnChangeLanguage.</summary>
	public void ChangeLanguage(string cultureName)
	{
		mLanguage = cultureName;
		if (OnChangeLanguage != null) OnChangeLanguage(this);
	}

	string Lookup(string key)
	{
		Load();
		Dictionary<string, string> texts;
		string value;
		if (mTexts.TryGetValue(mLanguage, out texts) && texts.TryGetValue(key, out value)) return value;
		if (mTexts.TryGetValue(DefaultLanguage, out texts) && texts.TryGetValue(key, out value)) return value;
		return null;
	}

	void Load()
	{
		if (mTexts != null) return;
		mTexts = new Dictionary<string, Dictionary<string, string>>();
		mCultures = new List<CultureInfo>();
		foreach (TextAsset file in Resources.LoadAll<TextAsset>("Languages"))
		{
			CultureInfo culture = CultureInfo.GetCultureInfo(file.name);
			Dictionary<string, string> texts = new Dictionary<string, string>();
			foreach (string raw in file.text.Split('\n'))
			{
				string line = raw.Trim();
				if (line.Length == 0 || line[0] == '#') continue;
				int eq = line.IndexOf('=');
				if (eq <= 0) continue;
				texts[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
			}
			mTexts[culture.Name] = texts;
			mCultures.Add(culture);
		}
	}
}
