/*
 * On the "TurnOnParticles" message, hides the precipitation renderers and then shows only the one
 * indexed by LevelManager's current level.
 */
using UnityEngine;

public class PrecipitationParticles : GalmeraBehaviour {

	public ParticleSystem[] p_PrecipPrefab;
	public GameObject n_vinette;
	
	private int currentParticle;

	void Awake()
	{
		//set it to whatever level is from the game manager
		currentParticle = LevelManager.Instance.CurrentLevel;
	}

	public void ParticleChange()
	{
		currentParticle = LevelManager.Instance.CurrentLevel;

		// Starting at 1 leaves element 0's renderer untouched by this loop.
		for(int i = 1; i < p_PrecipPrefab.Length; ++i)
		{
			if(p_PrecipPrefab[i] == null)
				continue;
			
			p_PrecipPrefab[i].renderer.enabled = false;
		
		}

		// A null entry for the level leaves no precipitation shown.
		if(p_PrecipPrefab[currentParticle] == null)
			return;

		p_PrecipPrefab[currentParticle].renderer.enabled = true;

	}

	void OnEnable()
	{

		Messenger.AddListener("TurnOnParticles", ParticleChange);
	}
	
	void OnDisable()
	{
		Messenger.RemoveListener("TurnOnParticles", ParticleChange);
	}
}
