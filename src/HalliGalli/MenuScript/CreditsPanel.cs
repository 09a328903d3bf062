/*
 * Credits screen panel. On Awake it finds the big header label, wires the back button, writes a
 * version tag into the VersionText label and styles the header. After that, the header is restyled
 * whenever the language changes. A back click switches to the menu panel through the MainMenu
 * singleton and plays the back sound.
 */
using UnityEngine;

namespace HalliGalli.MenuScript
{
public class CreditsPanel : BasePanel 
	
{
	
	private UILabel headerBigLabel;

	public UIEventListener backButton;
	
	public void UpdateLabels()
	{
		// Restyles only when the label's font differs from the current font. With the default
		// font, the header uses the orange font and the default color; otherwise it uses the
		// current font and the header color.
		if (headerBigLabel.font != FontManager.Instance.CurrentFont) {
			headerBigLabel.font = FontManager.Instance.CurrentFont == FontManager.Instance.defaultFont ? FontManager.Instance.cooperBlackOrange : FontManager.Instance.CurrentFont;
			headerBigLabel.color = FontManager.Instance.CurrentFont == FontManager.Instance.defaultFont ? FontManager.Instance.DefaultColor : FontManager.Instance.HeaderColor;
		}
	}
	
	void Awake()
	{
		headerBigLabel = transform.FindChild("HeaderBig").Find("Label").GetComponent<UILabel>();
		backButton.onClick += OnBackClick;
		// Only the demo build shows text. Full and free builds clear the label, and any other
		// version prints its enum name.
		switch (Assets.Scenes.Core.Script.VersionManager.CurrentGameVersion)
		{
		case Assets.Scenes.Core.Script.VersionManager.GameVersion.demoVersion:
			GameObject.Find("VersionText").GetComponent<UILabel>().text = "Demo version";
			break;
		case Assets.Scenes.Core.Script.VersionManager.GameVersion.fullVersion:
			GameObject.Find("VersionText").GetComponent<UILabel>().text = string.Empty;
			break;
		case Assets.Scenes.Core.Script.VersionManager.GameVersion.freeVersion:
			GameObject.Find("VersionText").GetComponent<UILabel>().text = string.Empty;
			break;
		default:
			GameObject.Find("VersionText").GetComponent<UILabel>().text = Assets.Scenes.Core.Script.VersionManager.CurrentGameVersion.ToString();
			break;
		}
		LanguageManager.Instance.OnChangeLanguage += OnLanguageChange;
		UpdateLabels();
	}
	
	void Update()
	{
		// Pins the back button's world z to 0 every frame and keeps its x and y.
		backButton.transform.position = new Vector3(backButton.transform.position.x, backButton.transform.position.y, 0);
	}
	
	void OnDestroy()
	{
		// Unsubscribes only while a language manager instance still exists.
		if(LanguageManager.HasInstance){
			LanguageManager.Instance.OnChangeLanguage -= OnLanguageChange;
		}
		backButton.onClick -= OnBackClick;
	}
	
	void OnBackClick(GameObject go)
	{
		MainMenu.Instance.SwitchPanel(MainMenu.Instance.menuPanel);
        HalliGalli.CoreScript.Core.soundController.playSoundEffect(HalliGalli.CoreScript.SoundController.SoundEffect.MenuBackButton);
	}
	
	void OnLanguageChange(LanguageManager thisLanguage)
	{
		UpdateLabels();
	}
}
}
