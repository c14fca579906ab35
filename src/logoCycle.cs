/*
 * Animates one billboard logo in repeating cycles of `delay` seconds. Each time the countdown
 * drops below zero, it restarts the audio at a random point, jumps the "logos" animation to a
 * random frame and gives the background a random emission colour. The volume ramps up over the
 * first `fadeTime` of each cycle and down over its last.
 */
using UnityEngine;

public class logoCycle : MonoBehaviour {

	public Animator anim;
	public AudioSource audio;
	public float delay;
	public GameObject background;
	private Material bgMat;
	public Color [] colors;
	public float targetVolume;

	private float cycleCounter;
	private float fadeTime = 0.2f;

	// Use this for initialization
	void Start () {
		anim = gameObject.GetComponent<Animator>();
		// Speed zero freezes the animator, so each cycle shows one still frame, chosen by the
		// random normalized time passed to Play.
		anim.speed = 0.0f;
		audio = GetComponent<AudioSource>();
		targetVolume = 0.5f;
		audio.volume = 0.0f;
		if(background != null)
			bgMat = background.GetComponent<Renderer>().material;
		cycleCounter = delay;
	}
	
	// Update is called once per frame
	void Update () {
		if(cycleCounter < 0.0f) {
			cycleCounter = delay;
			audio.volume = 0.0f;
			audio.time = Random.Range(0.0f, audio.clip.length);
			if(anim.enabled)
				anim.Play("logos", -1, Random.Range(0.0f, 1.0f));
			if(bgMat != null) 
				bgMat.SetColor("_EmissionColor", colors[Random.Range(0, colors.Length)]);
		}
		if(cycleCounter > (delay - fadeTime)) {
			audio.volume = map(cycleCounter, delay, delay - fadeTime, 0.0f, targetVolume);
		}
		if(cycleCounter < fadeTime) {
			// Checked after the fade-in, so when `delay` is under twice `fadeTime` the fade-out
			// wins; with fadeTime 0.2 and counter 0.1, map gives 0.25.
			audio.volume = map(cycleCounter, fadeTime, 0.0f,targetVolume, 0.0f);
		}
		cycleCounter -= Time.deltaTime;
	}

	/// <summary>
	/// Linear remap: OldMin maps to NewMin and OldMax to NewMax. OldMin must differ from OldMax, or
	/// the division by OldRange breaks.
	/// </summary>
	public static float map(float OldValue, float OldMin, float OldMax, float NewMin, float NewMax) {
		var OldRange = (OldMax - OldMin);
		var NewRange = (NewMax - NewMin);
		var NewValue = (((OldValue - OldMin) * NewRange) / OldRange) + NewMin;
		return NewValue;
	}
}
