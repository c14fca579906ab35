/*
 * Pulls the player toward a fruit object while they keep it near the centre of the view. Each
 * frame, the fruit's offset from screen centre and its 3D distance drive camera height, move
 * speed, an arm's blend shape, colour and rotation, colour saturation, overlay intensity and synth
 * volume. A smoothed vision value, which rises while the fruit stays centred and in front of the
 * camera, gates the visual and audio changes. Start must find the named scene objects before
 * Update runs, and a single fade to the next level starts once the fruit is within 2 units.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

using UnityEngine.VR;

public class mainIsland : MonoBehaviour {

	public GameObject camera;
	public Camera cameraComponent;
	public GameObject player;
	public CharacterController characterController;
	public GameObject fruit;

	float startDistance;
	float startHeight;
	public float speed;
	bool end;

	public float startSpeed;
	public float maxSpeed;
	public float maxAngle = 30;

	Material fruitMat;
	public Color startTopColor;
	public Color startBottomColor;
	public Color endTopColor;
	public Color endBottomColor;

	public int screenShotNum;

	public bool screenRecording;

	// arm
	public GameObject arm;
	public Material armMaterial;
	public GameObject armContainer;

	public Color startArmColor;
	public Color endArmColor;

	public Color startArmShadow;
	public Color startArmHighlight;

	public Color endArmShadow;
	public Color endArmHighlight;

	SkinnedMeshRenderer skinnedMeshRenderer;
	Mesh skinnedMesh;
	public float blendHand;

	private float maxHeight = 1.0f;

	public GameObject logoPrefab;

	public ColorCorrectionCurves colorCorrection;
	public IslandOverlay overlay;
	public float vision;
	public float armOffset;

	public AudioSource synthSound;

	/// <summary>
	/// Mutes all audio through the global listener volume and hides and locks the cursor before the
	/// scene starts.
	/// </summary>
	void Awake() {
		Cursor.visible = false;
		Cursor.lockState = CursorLockMode.Locked;
		AudioListener.volume = 0;
	}

	// Use this for initialization
	void Start () {
		end = false;
		// With a VR device loaded, the speed cap is lower, the target frame rate is 90 and the arm
		// sits below the player's height instead of above it.
		if (VRSettings.loadedDevice != VRDeviceType.None) {
			Application.targetFrameRate = 90;
			startSpeed = .05f;
			maxSpeed = .2f;
			armOffset = -.5f;
		} else {
			startSpeed = .05f;
			maxSpeed = .3f;
			Application.targetFrameRate = 60;
			armOffset = 1f;
		}

		vision = 0;

		speed = startSpeed;
		camera = GameObject.Find("Main Camera");
		cameraComponent = camera.GetComponent<Camera>();
		colorCorrection = camera.GetComponent<ColorCorrectionCurves>();
		overlay = camera.GetComponent<IslandOverlay>();

		player = GameObject.Find("player");
		characterController = player.GetComponent<CharacterController>();
		armContainer = GameObject.Find("armContainer");

		fruit = GameObject.Find("fruit");
		synthSound = GameObject.Find("synth").GetComponent<AudioSource>();

		// startDistance is the reference distance that every later map() call scales against.
		startDistance = Vector3.Distance(fruit.transform.position,camera.transform.position);
		startHeight = camera.transform.localPosition.y;

		fruitMat = GameObject.Find("fruit mesh").GetComponent<Renderer>().material;

		arm = GameObject.Find("arm");
		skinnedMeshRenderer = arm.GetComponent<SkinnedMeshRenderer>();
		skinnedMesh = arm.GetComponent<SkinnedMeshRenderer>().sharedMesh;

		// The arm starts at full blend weight 100, which Update lowers toward -50 as the fruit
		// gets close.
		skinnedMeshRenderer.SetBlendShapeWeight(0,100);
		armMaterial = arm.GetComponent<Renderer>().material;


		arm.SetActive(false);

		this.gameObject.GetComponent<levelFader>().preload("beingBeta");
		this.gameObject.GetComponent<levelFader>().fadeIn(4,1);
	}
	
	// Update is called once per frame
	void Update () {

		if (Input.GetKey("escape"))
		     Application.Quit();
		   
		Vector3 fruitScreenPos = cameraComponent.WorldToScreenPoint(fruit.transform.position);
		fruitScreenPos = new Vector3(fruitScreenPos.x, cameraComponent.pixelHeight-fruitScreenPos.y, fruitScreenPos.z);


		float distance2D = Vector2.Distance(new Vector2(fruitScreenPos.x,fruitScreenPos.y),new Vector2(cameraComponent.pixelWidth/2, cameraComponent.pixelHeight/2));
		float distance3D = Vector3.Distance(fruit.transform.position,camera.transform.position);
		 
		bool invert = false;
		// A negative z means the fruit is behind the camera, so its projected screen point cannot
		// count as centred.
		if (fruitScreenPos.z < 0) {
			invert = true;
		}

		Vector3 toTarget = fruit.transform.position - camera.transform.position;
		Vector3 toForward = camera.transform.forward;

		// Get the angle in degrees between 0 and 180
		float angle = Vector3.Angle(toTarget, toForward);
	
		float closeOffset  = 4.0f;
		float removeOffset  = 3.0f;

		// arm blendShape
		if (distance3D < startDistance/closeOffset) {

			blendHand = map(distance3D,startDistance/closeOffset,0,100,-50);
			skinnedMeshRenderer.SetBlendShapeWeight(0,blendHand);
			float per = map(distance3D,startDistance/closeOffset,0,0,1);
			armMaterial.color = Color.Lerp(startArmColor,endArmColor, per);
		}

		// map() does not clamp, so beyond startDistance the height extrapolates past startHeight.
		float playerHeight = map(distance3D, startDistance, 0, startHeight, maxHeight);
		camera.transform.localPosition = new Vector3(camera.transform.localPosition.x, playerHeight, camera.transform.localPosition.z);


		float percent = map(distance3D,startDistance,0,0,1);
		// This is an ease-in curve: a linear 0.5 becomes 1 - cos(pi/4), about 0.29, so speed ramps
		// up late.
		percent = 1-Mathf.Cos(percent*Mathf.PI*.5f);

		speed = Mathf.Lerp(startSpeed,maxSpeed,percent);

		float newXRot;
		float rockX = Mathf.Sin(Time.frameCount/30f)*1;
		float rockY = Mathf.Cos(Time.frameCount/24f)*1.5f;
		// The arm is shown only when the fruit is within maxAngle of the view direction and within
		// a third of startDistance. Otherwise the container swings to 90 degrees and the arm is
		// hidden once it gets there.
		if (angle < maxAngle && distance3D < startDistance/removeOffset) {
			arm.SetActive(true);

			newXRot = camera.transform.eulerAngles.x + rockX;
		} else {
			newXRot = 90;
		}

		// The lock radius is a fifth of the screen width, for example 384 px at 1920.
		float pixelLocked = cameraComponent.pixelWidth/5;
	
		float lockedDist = map(distance2D,pixelLocked,0, 0, 1);
		lockedDist = Mathf.Clamp01(lockedDist);

		if (invert) {
			lockedDist = 0;
		}

		if (distance2D < pixelLocked && !invert) {
			float moveSpeed = map(distance2D,pixelLocked,0, 0, speed);
			// toTarget is not normalized, so the step also grows with the distance to the fruit.
			characterController.Move(toTarget*moveSpeed*Time.smoothDeltaTime);
		}

		float overlayLockedDistance = map(distance3D,startDistance,0,1,2);
		// Each frame closes 1/40 of the gap, so this smoothing depends on frame rate.
		vision = vision + ((lockedDist - vision)/40);

		colorCorrection.saturation = Mathf.Lerp(0,overlayLockedDistance,vision);
		overlay.intensity = Mathf.Lerp(1,0,vision);

		float synthVol = map(distance3D, startDistance,0,0,1);
		synthSound.volume = Mathf.Lerp (0,synthVol,vision);


		// Turn rate goes from 40 deg/s when aligned to 100 at 30 degrees off. It is unclamped, so
		// larger gaps turn faster still.
		float rotAcceSpeed = map(Mathf.Abs(Mathf.DeltaAngle(armContainer.transform.eulerAngles.x, newXRot)),0,30,40,100);
		float rotAcceSpeedY = map(Mathf.Abs(Mathf.DeltaAngle(armContainer.transform.eulerAngles.y, camera.transform.eulerAngles.y+rockY)),0,30,40,100);

		float newRotX = Mathf.MoveTowardsAngle(armContainer.transform.eulerAngles.x, newXRot, (rotAcceSpeed)*Time.deltaTime);
		float newRotY = Mathf.MoveTowardsAngle(armContainer.transform.eulerAngles.y, camera.transform.eulerAngles.y+rockY, (rotAcceSpeedY)*Time.deltaTime);

		armContainer.transform.eulerAngles = new Vector3(newRotX,newRotY,0);
		// An exact comparison works here because newXRot is only ever assigned the literal 90 on
		// this branch.
		if (newXRot == 90) {
			float angleDifference = Mathf.Abs(armContainer.transform.eulerAngles.x-newXRot);
			if (angleDifference < .01f) {
				arm.SetActive(false);
			}
		}
		armContainer.transform.position = new Vector3(camera.transform.position.x, player.transform.position.y+armOffset, camera.transform.position.z);

		// The end flag ensures fadeOut is requested once, even though the distance stays under 2.
		if (distance3D < 2 && !end) {
			end = true;
			this.gameObject.GetComponent<levelFader>().fadeOut(1,"beingBeta");
		}
	}

	/// <summary>
	/// Linear remap with no clamping, for example map(5,0,10,0,100) gives 50. Equal OldMin and
	/// OldMax divide by zero.
	/// </summary>
	public static float map(float OldValue, float OldMin, float OldMax, float NewMin, float NewMax){

		float OldRange = (OldMax - OldMin);
		float NewRange = (NewMax - NewMin);
		float NewValue = (((OldValue - OldMin) * NewRange) / OldRange) + NewMin;

		return(NewValue);
	}
}
