/*
 * Singleton controller for the main menu scene. It tracks which panel is current and switches by
 * hiding that panel and fading the target in with a tween. At start it shows only the menu panel,
 * shows an ad if an ad controller exists and loads tweak values for one store. Escape quits from
 * the menu panel and returns to it from any other panel, and the version string is drawn only
 * while the menu panel is current.
 */
using UnityEngine;
using Assets.Scenes.Core.Script;
using Assets.Scenes.Core.Script.Utils;
using HalliGalli.Components.TweenEngine;
using HalliGalli.CoreScript;

namespace HalliGalli.MenuScript
{
	public class MainMenu : MonoBehaviour
	{	
		public static MainMenu Instance{get; private set;}
		MenuScript.BasePanel currentPanel;
		
		public BasePanel settingsPanel;
		public BasePanel menuPanel;
		public BasePanel creditsPanel;
		public BasePanel instructionsPanel;
		
		GUIStyle style = new GUIStyle();
		bool showVersionInfo = true; //To show version info only in the main menu
		
		public void SwitchPanel(BasePanel targetPanel)
		{
			// Relies on Start having set currentPanel. The old panel is disabled, stripped of
			// input and particles, and faded to 0 before the target is shown.
			currentPanel.gameObject.SetActive(false);
			currentPanel.InputEnabled = false;
			currentPanel.ParticlesEnabled = false;
			currentPanel.alpha = 0f;
			
			targetPanel.gameObject.SetActive(true);
			targetPanel.InputEnabled = true;
			targetPanel.ParticlesEnabled = true;
			// The target starts at alpha 0 so that the tween fades it to 1 over 0.5 seconds with
			// an exponential ease-out.
			targetPanel.alpha = 0;
			
			Tween.To(targetPanel.gameObject, 0.5f, new TweenVars()
			{
				alpha = 1f,
				ease = Expo.easeOut
			});
			
			Core.soundController.playSoundEffect(SoundController.SoundEffect.MenuSwitchPanel);
			
			currentPanel = targetPanel;
			
			if(currentPanel == menuPanel)
			{
				showVersionInfo = true;
			}
			else
			{
				showVersionInfo = false;
			}
		}
		
		void Awake()
		{
			//Destroy if another one exists
			if(Instance != null && Instance != this)
			{
				Destroy(gameObject);
			}
			
			//We're sure that this is the only one
			Instance = this;
			
			style.normal.textColor = Color.white;
			style.fontSize = 10;
		}
		void Start()
		{
			BasePanel[] items = gameObject.GetComponentsInChildren<BasePanel>();
			
			//Turn off (and disable) everything (that's not the menu) 
			for(int i = 0; i < items.Length; i++)
			{
				// Each child panel is enabled only if it is the menu panel, so every other panel
				// ends with no input, no particles, alpha 0 and inactive.
				items[i].InputEnabled = items[i] == menuPanel;
				items[i].ParticlesEnabled = items[i] == menuPanel;
				items[i].alpha = (items[i] == menuPanel) ? 1 : 0;
				items[i].gameObject.SetActive(items[i] == menuPanel);
			}
			
			currentPanel = menuPanel;
			
			if(Core.adController != null)
			{
				Core.adController.ShowAd();
			}
		if (VersionManager.CurrentStore == VersionManager.Stores.Tweak)
		{
			print ("<color=#FF00FF>Test</color>");
			TweakSettings.LoadValues();
		}
         	
		}
		
		void Update()
		{
			// Escape on the menu panel quits the application; on any other panel it switches back
			// to the menu.
			if(menuPanel.gameObject.activeSelf)
			{
				if(Input.GetKeyDown(KeyCode.Escape))
				{
					Application.Quit();
				}
			}
			else
			{
				if(Input.GetKeyDown(KeyCode.Escape))
				{
					SwitchPanel(menuPanel);
				}	
			}
		}
		
    	void OnGUI()
   		{
			if(showVersionInfo)
			{
      			// Drawn 10 pixels from the left and 15 above the bottom of the screen, using the
      			// white font-size-10 style set in Awake.
      			GUI.Label (new Rect (10,Screen.height-15,250,25), VersionManager.Version, style);
			}
		}
		
		
	}
}
