/*
 * Starts the async scene load through the shared scene controller, then checks every frame until
 * loading stops. At that point it adds a one-shot 0.5 second timer, and when the timer completes
 * it activates the loaded scene.
 */
using UnityEngine;
using HalliGalli.CoreScript;
using HalliGalli.MenuScript;

namespace HalliGalli.LoadingScript
{
public class LoadingScreen : MonoBehaviour {
	UnityTimer timer;
	// Use this for initialization
	void Awake () {
	}
	
	void Start () {
		Core.sceneController.LoadSceneAsync();
	}
	
    void Update () {
		// The timer == null check means the timer is created at most once for each instance.
		if (!Core.sceneController.IsLoadingScene && timer == null)
		{
			timer = gameObject.AddComponent<UnityTimer>();
			timer.Delay = 0.5f;
			timer.RepeatCount = 1;
			timer.timerComplete += onTimerComplete;
			timer.StartTimer();
		}
	}
	
	void OnDestroy()
	{
		if (timer != null)
		{
			timer.timerComplete -= onTimerComplete;
		}
		
	}
    void Reset()
    {
    }
    void OnGUI()
    {
    }
	void onTimerComplete(object sender, System.EventArgs data)
	{
		Core.sceneController.ActivateScene();
	}
	
}

}
