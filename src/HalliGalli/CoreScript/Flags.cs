namespace HalliGalli.CoreScript {
    /// <summary>
    /// Build settings of this version of the game. Only IsDebug changes at run time (the Tweak
    /// settings file can turn it on).
    /// </summary>
    public static class Flags {
        #region Getters/Setters
        /// <summary>
        /// Debug overlays: card lists, per-card labels. Off unless switched on.
        /// </summary>
        public static bool IsDebug { get; set; }

        /// <summary>
        /// The mouse drives the game's touches (TouchScript MouseInput).
        /// </summary>
        public static bool UseMouseInGame {
            get { return true; }
        }

        /// <summary>
        /// Draw the touch points in the game (TouchScript TouchDebugger).
        /// </summary>
        public static bool ShowInGameTouchVisuals {
            get { return false; }
        }

        /// <summary>
        /// Offer only English in the settings menu.
        /// </summary>
        public static bool EnglishOnly {
            get { return false; }
        }

        /// <summary>
        /// Hide the quit button of the main menu (for platforms without quitting).
        /// </summary>
        public static bool HideQuitButton {
            get { return false; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Whether the language with this culture name may be picked in the settings menu. This
        /// build holds back none of the languages the game ships.
        /// </summary>
        public static bool IsLanguageAllowed(string pCultureName) {
            return true;
        }
        #endregion
    }
}
