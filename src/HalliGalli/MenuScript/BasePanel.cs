/*
 * Base class for menu panels. It wraps the panel's input, its child particle systems and its
 * UIPanel alpha as properties, so a caller can toggle a whole panel through them. The alpha
 * property looks up the UIPanel lazily, so it also works before Awake has run.
 */
using UnityEngine;
using HalliGalli.CoreScript;

namespace HalliGalli.MenuScript
{
public class BasePanel : MonoBehaviour 
{
	bool inputEnabled = false;
	bool particlesEnabled = false;
	UIPanel panel;
	GameObject header;
	
	public bool InputEnabled
	{
		get
		{
			return inputEnabled;
		}
		set
		{
			InputUtils.SetInput(gameObject, value);
			inputEnabled = value;
		}	
	}
	
	public bool ParticlesEnabled
	{
		get
		{
			return particlesEnabled;
		}
		set
		{
			particlesEnabled = value;
			// Every child particle system is cleared first, so turning particles back on starts
			// them fresh.
			ParticleSystem[] ps = GetComponentsInChildren<ParticleSystem>(); 
			
			foreach (ParticleSystem s in ps)
			{
				s.Clear();
				if (value == true)
				{
					s.Play();
				}
				else
				{
					s.Stop();
				}
			}
		}
	}
	public float alpha
	{
		get{
			if (panel == null) { panel = gameObject.GetComponent<UIPanel>();}
			return panel.alpha; 
		}
		set
		{
			if (panel == null) { panel = gameObject.GetComponent<UIPanel>();}
			panel.alpha = value;
		}
	}
	
	void Awake()
	{
		panel = GetComponent<UIPanel>();
		header = transform.FindChild("Header").gameObject;
	}
	
}
}
