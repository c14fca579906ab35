/*
 * Drives a scene through the phases in the `phase` string: billboards, popups, VR, gearing, drop,
 * fade, cyberspace, fadeOut. Start fits every tagged billboard with a blackout plane, a Billboard
 * component and a logo instance, pauses the bus spline and fades in. Update tests the phases in a
 * fixed order each frame, so a switch to a phase tested later in that order runs in the same
 * frame. The timed phases share `counter`, and gearing and drop also share `startPos`. The
 * cyberspace phase ends by fading out to "panopticon", which Start preloads.
 */
using UnityEngine;
using UnityEngine.VR;
using System.Collections;

public class mainAdLand : MonoBehaviour {

	public GameObject[] billboards;
	public GameObject player;
	public GameObject logoPrefab;
	public GameObject carPrefab;
	public GameObject popupPrefab;
	public ArrayList popups;
	public float minDistance = 5.0f;
	public float popupDistance = 13.0f;
	public Vector3 lastAngle;
    public GameObject camera;
    public Camera cameraComponent;
    public SplineInterpolator splineScript;
    public int popupsAvoided;
    public GameObject oculusDisplay;
    public GameObject oculus;
    public float counter;
    public Quaternion startRot;
    public Vector3 startPos;
    public AudioClip wearSoundEffect;
    public GameObject cyberSpace;
    public GameObject VRLogo;
    public GameObject head;
    public blinkCamera eyelids;
    public CharacterController characterController;
    public string phase = "";

    /// <summary>
    /// Sets both how far ahead the headset display appears and the far end of the cone opacity
    /// mapping.
    /// </summary>
    float OCULUS_DISTANCE = 10.0f;
	// Use this for initialization

	void Awake () {
		Cursor.visible = false;
		if(VRSettings.loadedDevice == VRDeviceType.None)
			Application.targetFrameRate = 60;
		else {
			Application.targetFrameRate = 90;
			// With a headset loaded, the tracking origin is reset so the view starts from the
			// current head pose.
			InputTracking.Recenter();
		}
		AudioListener.volume = 0.0f;
	}

