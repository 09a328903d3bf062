/*
 * Builds and runs the settings panel. Awake finds the language, resolution and quality dropdowns
 * and their titles by child name, then subscribes to their events, the back button and two volume
 * sliders. Start fills the dropdowns and selects the values stored in Core.preferenceController,
 * then deactivates the resolution and quality controls. Each change is written straight back to
 * the preference controller. Languages are listed by culture native name, except nl-BE, which is
 * listed as 'malay' and mapped back when selected.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scenes.Core.Script;
using HalliGalli.CoreScript;

namespace HalliGalli.MenuScript{
	public class SettingsPanel : BasePanel {
		
		public UIEventListener backButton;
		public NoLabelSlider audioEffectsVolumeSlider;
		public NoLabelSlider musicVolumeSlider;

		Dropdown languageDropdown;
		Dropdown resolutionDropdown;
		Dropdown qualityDropdown;
		UILabel languageTitle;
		UILabel resolutionTitle;
		UILabel qualityTitle;
		UILabel headerBigLabel;

		/// <summary>
		/// Child names here must match the scene hierarchy; a missing child makes FindChild return
		/// null and the following GetComponent call throw.
		/// </summary>
		void Awake () {
			//get reference to the dropdowns
			languageDropdown = transform.FindChild("LanguageDropdown").GetComponent<Dropdown>();
			resolutionDropdown = transform.FindChild("ResolutionDropdown").GetComponent<Dropdown>();
			qualityDropdown = transform.FindChild("GraphicsQualityDropdown").GetComponent<Dropdown>();

			//get references to the titles
			languageTitle = transform.FindChild("LanguageTitle").GetComponent<UILabel>();
			resolutionTitle = transform.FindChild("ResolutionTitle").GetComponent<UILabel>();
			qualityTitle = transform.FindChild("GraphicsQualityTitle").GetComponent<UILabel>();

			//header
			headerBigLabel = transform.FindChild("HeaderBig").Find("Label").GetComponent<UILabel>();

			//setup click observers
			backButton.onClick += OnBackClick;
		
			//setup observers for dropdowns
			languageDropdown.OnValueChange += OnLanguageValueChange;
			languageDropdown.onDropdownOpened += onDropdownOpened;
			qualityDropdown.OnValueChange += OnQualityValueChange;
			qualityDropdown.onDropdownOpened += onDropdownOpened;
			resolutionDropdown.OnValueChange += OnResolutionValueChange;
			resolutionDropdown.onDropdownOpened += onDropdownOpened;
		
			//observers for sliders
			audioEffectsVolumeSlider.OnValueChanged += OnAudioEffectVolumeChanged;
			musicVolumeSlider.OnValueChanged += OnMusicVolumeChanged;
		}

		void Start(){
			List<string> languageItems = new List<string>();
			// With EnglishOnly the list holds the single entry 'English'; otherwise each available
			// culture that Flags allows is added.
			if(Flags.EnglishOnly) {
				languageItems.Add("English");	
			} else {
				foreach (System.Globalization.CultureInfo lng in LanguageManager.Instance.AvailableLanguagesCultureInfo){
					// Cultures failing IsLanguageAllowed are left out. nl-BE gets the label
					// 'malay' instead of its native name; the selection code below and
					// OnLanguageValueChange translate that label back.
					if(Flags.IsLanguageAllowed(lng.Name))
						if(lng.Name == "nl-BE")
							languageItems.Add("malay");
						else				
							languageItems.Add(lng.NativeName);
				}
			}
		
			//language dropdown
			languageDropdown.sortMethod = SortUtils.SortMethod.Label;
			// Items are sorted by label, so their indexes need not follow the culture list order;
			// the loop below therefore matches each item to its culture by text.
			languageDropdown.AddList(languageItems, false);
			// Each item's font comes from its culture, found by matching native name to item text.
			// An item with no match, such as 'malay', keeps an empty culture name. When
			// FontManager returns its default font, cooperBlackWhite is used instead.
			for(int i = 0; i < languageDropdown.Items.Count; i++){
				string cultureName = string.Empty;
				foreach (System.Globalization.CultureInfo lng in LanguageManager.Instance.AvailableLanguagesCultureInfo){
					if(lng.NativeName == languageDropdown.Items[i].Text) { cultureName = lng.ToString(); break;}
				}
				UIFont dropDownFont = FontManager.Instance.GetCorrectFont(cultureName);
				languageDropdown.SetItemFont(i, dropDownFont == FontManager.Instance.defaultFont ? FontManager.Instance.cooperBlackWhite : dropDownFont);
			}

			//quality dropdwon	
			qualityDropdown.buttonLabel.gameObject.AddComponent<LocalizeWidget>();
			qualityDropdown.AddItem("Menu.Settings.Quality.Fastest", true);
			qualityDropdown.AddItem("Menu.Settings.Quality.Fast", true);
			qualityDropdown.AddItem("Menu.Settings.Quality.Simple", true);
			qualityDropdown.AddItem("Menu.Settings.Quality.Good", true);
			qualityDropdown.AddItem("Menu.Settings.Quality.Beautiful", true);
			qualityDropdown.AddItem("Menu.Settings.Quality.Fantastic", true);			
			for(int i = 0; i < qualityDropdown.Items.Count; i++){
				qualityDropdown.SetItemFont(i, FontManager.Instance.CurrentFont == FontManager.Instance.defaultFont ? FontManager.Instance.cooperBlackWhite : FontManager.Instance.CurrentFont);
			}

			//resolution dropdown
			List<string> ddResolutions = new List<string>();
			// Each entry is formatted 'width x height', the same form used for the stored
			// preference below and parsed back in OnResolutionValueChange. For example, 1280 by
			// 720 gives '1280 x 720'.
			foreach(Resolution res in Screen.resolutions){
				ddResolutions.Add(res.width + " x " + res.height);
			}
			resolutionDropdown.AddList(ddResolutions, false);
			resolutionDropdown.SelectedValue = Core.preferenceController.Resolution.x + " x " +  Core.preferenceController.Resolution.y;;
			
			//setup settings
			if(LanguageManager.Instance.language == "nl-BE") {
				languageDropdown.SelectedValue = "malay";
			} else {
				languageDropdown.SelectedValue = LanguageManager.Instance.GetCultureInfo(LanguageManager.Instance.language).NativeName;
			}
			qualityDropdown.SelectedIndex = Core.preferenceController.GraphicQuality;
			musicVolumeSlider.Percentage = Core.preferenceController.MusicVolume;
			audioEffectsVolumeSlider.Percentage = Core.preferenceController.SFXVolume;

			//hiding resolution and quality dropdowns
			NGUITools.SetActive(resolutionDropdown.gameObject, false);
			NGUITools.SetActive(GameObject.Find("ResolutionTitle"), false);
			NGUITools.SetActive(qualityDropdown.gameObject, false);
			NGUITools.SetActive(GameObject.Find("GraphicsQualityTitle"), false);


			UpdateLabels();
		}

		void OnDestroy () {
			backButton.onClick -= OnBackClick;
			languageDropdown.OnValueChange -= OnLanguageValueChange;
			languageDropdown.onDropdownOpened -= onDropdownOpened;
			qualityDropdown.OnValueChange -= OnQualityValueChange;
			qualityDropdown.onDropdownOpened -= onDropdownOpened;
			resolutionDropdown.OnValueChange -= OnResolutionValueChange;
			resolutionDropdown.onDropdownOpened -= onDropdownOpened;
			audioEffectsVolumeSlider.OnValueChanged -= OnAudioEffectVolumeChanged;
			musicVolumeSlider.OnValueChanged -= OnMusicVolumeChanged;
		}

		void Update () {
			// make sure the back button is above other stuff to respond to click events
			backButton.transform.position = new Vector3(backButton.transform.position.x, backButton.transform.position.y, 0f);
		}

		public void UpdateLabels() {
			// languageTitle's font is the marker: when it already equals the current font, the
			// whole block is skipped.
			if(languageTitle.font != FontManager.Instance.CurrentFont) {
				//dropdown button
				languageDropdown.buttonLabel.font = FontManager.Instance.CurrentFont == FontManager.Instance.defaultFont ? FontManager.Instance.cooperBlackBlue : FontManager.Instance.CurrentFont;
				languageDropdown.buttonLabel.color = FontManager.Instance.CurrentFont == FontManager.Instance.defaultFont ? FontManager.Instance.DefaultColor : FontManager.Instance.DropdownSelectedValueColor;
				resolutionDropdown.buttonLabel.font = FontManager.Instance.CurrentFont == FontManager.Instance.defaultFont ? FontManager.Instance.cooperBlackBlue : FontManager.Instance.CurrentFont;
				resolutionDropdown.buttonLabel.color = FontManager.Instance.CurrentFont == FontManager.Instance.defaultFont ? FontManager.Instance.DefaultColor : FontManager.Instance.DropdownSelectedValueColor;
				qualityDropdown.buttonLabel.font = FontManager.Instance.CurrentFont == FontManager.Instance.defaultFont ? FontManager.Instance.cooperBlackBlue : FontManager.Instance.CurrentFont;
				qualityDropdown.buttonLabel.color = FontManager.Instance.CurrentFont == FontManager.Instance.defaultFont ? FontManager.Instance.DefaultColor : FontManager.Instance.DropdownSelectedValueColor;

				//titles
				languageTitle.font 					= FontManager.Instance.CurrentFont;
				resolutionTitle.font 				= FontManager.Instance.CurrentFont;
				qualityTitle.font 					= FontManager.Instance.CurrentFont;
				// head title
				headerBigLabel.font 				= FontManager.Instance.CurrentFont == FontManager.Instance.defaultFont ? FontManager.Instance.cooperBlackOrange : FontManager.Instance.CurrentFont;
				headerBigLabel.color				= FontManager.Instance.CurrentFont == FontManager.Instance.defaultFont ? FontManager.Instance.DefaultColor : FontManager.Instance.HeaderColor;

				// Quality items get their font refreshed here; language items keep the per-culture
				// fonts assigned in Start.
				for(int i = 0; i < qualityDropdown.Items.Count; i++){
					qualityDropdown.SetItemFont(i, FontManager.Instance.CurrentFont == FontManager.Instance.defaultFont ? FontManager.Instance.cooperBlackWhite : FontManager.Instance.CurrentFont);
				}
			}
		}

		#region dropdown changed
		void OnResolutionValueChange(string value){
			// Splitting '1280 x 720' on spaces gives ['1280', 'x', '720'], so parts 0 and 2 are
			// the width and height.
			Core.preferenceController.Resolution = new Vector2(float.Parse(value.Split(' ')[0]), float.Parse(value.Split(' ')[2]));
		}
		
		void OnQualityValueChange(string value){
			// The selected index is stored rather than the passed text; it lines up with the six
			// entries in the order Start added them.
			Core.preferenceController.GraphicQuality = qualityDropdown.SelectedIndex;
		}
		
		void OnLanguageValueChange(string value){
			// 'malay' is mapped back to the native name 'Nederlands (België)' so the culture can
			// be found by NativeName. The found culture's Name is what gets stored.
			string ddSelValue = languageDropdown.SelectedValue == "malay" ? "Nederlands (België)" : languageDropdown.SelectedValue;
			System.Globalization.CultureInfo selectedCultureInfo = LanguageManager.Instance.AvailableLanguagesCultureInfo.Find(delegate (System.Globalization.CultureInfo info){ return info.NativeName == ddSelValue;});			
			qualityDropdown.SelectedIndex = Core.preferenceController.GraphicQuality;
			Core.preferenceController.Language = selectedCultureInfo.Name;
			UpdateLabels();
		}

		/// <summary>
		/// Shared by the open events of all three dropdowns: whichever one opens, Close is called
		/// on every dropdown, the one that raised the event included.
		/// </summary>
		void onDropdownOpened(){			
			 resolutionDropdown.Close();
			 qualityDropdown.Close();
			 languageDropdown.Close();
		}
		#endregion

		#region click observers
		void OnBackClick(GameObject go){
			MainMenu.Instance.SwitchPanel(MainMenu.Instance.menuPanel);	
			Core.soundController.playSoundEffect(SoundController.SoundEffect.MenuBackButton);
		}
		#endregion

		#region slider observers

		void OnMusicVolumeChanged (object sender, ValueChangedEventArgs e)
		{
			// The value is read from the slider's Percentage rather than from the event arguments.
			Core.preferenceController.MusicVolume = musicVolumeSlider.Percentage;
		}

		void OnAudioEffectVolumeChanged (object sender, ValueChangedEventArgs e){
			Core.preferenceController.SFXVolume = audioEffectsVolumeSlider.Percentage;	
		}
		#endregion
	}
}
