using UnityEngine;

namespace HalliGalli.CoreScript
{
    /// <summary>
    /// The player's settings, each kept in PlayerPrefs. Setting one also applies it: the music
    /// volume reaches the SoundController (which reads the effects volume at each effect), the
    /// language switches LanguageManager and FontManager, and TimesPlayed updates Core.timesPlayed.
    /// </summary>
    public class PreferenceController : MonoBehaviour
    {
        #region PlayerPrefs keys:
        private const string MUSIC_VOLUME_KEY = "MusicVolume";
        private const string SFX_VOLUME_KEY = "SFXVolume";
        private const string LANGUAGE_KEY = "Language";
        private const string RESOLUTION_WIDTH_KEY = "ResolutionWidth";
        private const string RESOLUTION_HEIGHT_KEY = "ResolutionHeight";
        private const string GRAPHIC_QUALITY_KEY = "GraphicQuality";
        private const string TIMES_PLAYED_KEY = "TimesPlayed";
        #endregion

        private const float DEFAULT_VOLUME = 1f;
        private const int DEFAULT_GRAPHIC_QUALITY = 0;

        #region Properties:
        public float MusicVolume {
            get { return PlayerPrefs.GetFloat(MUSIC_VOLUME_KEY, DEFAULT_VOLUME); }
            set {
                PlayerPrefs.SetFloat(MUSIC_VOLUME_KEY, value);
                Core.soundController.MusicVolume = value;
            }
        }

        public float SFXVolume {
            get { return PlayerPrefs.GetFloat(SFX_VOLUME_KEY, DEFAULT_VOLUME); }
            set { PlayerPrefs.SetFloat(SFX_VOLUME_KEY, value); }
        }

        /// <summary>
        /// Culture name (e.g. "nl-BE"), empty when none was chosen. Setting it switches the font
        /// and the language before returning, so labels updated right after see both.
        /// </summary>
        public string Language {
            get { return PlayerPrefs.GetString(LANGUAGE_KEY, string.Empty); }
            set {
                PlayerPrefs.SetString(LANGUAGE_KEY, value);
                ApplyLanguage(value);
            }
        }

        /// <summary>
        /// x = width, y = height; the screen size until one is chosen.
        /// </summary>
        public Vector2 Resolution {
            get {
                return new Vector2(PlayerPrefs.GetInt(RESOLUTION_WIDTH_KEY, Screen.width),
                                   PlayerPrefs.GetInt(RESOLUTION_HEIGHT_KEY, Screen.height));
            }
            set {
                PlayerPrefs.SetInt(RESOLUTION_WIDTH_KEY, (int)value.x);
                PlayerPrefs.SetInt(RESOLUTION_HEIGHT_KEY, (int)value.y);
            }
        }

        /// <summary>
        /// Index of the quality level (0 = fastest).
        /// </summary>
        public int GraphicQuality {
            get { return PlayerPrefs.GetInt(GRAPHIC_QUALITY_KEY, DEFAULT_GRAPHIC_QUALITY); }
            set { PlayerPrefs.SetInt(GRAPHIC_QUALITY_KEY, value); }
        }

        public int TimesPlayed {
            get { return PlayerPrefs.GetInt(TIMES_PLAYED_KEY, 0); }
            set {
                PlayerPrefs.SetInt(TIMES_PLAYED_KEY, value);
                Core.timesPlayed = value;
            }
        }
        #endregion

        #region MonoBehaviour implementation:
        private void Start() {
            // The stored language, if any, is applied once the language and font managers exist.
            string lLanguage = Language;
            if (!string.IsNullOrEmpty(lLanguage)) {
                ApplyLanguage(lLanguage);
            }
        }
        #endregion

        #region Methods:
        /// <summary>
        /// The font goes first, so the OnChangeLanguage listeners already find the new font.
        /// </summary>
        private void ApplyLanguage(string pCultureName) {
            FontManager.Instance.DetermineCurrentFont(pCultureName);
            LanguageManager.Instance.ChangeLanguage(pCultureName);
        }
        #endregion
    }
}
