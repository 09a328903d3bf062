/*
 * Sizes a menu header's background sprite to fit its label and stretches a child particle effect
 * to match. Awake gives the particle renderer its own alpha-blended material with a loaded
 * texture, and OnDestroy destroys that material again. Every frame it ties the particle render
 * queue to the background's draw call and refits the width; a language change also triggers a
 * refit.
 */
using UnityEngine;

public class MenuHeader : MonoBehaviour 
{
	Material particleMat;
	ParticleSystem particle;
	UISprite background;
	UILabel label;
	float originalBackgroundWidth;
	float multiplier;
	string lastLabelText;
	int renderQueue;
	
	void Awake()
	{
		background = GetComponentInChildren<UISprite>();
		originalBackgroundWidth = background.width;
		label = GetComponentInChildren<UILabel>();
		particle = GetComponentInChildren<ParticleSystem>();
		LanguageManager.Instance.OnChangeLanguage += OnLanguageChange;
		lastLabelText = label.text;
		
		particle.renderer.material = particleMat =
			new Material(Shader.Find("Particles/Alpha Blended"));
        particleMat.mainTexture = 
			Resources.Load("MenuHeaderParticle") as Texture2D;
	}
	
	void Start()
	{
		RedrawElements();
	}
	
	void OnDestroy()
	{
		if(LanguageManager.HasInstance)
		{
			LanguageManager.Instance.OnChangeLanguage -= OnLanguageChange;
		}
		Destroy(particleMat);
	}
	
	void Update()
	{
		// Particles go at 3000 plus the background draw call's queue minus one, and the queue is
		// set only when that value changes.
		if (background.drawCall != null && renderQueue != 3000 + background.drawCall.renderQueue - 1)
		{
			renderQueue = 3000 + background.drawCall.renderQueue - 1;
			particleMat.renderQueue = renderQueue;
		}
		RedrawElements();
	}
	
	void RedrawElements()
	{
		// Returns early when the background already equals the label width plus 350, so the work
		// only happens after the label changes size.
		if(background.width == label.width + 350)
		{
			return;
		}
		lastLabelText = label.text;
		
		background.width = label.width+350;
		// For example, a label 300 wide gives a background of 650 and a multiplier of
		// (650-150)/500 = 1, so the x scale is 1 and the emission rate is 250.
		multiplier = (background.width-150)/500f;
		
		particle.transform.localScale = new Vector3(multiplier,1,1);
		particle.emissionRate = 250 * multiplier;
		
	}
	
	void OnLanguageChange(LanguageManager thisLanguage)
	{
		RedrawElements();
	}
}