	void Start () {
		billboards = GameObject.FindGameObjectsWithTag("billboard");
        camera = GameObject.Find("Main Camera");
		cameraComponent = camera.GetComponent<Camera>();
        popupsAvoided = 0;
        splineScript = GameObject.Find("bus").GetComponent<SplineInterpolator>();
        characterController = GameObject.Find("player").GetComponent<CharacterController>();
        oculusDisplay = GameObject.Find("oculusDisplay");
        oculus = GameObject.Find("oculus");
        eyelids = camera.GetComponent<blinkCamera>();
        // These objects are looked up before being deactivated, because GameObject.Find returns
        // only active objects.
        oculusDisplay.SetActive(false);
        cyberSpace = GameObject.Find("cyberSpace");
        cyberSpace.SetActive(false);
        VRLogo = GameObject.Find("VRLogo");
        VRLogo.SetActive(false);
		
		foreach(GameObject billboard in billboards) {
			// create blackout cover
			GameObject blackout = GameObject.CreatePrimitive(PrimitiveType.Plane);
			// Parenting to the billboard makes the plane follow the board's transform and scale.
			blackout.transform.parent = billboard.transform;
			blackout.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			blackout.transform.localRotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
			blackout.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			blackout.GetComponent<Renderer>().material = Resources.Load("blackOutMaterial") as Material;
			billboard.AddComponent<Billboard>();
			GameObject bdLogo = GameObject.Instantiate(logoPrefab);
			bdLogo.transform.parent = billboard.transform;
			// The small local z offset keeps the logo out of the board's own plane.
			bdLogo.transform.localPosition = new Vector3(0.0f, 0.0f, -0.001f);
			bdLogo.transform.localRotation = Quaternion.identity;
			bdLogo.GetComponent<logoCycle>().background = billboard;
            // Each logo gets its own cycle length between 0.2 and 1.0 seconds, so the boards do
            // not change in step.
            bdLogo.GetComponent<logoCycle>().delay = Random.Range(0.2f, 1.0f);
			billboard.GetComponent<Billboard>().audioSource = bdLogo.GetComponent<AudioSource>();
			billboard.GetComponent<Billboard>().logoScript = bdLogo.GetComponent<logoCycle>();
			// Boards more than twice as wide as tall hide the logo sprite. Abs keeps the ratio
			// positive for mirrored scales.
			if(Mathf.Abs(billboard.transform.localScale.x / billboard.transform.localScale.y) > 2) {
				bdLogo.GetComponent<SpriteRenderer>().enabled = false;
			} 
			// Counter-scales the logo so it stays square in world space. For a board scaled (4,
			// 2), s is 0.5, giving the logo (0.05, 0.1), and 4·0.05 equals 2·0.1.
			if(billboard.transform.localScale.x < billboard.transform.localScale.y) {
				float s = (billboard.transform.localScale.x / billboard.transform.localScale.y);
				bdLogo.transform.localScale = new Vector3(0.1f, 0.1f * s, 1.0f);
			} else {
				float s = (billboard.transform.localScale.y / billboard.transform.localScale.x);
				bdLogo.transform.localScale = new Vector3(0.1f * s, 0.1f, 1.0f);
			}
		}
		player = GameObject.Find("player");
		popups = new ArrayList();
		lastAngle = camera.transform.forward;
        phase = "billboards";
        splineScript.pause();
        
        gameObject.GetComponent<levelFader>().preload("panopticon");
        gameObject.GetComponent<levelFader>().fadeIn(2.0f, 1.0f);
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKey("escape")) {
			Application.Quit();
		}
		if(phase == "popups") {
            splineScript.pause();
			// A popup spawns only on every 40th frame and only after the view has turned more than
			// 10 degrees. Because each spawn resets lastAngle, the next popup needs another such
			// turn.
			float a = Vector3.Angle(lastAngle, camera.transform.forward);
            if(a>10.0f && Time.frameCount%40 == 0) {
                GameObject popup = GameObject.Instantiate(popupPrefab);
                popup.transform.position = camera.transform.position + camera.transform.forward * popupDistance;
                popup.transform.LookAt(player.transform.position);
                float scale = Random.Range(0.5f,1.0f);
                popup.transform.localScale = new Vector3(scale, scale, scale);
                // Each popup spawns 0.03 units closer than the one before.
                popupDistance -= 0.03f;
                popups.Add(popup);
                lastAngle = camera.transform.forward;
                popupsAvoided++;
            }
            // The 21st popup ends this phase.
            if(popupsAvoided > 20) {
                for(int i=0; i<popups.Count; i++) {
                    // Entries Unity has already destroyed compare equal to null and are skipped.
                    GameObject popup = popups[i] as GameObject;
                    if(popup != null) {
                        Destroy(popup);
                    }
                }
                phase = "VR";
                // Unparenting makes the player's position independent of its former parent's
                // motion.
                player.transform.parent = null;
                Vector3 d = camera.transform.position + camera.transform.forward * OCULUS_DISTANCE;
                // The display is placed OCULUS_DISTANCE ahead of the camera on the ground plane at
                // y 0.
                oculusDisplay.transform.position = new Vector3(d.x, 0.0f, d.z);
                oculusDisplay.SetActive(true);
				oculusDisplay.GetComponent<AudioSource>().Play();
				oculus.GetComponent<AudioSource>().Play();
            } 
		}
        if(phase == "VR") {
            Vector3 oculusScreen = cameraComponent.WorldToScreenPoint(oculus.transform.position);
            // Flips y from Unity's bottom-left screen origin. Then z > 0 below means the headset
            // is in front of the camera.
            oculusScreen = new Vector3(oculusScreen.x, cameraComponent.pixelHeight - oculusScreen.y, oculusScreen.z);
            float distanceFromCenter = Vector2.Distance(new Vector2(oculusScreen.x, oculusScreen.y),
                new Vector2(cameraComponent.pixelWidth / 2, cameraComponent.pixelHeight / 2));
            float distanceFromOculus = Vector3.Distance(oculus.transform.position, camera.transform.position);
            Vector3 directionVector = oculus.transform.position - camera.transform.position;
            // The pull zone is one fifth of the screen width, 384 px on a 1920 px screen. At the
            // centre speed is 0.1, and at the zone's edge it is 0. The direction vector is not
            // normalized, so the motion also slows as the gap closes.
            float range = cameraComponent.pixelWidth/5;
            if(distanceFromCenter < range && oculusScreen.z > 0.0f) {
                float speed = map(distanceFromCenter, range, 0.0f, 0.0f, 0.1f);
                characterController.Move(directionVector*speed*Time.smoothDeltaTime);
                // The cone's opacity is 0.25 at 10 units and falls to 0 at 2 units.
                float vibe = map(distanceFromOculus, OCULUS_DISTANCE, 2.0f, 0.25f, 0.0f);
                GameObject.Find("cone").GetComponent<Renderer>().material.SetFloat("_opacity", vibe);
                // Within 2 units the headset's own rotation script is turned off, and its pose is
                // captured as the start of a 2-second move.
                if(distanceFromOculus < 2.0f) {
                    phase = "gearing";
                    counter = 2.0f;
                    startRot = oculus.transform.rotation;
                    oculus.GetComponent<oculusRotate>().enabled = false;
                     startPos = oculus.transform.position;
                }
            }
        }

