/*
 * Pulses the object forever: ScaleOut and ScaleIn each run a one-second iTween scale and name the
 * other as their oncomplete callback.
 */
using UnityEngine;

public class SimplePulseScript : MonoBehaviour {
	
	private Vector3 startScale;
	private Vector3 pulseScale;
	/// <summary>
	/// Added to every axis at the peak, so a scale of 1 with 0.1 pulses between 1 and 1.1.
	/// </summary>
	public float pulseSize = 0.1f;

	// Use this for initialization
	void Start () {
		startScale = gameObject.transform.localScale;
		
		ScaleOut();
	}
	
	void ScaleIn(){
		iTween.ScaleTo(gameObject, iTween.Hash("scale", startScale, "time", 1f, "easetype", "easeInOutQuad", "oncomplete", "ScaleOut"));
	}
	
	void ScaleOut(){
		iTween.ScaleTo(gameObject, iTween.Hash("scale", startScale + new Vector3(pulseSize,pulseSize,pulseSize), "time", 1f, "easetype", "easeInOutQuad", "oncomplete", "ScaleIn"));
	}
}
