/*
 * Fades a landmark and its child renderers out of the scene. digitize() plays the attached audio,
 * starts a countdown and swaps gradient or non-white materials for the dissolve material, keeping
 * their colors. Update then eases the dissolve amount or fades alpha each frame and deactivates
 * the object at zero. Start must run first so the renderers are collected.
 */
using UnityEngine;

public class Landmark : MonoBehaviour {
	public bool digitized;
	public Material dissolveMaterial;
	public float dissolveCount;
	private float DISSOLVE_DURATION = 2;
	private Component[] renderers;
	// Use this for initialization
	void Start () {
		digitized = false;
		DISSOLVE_DURATION = 2;
		dissolveMaterial = Resources.Load("dissolveGradient") as Material;
		dissolveCount = 0;
		renderers = GetComponentsInChildren<Renderer>();
	}
	
	// Update is called once per frame
	void Update () {
		if(dissolveCount > 0){
			dissolveCount -= Time.deltaTime;
			// Remaps the remaining time onto 0..1, so a count of 2 gives 0 and a count of 1 gives
			// 0.5.
			float dissolveRatio = map(dissolveCount, DISSOLVE_DURATION, 0, 0, 1);
			// Eases in: 0.5 becomes 1 - cos(π/4), about 0.29.
			dissolveRatio = 1 - Mathf.Cos(dissolveRatio * Mathf.PI*.5f);
			// The count can overshoot below zero in the last frame.
			dissolveRatio = Mathf.Clamp01(dissolveRatio);

			foreach(Renderer r in renderers) { 

				if (r.material.HasProperty("_topcolor")){
					r.material.SetFloat("_dissolve", dissolveRatio);
				}else{
					Color d = r.material.color;
					// Alpha falls from 1 to 0 as time runs out.
					d.a = Mathf.Clamp01(map(dissolveCount, DISSOLVE_DURATION, 0, 1, 0));
					r.material.color=d;
					
				}

				if(dissolveCount <= 0){
					gameObject.SetActive(false);
				}
				
			}


		}
	}

	public void digitize(){

		gameObject.GetComponent<AudioSource>().Play();
		digitized = true;
		dissolveCount = DISSOLVE_DURATION;

		foreach(Renderer r in renderers) { 

			if (r.material.HasProperty("_topcolor")){
				Color topColor = r.material.GetColor("_topcolor");
				Color bottomColor = r.material.GetColor("_bottomcolor");
				float size = r.material.GetFloat("_size");
				r.material = dissolveMaterial;
				r.material.SetColor("_topcolor", topColor);
				r.material.SetColor("_bottomcolor", bottomColor);
				r.material.SetFloat("_size", size);
			}else if(r.material.color != Color.white){
				Color d = r.material.color;
				r.material = dissolveMaterial;
				r.material.SetColor("_topcolor", d);
				r.material.SetColor("_bottomcolor", d);
			}
	


		}
	}

	public static float map(float OldValue, float OldMin, float OldMax, float NewMin, float NewMax) 
		{ 
		// Figure out how 'wide' each range is 
		float OldRange = OldMax - OldMin; 

		float NewRange = NewMax - NewMin;  

		// For example, map(1.5, 2, 0, 0, 1) gives (-0.5 * 1) / -2 + 0 = 0.25.
		return  ((OldValue - OldMin) * NewRange) / OldRange + NewMin;

	}

}