        if(phase == "gearing" && counter > 0.0f) {
            counter -= Time.deltaTime;
            if(counter > 0.0f) {
                // t runs from 0 to 1 as the counter falls from 2 to 0; for example, counter 1.5
                // gives t 0.25. The target takes the camera's yaw and roll with zero pitch, and a
                // point 2 units high above the camera.
                float t = map(counter, 2.0f, 0.0f, 0.0f, 1.0f);
                Quaternion endRot = Quaternion.Euler(new Vector3(0.0f, camera.transform.eulerAngles.y,
                    camera.transform.eulerAngles.z));
                oculus.transform.rotation = Quaternion.Lerp(startRot, endRot, t);
                oculus.transform.position = Vector3.Lerp(startPos, new Vector3(camera.transform.position.x, 2.0f,
                    camera.transform.position.z), t);
            } else {
                // Recaptured so the drop starts where the gearing move ended.
                startPos = oculus.transform.position;
                phase = "drop";
                counter = 0.5f;
            }
        }

        if(phase == "drop" && counter > 0.0f) {
            counter -= Time.deltaTime;
            if(counter > 0.0f) {
                float t = map(counter, 0.5f, 0.0f, 0.0f, 1.0f);
                // This ease-in starts slowly and speeds up: t 0.5 becomes 1 − cos(π/4), about
                // 0.29.
                t = 1.0f - Mathf.Cos(t*Mathf.PI*0.5f);
                // Lands the headset at the player's x/z, at camera height.
                oculus.transform.position = Vector3.Lerp(startPos, new Vector3(player.transform.position.x, 
                    camera.transform.position.y, player.transform.position.z), t);
            } else {
                phase = "fade";
				// The looping clip is swapped for the one-shot wear sound, and the eyelids close
				// over the same 0.5 seconds as the counter.
				oculus.GetComponent<AudioSource>().Stop();
				oculus.GetComponent<AudioSource>().clip = wearSoundEffect;
				oculus.GetComponent<AudioSource>().loop = false;
				oculus.GetComponent<AudioSource>().Play();
                counter = 0.5f;
                eyelids.close (0.5f);
            }
        }

        if(phase == "fade" && counter > 0.0f) {
            counter -= Time.deltaTime;
            if (counter > 0.0f) { 
                float t = map(counter, 0.5f, 0.0f, 0.0f, 1.0f);
                t = 1.0f - Mathf.Cos(t*Mathf.PI*0.5f);
            } else {
                phase = "cyberspace";
                eyelids.open(0.5f);
                oculusDisplay.SetActive(false);
                // Cyberspace is placed 1.5 units below the player's ground position and lasts 10
                // seconds.
                cyberSpace.transform.position = new Vector3(player.transform.position.x, -1.5f, player.transform.position.z);
                cyberSpace.SetActive(true);
                VRLogo.SetActive(true);
                counter = 10.0f;
            }
        }

        if(phase == "cyberspace" && counter > 0.0f) {
            counter -= Time.deltaTime;
            // Runs once: "fadeOut" matches no phase check, so Update then does nothing but watch
            // for escape.
            if(counter < 0.0f) {
                phase = "fadeOut";
                gameObject.GetComponent<levelFader>().fadeOut(1.0f, "panopticon");
            }
        }

		if(phase == "billboards"){
			if(Time.frameCount%40 == 0) {
				GameObject carContainer = GameObject.Instantiate(carPrefab);
				GameObject theCar = carContainer.transform.Find("car").gameObject; 
				// The integer Random.Range excludes its maximum, so this picks one of carPath1 to
				// carPath8. The container starts at that path's pt01.
				int path = Random.Range(1,9);
                theCar.transform.localPosition = new Vector3(2.5f, 0.0f, 0.0f);
                GameObject theSpline = GameObject.Find("carPath" + path);
				carContainer.GetComponent<SplineController>().SplineRoot = theSpline;
				carContainer.transform.position = theSpline.transform.Find("pt01").position;
			}
			foreach(GameObject billboard in billboards) {
				if(billboard != null) {
					float distance = Vector3.Distance(billboard.transform.position, player.transform.position);
					Billboard bdComponent = billboard.GetComponent<Billboard>();
					// The isOpen checks keep open() and close() from running every frame. A
					// distance exactly equal to minDistance changes nothing.
					if(distance < minDistance  && bdComponent.isOpen == false) {
						bdComponent.open();
					}
					if(distance > minDistance && bdComponent.isOpen)
						bdComponent.close();
				}
			}
            // The bus reaching the end of its spline ends this phase. The billboards array keeps
            // the destroyed references, which is why the loops test for null.
            if(splineScript.endPath) {
                phase = "popups";
				// A vector opposite to forward makes the angle 180 degrees (Angle ignores length),
				// so the first popup needs no turn.
				lastAngle = camera.transform.forward * -0.5f;
				foreach(GameObject billboard in billboards) {
					if(billboard != null) {
						Destroy(billboard);
					}
				}
            }
        }
		
	}

	/// <summary>
	/// Same linear remap as logoCycle.map, used with reversed ranges so that values fall as the
	/// input nears OldMax.
	/// </summary>
	public static float map(float OldValue, float OldMin, float OldMax, float NewMin, float NewMax) {
		var OldRange = (OldMax - OldMin);
		var NewRange = (NewMax - NewMin);
		var NewValue = (((OldValue - OldMin) * NewRange) / OldRange) + NewMin;
		return NewValue;
	}
}
