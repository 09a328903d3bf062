/*
 * Same fitting as MenuHeader but with a wider margin: the background becomes the label width plus
 * 400, and the particle stretch is divided by 600. It creates and later destroys its own particle
 * material, and it refits every frame and on language changes.
 */
using UnityEngine;

public class MenuHeaderBig : MonoBehaviour 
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
		// The particle queue follows the background's draw call, offset by 3000 minus one, and is
		// updated only when it changes.
		if (background.drawCall != null && renderQueue != 3000 + background.drawCall.renderQueue - 1)
		{
			renderQueue = 3000 + background.drawCall.renderQueue - 1;
			particleMat.renderQueue = renderQueue;
		}
		RedrawElements();
	}
	
	void RedrawElements()
	{
		// Skips all work while the background already equals the label width plus 400.
		if(background.width == label.width + 400)
		{
			return;
		}
		
		background.width = label.width+400;
		// For example, a label 350 wide gives a background of 750 and a multiplier of
		// (750-150)/600 = 1, so the particles keep an x scale of 1 and emit 250.
		multiplier = (background.width-150)/600f;
		
		particle.transform.localScale = new Vector3(multiplier,1,1);
		particle.emissionRate = 250 * multiplier;
		lastLabelText = label.text;
	}
	
	void OnLanguageChange(LanguageManager thisLanguage)
	{
		RedrawElements();
	}
}
