/*
 * Holds build-wide version and store data in static fields and exposes them through read-only
 * static properties. Awake picks the purchase link from the configured store, and
 * DontDestroyOnLoad keeps this object alive across scene loads. Version builds a display string
 * from the platform and version number, then appends labels for a free build or the Tweak store.
 */
using System;
using System.Xml.Serialization;

using UnityEngine;

using Debug = UnityEngine.Debug;

namespace Assets.Scenes.Core.Script
{
    public class VersionManager : MonoBehaviour
    {
        #region Defines Tweak
		public enum GameVersion
		{
			none = 0,
			demoVersion = 1,
			fullVersion = 2,
			freeVersion = 3
		}

		public enum Stores
		{
			none = 0,
			GooglePlay = 1,
			WindowsStore = 2,
			Amazon = 3,
			SamsungStore = 4,
			LenovoAura = 5,
			LenovoAndroid = 6,
            Tweak = 7
		};
		#endregion

		#region labels
		public const string FREE_LABEL = " FREE";
		public const string TWEAK_LABEL = " Tweak";
		#endregion

		#region Variables

		private static GameVersion gameVersion = GameVersion.freeVersion;
		
		private static Stores currentStore = Stores.GooglePlay;

      	/// <summary>
      	/// A separate code kept alongside the dotted version number. The Version string does not
      	/// include it.
      	/// </summary>
      	private static string versionCode = "5";

        private static string versionNumber = "1.3.1.0";

		private static string buyURL = string.Empty;

        private static string platform = "an";
        #endregion

        #region Private Functions
        void Awake()
		{
			DontDestroyOnLoad(this);

			// Stores without a branch here (none, the two Lenovo entries and Tweak) keep buyURL
			// empty.
			if(currentStore == Stores.GooglePlay)
				buyURL = "http://play.google.com/store/apps/details?id=nl.talbelio.halligalli";
			else if(currentStore == Stores.Amazon)
				buyURL = "http://www.amazon.com/gp/mas/dl/android?asin=B00IINUJ6G";
			else if(currentStore == Stores.SamsungStore)
				buyURL = "samsungapps://ProductDetail/nl.talbelio.halligalli";
			else if(currentStore == Stores.WindowsStore)
				buyURL = string.Empty;
		}
		#endregion

		#region Public Functions

        public static GameVersion CurrentGameVersion { get { return gameVersion; } }

		public static Stores CurrentStore
		{
			get { return currentStore; }
		}

        public static string Platform { get { return platform; } }

        public static string VersionNumber { get { return versionNumber; } }

        public static string VersionCode { get { return versionCode; } }

        public static string Version
        {
            get
            {
                string lVersion = string.Empty;
                lVersion = platform + " " + versionNumber;

                if (gameVersion == GameVersion.freeVersion)
                {
                    lVersion += FREE_LABEL;
                }

                if (currentStore == Stores.Tweak)
                {
                    lVersion += TWEAK_LABEL;
                }

                return lVersion;
            }
        }

		public static string BuyURL
		{
			get { return buyURL; }
		}

		/// <summary>
		/// Opens whatever buyURL holds, so before any Awake has run this passes an empty string.
		/// </summary>
		public static void GoToStore() {
			Application.OpenURL(buyURL);
		}
		#endregion

	}
}
