/*
 * Spins the sunburst every frame. While the shared scene controller reports a load in progress, it
 * slides the LoadingBar panel's clip window by the async progress, so the fill grows across 710
 * units. When no load is running, the clip sits at x 0, which is the fully filled position.
 */
using UnityEngine;
using HalliGalli.CoreScript;

namespace HalliGalli.LoadingScript{
internal class ProgressBar
	: MonoBehaviour {
	private GameObject foreground;
	public GameObject sunburst;
	private float progress;
	float _scrollbarWidth = 710;
    // Use this for initialization
    void Awake()
    {
        foreground = base.transform.Search("LoadingBar").gameObject;
    }
    void Start()
    {
    }

    // Update is called once per frame
    void Update () 
	{
		// Rotates 10 degrees per second around z, scaled by the frame time.
		sunburst.transform.Rotate(0,0,10 * Time.deltaTime);
		if (Core.sceneController.IsLoadingScene)
		{
			// The clip is only recomputed when progress has changed since the last frame.
			if (Core.sceneController.AsyncProgress != progress) 
			{	
                progress = Core.sceneController.AsyncProgress;
                // The clip x is -710 plus the filled width; at 50% that is -710 + 355 = -355.
                float filledWidth = _scrollbarWidth * progress;
                foreground.GetComponent<UIPanel>().clipRange = new Vector4(-_scrollbarWidth+filledWidth, 1, _scrollbarWidth, 60);
			}
		}
		else
		{
            foreground.GetComponent<UIPanel>().clipRange = new Vector4(0, 1, _scrollbarWidth, 60);
		}

	}

    void Reset()
    {
    }
    void OnGUI()
    {
    }
}

}
