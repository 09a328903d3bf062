/*
 * Shows a horizontally swipeable set of instruction pages inside a clipped NGUI panel. Start loads
 * each texture under Menu/Instructions as a page, laying the pages side by side in a container.
 * OnPress and OnDrag follow the touch. GotoScreen lays the pages out, sets the title for the
 * current index and tweens the container so the current page lands at x 0. OnScreenChanged fires
 * at the end of each GotoScreen.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scenes.Components.Scripts.Utils;
using HalliGalli.Components.TweenEngine;

public class ScreenSwiper : MonoBehaviour {

	public delegate void ScreenChangedEvent ();
	public event ScreenChangedEvent OnScreenChanged;	
		
	public int ScreensCount {get{return screens.Count;}}
	public UILabel ScreenTitle {get{return screenTitle;}}

	List<UITexture> screens = new List<UITexture>();
	List<string> titles = new List<string>();
	UILabel screenTitle;
	UIPanel panel;
	BoxCollider collider;
	UITexture currentScreen, previousScreen;
	GameObject container;
	UIRoot root;
	Vector3 startPos;
	Vector2 startTouchPos;
	/// <summary>
	/// Index of the current page; NextScreen and PreviousScreen keep it between 0 and the page
	/// count minus one, and OnEnable resets it to 0.
	/// </summary>
	public int pos = 0;
	bool allowDragging;

	void Awake () {
		panel = GetComponent<UIPanel>();
		screenTitle = GetComponentInChildren<UILabel>();
		container = transform.FindChild("Container").gameObject;
		collider = GetComponent<BoxCollider>();
		// Removing before adding leaves a single subscription even if this handler was already
		// attached.
		LanguageManager.Instance.OnChangeLanguage -= OnLanguageChange;
		LanguageManager.Instance.OnChangeLanguage += OnLanguageChange;
		root = NGUITools.FindInParents<UIRoot>(gameObject);
		// Titles are indexed by page, so the number of loaded pages must not exceed these five
		// titles.
		titles.Add(LanguageManager.Instance.GetTextValue("Menu.Instructions.ScreenTitle001"));
		titles.Add(LanguageManager.Instance.GetTextValue("Menu.Instructions.ScreenTitle002"));
		titles.Add(LanguageManager.Instance.GetTextValue("Menu.Instructions.ScreenTitle003"));
		titles.Add(LanguageManager.Instance.GetTextValue("Menu.Instructions.ScreenTitle004"));
		titles.Add(LanguageManager.Instance.GetTextValue("Menu.Instructions.ScreenTitle005"));
	}

	void Start()
	{
		Texture[] textures = Resources.LoadAll<Texture>("Menu/Instructions");
		foreach (Texture tex in textures)	
			screens.Add(CreateItem(tex));
		// OnEnable ran before the pages existed, so the current page is shown now.
		GotoScreen();
	}

	void OnPress(bool state)
	{
		if (state)
		{
			allowDragging = false;
			startTouchPos = UICamera.currentTouch.pos;
			startPos = container.transform.localPosition;
			return;
		}
		// On release, the net horizontal move decides: right goes back, left goes forward, none
		// keeps the page. For example, a press at x 300 released at 250 gives -50 and calls
		// NextScreen. Any nonzero move counts, even one under the 20 pixel drag threshold.
		if(UICamera.currentTouch.pos.x - startTouchPos.x > 0) PreviousScreen();
		if(UICamera.currentTouch.pos.x - startTouchPos.x < 0) NextScreen();
	}

	void OnDrag(Vector2 delta)
	{
		// The container only follows the finger once it has moved more than 20 pixels.
		// allowDragging then stays true until the next press, so moving back inside the threshold
		// keeps dragging. Screen pixels are scaled by pixelSizeAdjustment into UI units.
		if(Mathf.Abs(UICamera.currentTouch.pos.x - startTouchPos.x) > 20f || allowDragging) {
			allowDragging = true;
			Vector3 dragPos = new Vector3((UICamera.currentTouch.pos.x - startTouchPos.x) * root.pixelSizeAdjustment, 0, 0);
			container.transform.localPosition = startPos + dragPos;
		}
	}

	void OnEnable()	
	{
		// The collider is sized to the clip region's width and height.
		collider.size = new Vector2(panel.clipRange.z, panel.clipRange.w);
		pos = 0;
		GotoScreen();
	}

	void OnDestroy () {
		if(LanguageManager.HasInstance) LanguageManager.Instance.OnChangeLanguage -= OnLanguageChange;
	}

	public void NextScreen(){
		// At the last page pos stays the same, but GotoScreen still runs and tweens the container
		// back after a drag.
		if(pos < screens.Count -1) pos++;
		GotoScreen();
	}
	public void PreviousScreen(){
		if(pos > 0) pos--;
		GotoScreen();
	}

	void GotoScreen()
	{
		for(int i = 0; i< ScreensCount; i++){
			// Pages are fitted into the clip width by the clip height minus 200. Page i sits at x
			// = clip width * i and the container moves to -clip width * pos: with width 1024 and
			// pos 2, page 2 is at 2048 and the container at -2048. Only the current page and its
			// two neighbours stay active, so they can be seen while dragging.
			TextureUtils.Resize(screens[i], new Vector2(panel.clipRange.z, panel.clipRange.w - 200), TextureUtils.ResizeMethod.Fit);
			screens[i].transform.localPosition = new Vector3(panel.clipRange.z * i, -100f, 0);
			screens[i].gameObject.SetActive(i == pos || i == pos - 1 || i == pos +1);
		}
		screenTitle.text = titles[pos];
		// The swipe sound plays on every call, including those from Start and OnEnable.
		HalliGalli.CoreScript.Core.soundController.playSoundEffect(HalliGalli.CoreScript.SoundController.SoundEffect.InstructionsSwipe);
		Tween.To(container, 0.5f, new TweenVars() { x = -panel.clipRange.z * pos, ease = Expo.easeOut});
		ScreenChanged();
	}

	UITexture CreateItem(Texture tex)
	{
		GameObject obj = new GameObject();
		obj.transform.parent = container.transform;
		// The page is placed at the index it will get, since ScreensCount is read before the page
		// is added to the list. It stays inactive until GotoScreen.
		obj.transform.localPosition = new Vector3(panel.clipRange.z * ScreensCount, -100f, 0);
		UITexture item = obj.AddComponent<UITexture>();
		item.mainTexture = tex;
		item.width = tex.width;
		item.height = tex.height;
		item.depth = 5;
		obj.name = tex.name;
		obj.SetActive(false);
		return item;
	}

	void OnScreenTweenComplete()
	{
		previousScreen.gameObject.SetActive(false);
	}

	void ScreenChanged()
	{
		if (OnScreenChanged != null)
		{
			OnScreenChanged();
		}
	}

	private void OnLanguageChange (LanguageManager thisLanguage)
	{
		// Only the title list is rebuilt; the shown title text changes on the next GotoScreen.
		titles = new List<string>();
		titles.Add(LanguageManager.Instance.GetTextValue("Menu.Instructions.ScreenTitle001"));
		titles.Add(LanguageManager.Instance.GetTextValue("Menu.Instructions.ScreenTitle002"));
		titles.Add(LanguageManager.Instance.GetTextValue("Menu.Instructions.ScreenTitle003"));
		titles.Add(LanguageManager.Instance.GetTextValue("Menu.Instructions.ScreenTitle004"));
		titles.Add(LanguageManager.Instance.GetTextValue("Menu.Instructions.ScreenTitle005"));
	}	
}
