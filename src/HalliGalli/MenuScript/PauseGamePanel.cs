/*
 * Pause menu for a running game. On Start it finds its buttons and volume sliders by name, and it
 * forwards button clicks to three public events: restart, resume and quit to main menu. Slider
 * changes are written straight into the preference controller. Start also plays the open sound,
 * loads both slider positions from stored preferences and sets the fonts. ShowRestart and
 * UpdateLabels use button fields that are filled only in Start, so they need Start to have run
 * first.
 */
using UnityEngine;
using System;
using HalliGalli.CoreScript;

namespace HalliGalli.MenuScript
{
public class PauseGamePanel : MonoBehaviour
{
	public delegate void RestartGameHandler(object sender, EventArgs data);
	public event RestartGameHandler RestartGame;
	
	public delegate void ResumeGameHandler(object sender, EventArgs data);
	public event ResumeGameHandler ResumeGame;
		
	public delegate void QuitToMainMenuHandler(object sender, EventArgs data);
	public event QuitToMainMenuHandler QuitToMainMenu;
	
    private GameObject QuitButton;
    private GameObject RestartButton;
    private GameObject ResumeButton;
	private GameObject CloseButton;
    private NoLabelSlider audioEffectsVolumeSlider;
    private NoLabelSlider musicVolumeSlider;
    /// <summary>
    /// Showing or hiding restart also moves the resume and quit buttons so the layout fits the
    /// visible button count.
    /// </summary>
    public bool ShowRestart
    {
        get
        {
            return RestartButton.activeSelf;
        }
        set
        {
            RestartButton.SetActive(value);
            if (value)
            {
                // With restart shown, resume sits at y offset 160 and quit at -50; without it they
                // sit at 135 and 40.
                ResumeButton.GetComponent<UIAnchor>().pixelOffset.y = 160;
                QuitButton.GetComponent<UIAnchor>().pixelOffset.y = -50;
            }
            else
            {
                ResumeButton.GetComponent<UIAnchor>().pixelOffset.y = 135;
                QuitButton.GetComponent<UIAnchor>().pixelOffset.y = 40;
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        QuitButton = base.transform.Search("QuitButton").gameObject;
        RestartButton = base.transform.Search("RestartButton").gameObject;
        ResumeButton = base.transform.Search("ResumeButton").gameObject;
		CloseButton = base.transform.Search("CloseButton").gameObject;
        musicVolumeSlider = base.transform.Search("MusicVolumeSlider").gameObject.GetComponent("NoLabelSlider") as NoLabelSlider;
        audioEffectsVolumeSlider = base.transform.Search("SoundFXVolumeSlider").gameObject.GetComponent("NoLabelSlider") as NoLabelSlider;
        UIEventListener.Get(QuitButton).onClick += OnQuitButtonClick;
        UIEventListener.Get(RestartButton).onClick += OnRestartButtonClick;
        UIEventListener.Get(ResumeButton).onClick += OnResumeButtonClick;
		// The close button uses the same handler as resume, so both close the pause menu the same
		// way.
		UIEventListener.Get(CloseButton).onClick += OnResumeButtonClick;
        audioEffectsVolumeSlider.OnValueChanged += OnAudioEffectVolumeChanged;
        musicVolumeSlider.OnValueChanged += OnMusicVolumeChanged;
        Core.soundController.playSoundEffect(HalliGalli.CoreScript.SoundController.SoundEffect.GameOpenPauseMenu);
        // The sliders start at the stored music and effects volumes.
        musicVolumeSlider.Percentage = Core.preferenceController.MusicVolume;
        audioEffectsVolumeSlider.Percentage = Core.preferenceController.SFXVolume;
		UpdateLabels();
    }
	
	public void UpdateLabels()
	{
		QuitButton.transform.Find("Label").GetComponent<UILabel>().font = FontManager.Instance.CurrentFont;
		RestartButton.transform.Find("Label").GetComponent<UILabel>().font = FontManager.Instance.CurrentFont;
		ResumeButton.transform.Find("Label").GetComponent<UILabel>().font = FontManager.Instance.CurrentFont;
		// The header follows the shared header rule: the orange font and default color for the
		// default font, otherwise the current font and the header color.
		base.transform.Find("Header").transform.Find("Label").GetComponent<UILabel>().font = FontManager.Instance.CurrentFont == FontManager.Instance.defaultFont ? FontManager.Instance.cooperBlackOrange : FontManager.Instance.CurrentFont;
		base.transform.Find("Header").transform.Find("Label").GetComponent<UILabel>().color = FontManager.Instance.CurrentFont == FontManager.Instance.defaultFont ? FontManager.Instance.DefaultColor : FontManager.Instance.HeaderColor; 
	}

    /// <summary>
    /// Removes the same handlers Start added, including the shared resume handler on the close
    /// button.
    /// </summary>
    void OnDestroy()
    {
        UIEventListener.Get(QuitButton).onClick -= OnQuitButtonClick;
        UIEventListener.Get(RestartButton).onClick -= OnRestartButtonClick;
        UIEventListener.Get(ResumeButton).onClick -= OnResumeButtonClick;
        UIEventListener.Get(CloseButton).onClick -= OnResumeButtonClick;
        audioEffectsVolumeSlider.OnValueChanged -= OnAudioEffectVolumeChanged;
        musicVolumeSlider.OnValueChanged -= OnMusicVolumeChanged;
    }

    void OnRestartButtonClick(GameObject go)
    {
        // The click sound plays before RestartGame is raised.
        Core.soundController.playSoundEffect(HalliGalli.CoreScript.SoundController.SoundEffect.MenuButtonClick);
        OnRestartGame(this, new EventArgs());
    }
	
	void OnRestartGame(object sender, EventArgs data)
	{
		// Raises the event only when something has subscribed. The sender passed on is always this
		// panel, not the sender argument.
		if (RestartGame != null) 
		{
			RestartGame(this, data);
		}
	}

    void OnQuitButtonClick(GameObject go)
    {
        // Here the event is raised before the click sound, and OnQuitToMainMenu plays the same
        // click again when a listener exists.
        OnQuitToMainMenu(this, new EventArgs());
        Core.soundController.playSoundEffect(HalliGalli.CoreScript.SoundController.SoundEffect.MenuButtonClick);
    }
	
	void OnQuitToMainMenu(object sender, System.EventArgs data)
	{
		if (QuitToMainMenu != null) {
			Core.soundController.playSoundEffect(HalliGalli.CoreScript.SoundController.SoundEffect.MenuButtonClick);
			QuitToMainMenu(this, data);
		}
	}
	
    void OnResumeButtonClick(GameObject go)
    {
        OnResumeGame(this, new EventArgs());
        Core.soundController.playSoundEffect(HalliGalli.CoreScript.SoundController.SoundEffect.MenuButtonClick);
    }
    
	void OnResumeGame(object sender, System.EventArgs data)
	{
		// With a listener, this plays the close-menu sound and then raises ResumeGame. Without
		// one, neither happens, but the click from OnResumeButtonClick still plays.
		if (ResumeGame != null) {
	        Core.soundController.playSoundEffect(HalliGalli.CoreScript.SoundController.SoundEffect.GameClosePauseMenu);
			ResumeGame(this, data);
		}
		
	}
    void OnMusicVolumeChanged(object sender, ValueChangedEventArgs e)
    {
        // Stores the slider's current percentage as the music volume; the event args are not read.
        Core.preferenceController.MusicVolume = musicVolumeSlider.percentage;
    }

    void OnAudioEffectVolumeChanged(object sender, ValueChangedEventArgs e)
    {
        // Same as for music, but the value goes to the sound effects volume.
        Core.preferenceController.SFXVolume = audioEffectsVolumeSlider.percentage;
    }
}
}
