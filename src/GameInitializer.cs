/*
 * Flags that Start has run, then has the shared game controller initialize the scene.
 */
using UnityEngine;
using HalliGalli.CoreScript;

public class GameInitializer : MonoBehaviour
{
	public bool isStartCalled = false;
	
	private void Start ()
	{
		isStartCalled = true;

		Core.gameController.SceneInit ();
	}
}
