using UnityEngine;

namespace HalliGalli.CoreScript
{
    /// <summary>
    /// Plays the sound effects (one clip per SoundEffect under Resources/Sounds, named after the
    /// value) at the effects volume, and loops the music at the music volume.
    /// </summary>
    public class SoundController : MonoBehaviour
    {
        public enum SoundEffect
        {
            MenuBackButton,
            MenuSwitchPanel,
            MenuButtonClick,
            InstructionsSwipe,
            GameOpenPauseMenu,
            GameClosePauseMenu,
            GameCongratulations,
            GameBellRinging,
            GameBellMistake,
            GameCardFlick,
            GameCardsCollect,
            PlayerSelectStartButton,
            PlayerSelectSelectColor,
            PlayerSelectSelectDifficulty,
            PlayerSelectPlayerSelect
        }

        private const string SOUNDS_FOLDER = "Sounds/";
        private const string MUSIC_CLIP = "Music";

        private AudioSource musicSource;

        #region Properties:
        /// <summary>
        /// Set by PreferenceController; the playing music follows at once.
        /// </summary>
        public float MusicVolume {
            set { musicSource.volume = value; }
        }
        #endregion

        #region MonoBehaviour implementation:
        private void Start() {
            musicSource = gameObject.AddComponent<AudioSource>();
            musicSource.clip = Resources.Load(SOUNDS_FOLDER + MUSIC_CLIP) as AudioClip;
            musicSource.loop = true;
            musicSource.volume = Core.preferenceController.MusicVolume;
            musicSource.Play();
        }
        #endregion

        #region Methods:
        /// <summary>
        /// Plays the clip of pEffect once at the effects volume (TempClip plays nothing at volume 0).
        /// </summary>
        public void playSoundEffect(SoundEffect pEffect) {
            AudioClip lClip = Resources.Load(SOUNDS_FOLDER + pEffect.ToString()) as AudioClip;
            TempClip.PlayClipAtPoint(lClip, transform.position, Core.preferenceController.SFXVolume);
        }
        #endregion
    }
}
