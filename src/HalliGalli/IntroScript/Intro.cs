using UnityEngine;
using System.Collections.Generic;
using Assets.Scenes.Components.Scripts.Utils;
using HalliGalli.CoreScript;
using System;

namespace HalliGalli.IntroScript
{
	/// <summary>
	/// Logo slideshow built from every texture under Resources/Intro, then preloads the menu scene.
	/// </summary>
	public class Intro : MonoBehaviour
	{
		const float DEFAULT_DELAY = 3; // Used for all images outside the ralnotro logo
		const float RALNOTRO_DELAY = 1.5f; // Used for the ralnotro logo
		
		UIPanel panel;
		GameObject container;
		UITexture background;
		UnityTimer  introTimer;
		public List<UITexture> items = new List<UITexture>();
		UITexture currentItem;
		public int pos;
		int ralnotroLogoIndex = -1;
		
		
		void Update()
		{
			// Escape is checked while held, not just on press, jumping to the last index so the
			// next call ends the slideshow.
			if(Input.GetKey(KeyCode.Escape))
			{
				pos = items.Count-1;
				NextItem();
			}
			// A tap skips the current image at once.
			if(Input.GetMouseButtonDown(0))
			{
				NextItem();
			}
			
		}
		
		void Awake()
		{
			
			introTimer = gameObject.AddComponent<UnityTimer>();
			introTimer.Delay = DEFAULT_DELAY;
			introTimer.RepeatCount = 1;
			introTimer.timerComplete += OnItemTimerCompleted;
			 
			panel = NGUITools.GetRoot(gameObject).GetComponentInChildren<UIPanel>();
			container = transform.FindChild("IntroSlideshow").gameObject;
			background = GetComponentInChildren<UITexture>();
			
		}
		
		// Use this for initialization
		void Start () 
		{
			//Get all items in the Intro folder
			Texture[] introItems = Resources.LoadAll<Texture>("Intro");
			//Create a clip for each one
			foreach(Texture tex in introItems)
			{
				// LoadAll order decides slide order, and index 1 gets the shorter delay below.
				items.Add(CreateItem(tex));	
			}
			
			//Autoset ralnotro logo show time
			ralnotroLogoIndex = 1;
			//Start from 0
			pos = -1;
			NextItem();
		}
		
		void OnDestroy()
		{
			introTimer.ResetTimer();
			introTimer.timerComplete -= OnItemTimerCompleted;
		}
		/// <summary>
		/// Creates an item and places it in the folder
		/// </summary>
		/// <param name='tex'>
		/// The texture
		/// </param>
		UITexture CreateItem(Texture tex)
		{
			GameObject go = new GameObject();
			go.transform.parent = container.transform;
			UITexture newUITexture = go.AddComponent<UITexture>();
			
			newUITexture.mainTexture = tex;
			newUITexture.width = tex.width;
			newUITexture.height = tex.height;
			
			go.name = tex.name;
			
			go.SetActive(false);
			
			return newUITexture;
		}
		
		/// <summary>
		/// Go to the next item.
		/// </summary>
		void NextItem()
		{
			if(currentItem)
			{
				currentItem.gameObject.SetActive(false);
			}
			
			introTimer.ResetTimer();
			
			// When the last slide is done, or there are no slides at all, the menu scene is
			// preloaded; this can run again on later taps or key frames.
			if(pos == items.Count -1)
			{
				Core.sceneController.PreloadScene(SceneController.MENU_SCENE);
				return;
			}

			pos ++;
			currentItem = items[pos];
			
			// Fits each image to the background size before showing it.
			TextureUtils.Resize(currentItem, background.localSize, TextureUtils.ResizeMethod.Fit);
			
			currentItem.gameObject.SetActive(true);
			
			// Index 1 shows for 1.5 s, every other slide for 3 s.
			if(pos == ralnotroLogoIndex)
			{
				introTimer.Delay = RALNOTRO_DELAY;
			}
			else
			{
				introTimer.Delay = DEFAULT_DELAY;
			}
			
			introTimer.StartTimer();
		}
		
		void OnItemTimerCompleted(object sender, EventArgs data)
		{	
			NextItem();
		}
	
	}
}
