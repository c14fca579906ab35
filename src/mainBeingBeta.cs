/*
 * Runs a scene with three chimps that share one table of sound clips, and watches their
 * aggression. Once all three have spent 5 seconds in total at zero aggression, it fades out to
 * "maleGaze". Calling endSequence instead starts a 2-second countdown that reloads the current
 * scene.
 */
using UnityEngine;
using UnityEngine.VR;
using System.Collections;
using UnityEngine.SceneManagement;

public class mainBeingBeta : MonoBehaviour {

	/// <summary>
	/// Seconds are summed over every frame with all three chimps at zero; the total is not reset
	/// when aggression returns.
	/// </summary>
	private const float TARGET_SUBMISSION = 5.0f;

	public GameObject chimp;			// chimp reference
	public Hashtable audioClips;		// audioClip list
	public GameObject camera;			// camera reference
	chimpBehavior chimpCode0;			// chimp belaviors
	chimpBehavior chimpCode1;
	chimpBehavior chimpCode2;
	public bool end;					// game over
	public float counter;				// counter for level cycle
	public float submission;			// time chimps are submitting

	void Awake () {
		Cursor.visible = false;
		Cursor.lockState = CursorLockMode.Locked;
		if(VRSettings.loadedDevice == VRDeviceType.None)
			Application.targetFrameRate = 60;
		else
			Application.targetFrameRate = 90;
		AudioListener.volume = 0.0f;
	}

	// Use this for initialization
	void Start () {
		end = false;
		counter = 0.0f;
		submission = 0.0f;
		// setup audio clips
		audioClips = new Hashtable();
		loadClip("chimpA", 4);
		loadClip("chimpB", 4);
		loadClip("chimpC", 2);
		loadClip("chimpD", 2);
		loadClip("chimpE", 2);
		loadClip("scratch", 2);
		loadClip("stomp", 4);
		loadClip("ministomp", 3);
		audioClips["chimpDeath"] = Resources.Load("sound/chimpDeath") as AudioClip;
		audioClips["chimpAttack"] = Resources.Load("sound/chimpAttack") as AudioClip;
		// fix up chimps
		chimp = GameObject.Find("chimp0");
		chimpCode0 = chimp.GetComponent<chimpBehavior>();
        // The same Hashtable is handed to all three chimps.
        chimpCode0.audioClips = audioClips;
		chimp = GameObject.Find("chimp1");
		chimpCode1 = chimp.GetComponent<chimpBehavior>();
        chimpCode1.audioClips = audioClips;
		chimp = GameObject.Find("chimp2");
		chimpCode2 = chimp.GetComponent<chimpBehavior>();
        chimpCode2.audioClips = audioClips;
		camera = GameObject.Find("Main Camera");
        gameObject.GetComponent<levelFader>().preload("maleGaze");
        gameObject.GetComponent<levelFader>().fadeIn(1.0f, 1.0f);
	}

	/// <summary>
	/// Loads the keys prefix0 through prefix`max` inclusive, so loadClip("chimpA", 4) stores five
	/// entries, chimpA0 to chimpA4. A clip that fails to load is stored as null by the `as` cast.
	/// </summary>
	void loadClip(string prefix, int max) {
		for(int i=0;i<=max;i++) {
			audioClips[prefix + i] = Resources.Load("sound/" + prefix + i) as AudioClip;
		}
	}

	public void endSequence () {
		counter = 2.0f;
		end = true;
	}

	// Update is called once per frame
	void Update () {
		if(Input.GetKey("escape")) {
			Application.Quit();
		}
		// counter is positive only after endSequence. The reload fires on the frame it drops below
		// zero.
		if(counter > 0.0f) {
			counter -= Time.deltaTime;
			if(counter < 0.0f) {
				SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
			}
		}
		// Aggression must equal exactly zero for the frame to count.
		if(chimpCode0.aggression == 0.0f && chimpCode1.aggression == 0.0f && chimpCode2.aggression == 0.0f) {
			submission += Time.deltaTime;
		}
		// Setting end here, or in endSequence, limits the fade-out to at most one call.
		if(submission > TARGET_SUBMISSION && !end) {
			end = true;
            gameObject.GetComponent<levelFader>().fadeOut(2.0f, "maleGaze");
		}
		Debug.Log(submission);
	}

	public float map(float OldValue, float OldMin, float OldMax, float NewMin, float NewMax) {
		var OldRange = (OldMax - OldMin);
		var NewRange = (NewMax - NewMin);
		var NewValue = (((OldValue - OldMin) * NewRange) / OldRange) + NewMin;
		return NewValue;
	}
}
