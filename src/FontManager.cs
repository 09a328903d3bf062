/*
 * Picks the UI font for a culture string and holds a few fixed text colors, in a component that
 * survives scene loads. Awake starts each copy on defaultFont and records the first one in the
 * static instance field. DetermineCurrentFont stores the choice in currentFont, while
 * GetCorrectFont returns the same choice without storing it. Both check the CJK list before the
 * extended Latin list and fall back to defaultFont when neither matches.
 */
using System.Collections.Generic;
using UnityEngine;

public class FontManager : MonoBehaviour
{
    private static FontManager instance = null;
    private UIFont currentFont;
    private Color defaultColor = new Color32(255, 255, 255, 255);
    private Color headerColor = new Color32(192, 96, 0, 255);
    private Color dropdownSelectedValueColor = new Color32(0, 114, 173, 255);
    private Color bellInstructionColor = new Color32(0, 58, 87, 255);
    [SerializeField]
    public UIFont defaultFont;
    [SerializeField]
    public UIFont cooperBlack;
    [SerializeField]
    public UIFont cooperBlackWhite;
    [SerializeField]
    public UIFont cooperBlackOrange;
    [SerializeField]
    public UIFont cooperBlackBlue;
    [SerializeField]
    public UIFont cjkFont;
    [SerializeField]
    public UIFont extendedLatinFont;

    /// <summary>
    /// Matching is exact string equality, so "zh-CHS" matches but a longer tag such as "ja-JP"
    /// falls through to the default font.
    /// </summary>
    private readonly List<string> cjkFontLanguages = new List<string> { "zh-CHS", "ja", "ko" };

    private readonly List<string> extendedLatinLanguages = new List<string> { "pl", "ru", "tr", "ro", "vi", "hr", "nl-BE", "sk", "no", "pt", "fi" };

    public static FontManager Instance
    {
        get { return instance; }
    }

    public static bool HasInstance
    {
        get { return instance != null; }
    }

    public UIFont CurrentFont
    {
        get { return this.currentFont; }
    }

    public Color DefaultColor
    {
        get { return this.defaultColor; }
    }

    public Color HeaderColor
    {
        get { return this.headerColor; }
    }

    public Color DropdownSelectedValueColor
    {
        get { return this.dropdownSelectedValueColor; }
    }

    public Color BellInstructionColor
    {
        get { return this.bellInstructionColor; }
    }

    private void Awake()
    {
        DontDestroyOnLoad(this);
        currentFont = defaultFont;
        // Only the first Awake fills the static slot; a later copy is still kept across loads with
        // its own currentFont, but Instance never returns it.
        if (!HasInstance)
        {
            instance = this;
        }
    }

    private void Start()
    {
    }

    /// <summary>
    /// Example: "ko" sets cjkFont and returns before the Latin list is read; "en" matches neither
    /// list and resets currentFont to defaultFont.
    /// </summary>
    public void DetermineCurrentFont (string pCultureInfoToString)
    {
        foreach (string s in cjkFontLanguages)
        {
            if (pCultureInfoToString == s)
            {
                this.currentFont = cjkFont;
                return;
            }
        }
        foreach (string s in extendedLatinLanguages)
        {
            if (pCultureInfoToString == s)
            {
                this.currentFont = extendedLatinFont;
                return;
            }
        }
        if (this.currentFont != defaultFont)
        {
            this.currentFont = defaultFont;
        }
    }

    /// <summary>
    /// Uses the same lookup order as DetermineCurrentFont but leaves currentFont unchanged, so a
    /// culture can be queried without switching the active font.
    /// </summary>
    public UIFont GetCorrectFont (string pCultureInfoToString)
    {
        foreach (string s in cjkFontLanguages)
        {
            if (pCultureInfoToString == s)
            {
                return cjkFont;
            }
        }
        foreach (string s in extendedLatinLanguages)
        {
            if (pCultureInfoToString == s)
            {
                return extendedLatinFont;
            }
        }
        return defaultFont;
    }
}
