using UnityEngine;
using System;
using System.Collections.Generic;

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

        private Dictionary<SoundEffect, AudioClip> clips = new Dictionary<SoundEffect, AudioClip>();
        private AudioSource musicSource;
        private float musicVolume = 1f;
        private float sfxVolume = 1f;

        #region Properties:
        /// <summary>
        /// Set by PreferenceController; the playing music follows at once.
        /// </summary>
        public float MusicVolume {
            get { return musicVolume; }
            set {
                musicVolume = value;
                if (musicSource != null) {
                    musicSource.volume = value;
                }
            }
        }

        /// <summary>
        /// Set by PreferenceController; used by the next effect played.
        /// </summary>
        public float SFXVolume {
            get { return sfxVolume; }
            set { sfxVolume = value; }
        }
        #endregion

        #region MonoBehaviour implementation:
        private void Awake() {
            // Core.Awake runs first on the same object; the preferences read PlayerPrefs directly.
            if (Core.preferenceController != null) {
                musicVolume = Core.preferenceController.MusicVolume;
                sfxVolume = Core.preferenceController.SFXVolume;
            }
        }

        private void Start() {
            musicSource = gameObject.AddComponent<AudioSource>();
            musicSource.clip = Resources.Load(SOUNDS_FOLDER + MUSIC_CLIP) as AudioClip;
            musicSource.loop = true;
            musicSource.volume = musicVolume;
            if (musicSource.clip != null) {
                musicSource.Play();
            }
        }
        #endregion

        #region Methods:
        /// <summary>
        /// Plays the clip of pEffect once at the effects volume (nothing at volume 0).
        /// </summary>
        public void playSoundEffect(SoundEffect pEffect) {
            AudioClip clip;
            if (!clips.TryGetValue(pEffect, out clip)) {
                clip = Resources.Load(SOUNDS_FOLDER + pEffect.ToString()) as AudioClip;
                clips[pEffect] = clip;
            }
            TempClip.PlayClipAtPoint(clip, transform.position, sfxVolume);
        }
        #endregion
    }
}
