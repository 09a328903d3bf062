using UnityEngine;

namespace HalliGalli.CoreScript
{
    /// <summary>
    /// Holds the shared controllers every scene reaches. It sits first on the persistent "Core"
    /// object of the first scene, next to GameController, SceneController, SoundController and
    /// PreferenceController, so its Awake fills the statics before any other script reads them.
    /// </summary>
    public class Core : MonoBehaviour
    {
        #region Shared controllers:
        public static GameController gameController;
        public static SceneController sceneController;
        public static SoundController soundController;
        public static PreferenceController preferenceController;
        public static AdController adController;
        public static int timesPlayed;
        #endregion

        #region MonoBehaviour implementation:
        private void Awake() {
            gameController = GetComponent<GameController>();
            sceneController = GetComponent<SceneController>();
            soundController = GetComponent<SoundController>();
            preferenceController = GetComponent<PreferenceController>();
            adController = new AdController();
            // PreferenceController reads PlayerPrefs directly, so it needs no set-up first.
            timesPlayed = preferenceController.TimesPlayed;

            DontDestroyOnLoad(gameObject);
        }
        #endregion
    }
}
