/*
 * Instructions panel that pages through a ScreenSwiper. The previous and next buttons move the
 * swiper and then refresh the buttons, and the swiper's own screen-change event refreshes them as
 * well. Each button is drawn at half alpha when there is no screen in its direction. Language
 * changes restyle the swiper title and the big header, and back returns to the menu panel.
 */
using UnityEngine;

namespace HalliGalli.MenuScript
{
	public class InstructionsPanel : BasePanel 
	{
		private UILabel headerBigLabel;
	
		public UIEventListener backButton;
	
		public UIEventListener nextScreenButton;
	
		public UIEventListener previousScreenButton;
	
		public ScreenSwiper screenSwiper;
	
		public void UpdateLabels()
		{
			// The swiper title's font is used as the change check. When it differs, the title
			// takes the current font and the header uses the orange font with the default color
			// for the default font, or the current font with the header color otherwise.
			if(screenSwiper.ScreenTitle.font != FontManager.Instance.CurrentFont)
			{
			
				screenSwiper.ScreenTitle.font = FontManager.Instance.CurrentFont;
			 
				headerBigLabel.font = FontManager.Instance.CurrentFont == FontManager.Instance.defaultFont ? FontManager.Instance.cooperBlackOrange : FontManager.Instance.CurrentFont;
			
				headerBigLabel.color = FontManager.Instance.CurrentFont == FontManager.Instance.defaultFont ? FontManager.Instance.DefaultColor : FontManager.Instance.HeaderColor;
			}
		}
	
		void Awake()
		{
		
			headerBigLabel = transform.FindChild("HeaderBig").Find("Label").GetComponent<UILabel>();
			backButton.onClick += OnBackClick;
			previousScreenButton.onClick += OnPreviousScreenClick;
			nextScreenButton.onClick += OnNextScreenClick;
			screenSwiper.OnScreenChanged += OnScreenChanged;
			
			LanguageManager.Instance.OnChangeLanguage += OnLanguageChange;
			
			UpdateLabels();
		}
	
	void OnScreenChanged()
	{
		UpdateButtons();
	}
	
	void UpdateButtons()
	{
		// With 4 screens, pos 0 dims previous, pos 3 dims next, and pos 1 or 2 shows both buttons
		// at full alpha.
		previousScreenButton.GetComponent<UISprite>().alpha = screenSwiper.pos > 0 ? 1f : 0.5f;
		nextScreenButton.GetComponent<UISprite>().alpha = screenSwiper.pos < screenSwiper.ScreensCount -1 ? 1f : 0.5f;
		
	}
	
	void Update()
	{
		backButton.transform.position = new Vector3(backButton.transform.position.x, backButton.transform.position.y, 0);
	}
	
	void OnDestroy()
	{
		if(LanguageManager.HasInstance)
		{
			LanguageManager.Instance.OnChangeLanguage -= OnLanguageChange;
		}
		backButton.onClick -= OnBackClick;
		previousScreenButton.onClick -= OnPreviousScreenClick;
		nextScreenButton.onClick -= OnNextScreenClick;
		screenSwiper.OnScreenChanged -= OnScreenChanged;
		
	}
	
	void OnBackClick(GameObject go)
	{
		MainMenu.Instance.SwitchPanel(MainMenu.Instance.menuPanel);
		HalliGalli.CoreScript.Core.soundController.playSoundEffect(HalliGalli.CoreScript.SoundController.SoundEffect.MenuBackButton);
	}
	
	void OnNextScreenClick(GameObject go)
	{
		// The buttons are refreshed right after the swiper moves, in addition to the refresh done
		// by the OnScreenChanged handler.
		screenSwiper.NextScreen();
		UpdateButtons();
	}
	
	void OnPreviousScreenClick(GameObject go)
	{
		screenSwiper.PreviousScreen();
		UpdateButtons();
	}
	
	void OnLanguageChange(LanguageManager thisLanguage)
	{
			UpdateLabels();
	}
}
}
