/*
 * Builds a tower of prison cells arranged as rings of 20 around a central shaft and raises the
 * player through it. New rings are spawned above and the lowest ring is destroyed. Start lays out
 * 20 floors, and Update keeps the stack moving as the camera climbs. Each frame it also looks for
 * a disobedient prisoner near the centre of view. Such a prisoner stops the climb, shrinks and
 * tints the reticle, raises the detection sound, and builds up exposure. Once enough prisoners
 * have been punished, a three-second countdown fades the scene to "drone".
 */
using UnityEngine;
using System.Collections;
using Vectrosity;
using UnityEngine.VR;

public class MainPanopticon : MonoBehaviour {

	private int sides = 20;
	private int floors = 20;
	private float CAM_SPEED = 0.5f;
	private float side = 1.2f;
	private string[] baked = { "walls", "bedbox", "floor", "bed", "pillow", "sink", "toilet"};
	private float CELL_RANGE = 10.0f;
	private float PEOPLE_RANGE_TOP = 10.0f;
	private float PEOPLE_RANGE_BOTTOM = 10.0f;
	private float MIN_ANGLE = 10.0f;
	private float DETECTION_ANGLE = 15.0f;
	private int SEGMENTS = 60;
	/// <summary>
	/// Upper cap for the reticle size; it uses integer division of the screen height.
	/// </summary>
	private float CROSSHAIR = Screen.height/4;
	private float MIN_RETICLE = 0.6f;
	private float MAX_RETICLE = 0.8f;

	public GameObject roomBaked;
	public GameObject roomPrefab;
	public GameObject cam;
	private float counter;
	private ArrayList prisoners;
	private ArrayList cells;
	private float radius;
	private float alpha;
	private int cycles;
	private float topCell;
	private float cameraHeight;
	private VectorLine crosshair;
	private Vector2 centerScreen;
	private Vector3[] linePoints;
	public Material crosshairMaterial;
	private float cRadius;
	public Color detectColor;

	public GameObject VRGUI;
	public Material reticleMaterial;
	public GameObject player;
	public Texture dot;
	public Texture circle;
	public AudioSource detection;

	public int PUNISHED;
	public int punished;
	public int rowsToDisobedient;
	public int DISOBEDIENCE_CONST;
	public int DISOBEDIENCE_VARIANT;
	void Awake() {
        DISOBEDIENCE_CONST = 1;
		DISOBEDIENCE_VARIANT = 2;
		rowsToDisobedient = 0;
		//Disable the cursor visibility and lock it
        Cursor.visible = false;
		Cursor.lockState = CursorLockMode.Locked;

		//If it is VR then set the target framerate to 90 if not set to 60
		if (VRSettings.loadedDevice != VRDeviceType.None)
            Application.targetFrameRate = 90;
        else
            Application.targetFrameRate = 60;
    }

	// Use this for initialization
	void Start () {

		punished = 0;

		VectorLine.SetCamera3D(cam.GetComponent<Camera>());
		player = GameObject.Find("player");
		detection = GameObject.Find("detection").GetComponent<AudioSource>();
		detection.volume = 0;
		player.transform.position = new Vector3(0,CELL_RANGE,0);
		cameraHeight = CELL_RANGE;
		prisoners = new ArrayList();
		cells = new ArrayList();
		counter = 0f;
		// With 20 sides this is 18° per cell. This is integer division, so it is truncated before
		// it is stored.
		alpha = 360/sides;
		float side2 = side/2.0f;
		// This is the apothem of a regular polygon with side 1.2: 0.6 / tan(9°) ≈ 3.79, so
		// neighbouring cells meet edge to edge.
		radius = side2/ Mathf.Tan(alpha/2*Mathf.Deg2Rad);

		for (int h = 0; h < floors; h++) {
			
			// subject to choose or not to choose
			int specialCell = -1;
			// Each starting floor has a one-in-three chance of holding a single disobedient
			// prisoner.
			if(Random.Range(0, 3) == 0)
				specialCell = Random.Range(0, sides);
		
			for (int i = 0; i < sides; i++){
				float x = Mathf.Cos(i*alpha*Mathf.Deg2Rad)*radius;
				float z = Mathf.Sin(i*alpha*Mathf.Deg2Rad)*radius;
				float y = h*side;
				Vector3 pos1 = new Vector3(x, y, z);
				Vector3 pos2 = new Vector3(0, y, 0);

				Quaternion rot = Quaternion.FromToRotation(Vector3.forward, pos2 - pos1);
				
				// A 180° roll from FromToRotation is dropped while pitch and yaw are kept, so the
				// cell stays upright as it faces the centre.
				if(rot.eulerAngles.z == 180)
					rot = Quaternion.Euler(rot.eulerAngles.x, rot.eulerAngles.y, 0);

				bool cellDisobedient = false;

				if(i==specialCell)
					cellDisobedient = true;

				createCell(pos1, rot, cellDisobedient);
			}
		}
		// The baked reference room only supplies lightmap data to the copies, so it is hidden once
		// all cells exist.
		roomBaked.SetActive(false);

		centerScreen = new Vector2(Screen.width/2, Screen.height/2);

		VRGUI = GameObject.Find("VRGUI");
		reticleMaterial = VRGUI.GetComponent<Renderer>().material;
		reticleMaterial.color = Color.white;
		VRGUI.GetComponent<Reticle>().size = 0.5f;
		VRGUI.SetActive(false);
		
		cRadius = MAX_RETICLE;
		gameObject.GetComponent<levelFader> ().preload("drone");
		gameObject.GetComponent<levelFader>().fadeIn(2, 1);
	}

	GameObject createCell(Vector3 pos, Quaternion rot, bool disob){
		GameObject newCell = Instantiate(roomPrefab, pos, rot);
	
			foreach(string s in baked){

				// Each named child of a new cell gets the lightmap index and scale-offset of the
				// same-named child in the baked room. This lets every copy reuse one baked
				// lightmap, so both rooms need matching child names.
				GameObject bakedCell = roomBaked.transform.Find(s).gameObject;
				int currentBaked = bakedCell.GetComponent<Renderer>().lightmapIndex;
				Vector4 currentScaleOffset = bakedCell.GetComponent<Renderer>().lightmapScaleOffset;
				GameObject insCell = newCell.transform.Find(s).gameObject;

				insCell.GetComponent<Renderer>().lightmapIndex = currentBaked;
				insCell.GetComponent<Renderer>().lightmapScaleOffset = currentScaleOffset;
			}
		
		// topCell tracks the highest ring built so far. Update places the next ring one side
		// length above it.
		if(pos.y>topCell)
			topCell = pos.y;
		cells.Add(newCell);
		// Each cell keeps one of its two prisoner models at random and destroys the other.
		bool woman = Random.Range(0,2)==0?true:false;
		GameObject prisoner = null;
		
		if(woman){
			prisoner = newCell.transform.Find("prisonerWoman").gameObject;
			Destroy(newCell.transform.Find("prisoner").gameObject);
		}else{
			prisoner = newCell.transform.Find("prisoner").gameObject;
			Destroy(newCell.transform.Find("prisonerWoman").gameObject);
		}

		prisoner.GetComponent<Prisoner>().cell = newCell;
		prisoner.GetComponent<Prisoner>().makeDisobedient(disob);
		prisoners.Add(prisoner);

		//set position
		int appearPosition = Random.Range(0, 3);
		// The prisoner stands at a child named after its state plus 0, 1 or 2. The lookup falls
		// back through 0, 1 and 2, and if none exists it keeps the prefab position.
		Transform pos2 = newCell.transform.Find(prisoner.GetComponent<Prisoner>().state + "_" + appearPosition);
		if(pos2==null)
			pos2 = newCell.transform.Find(prisoner.GetComponent<Prisoner>().state + "_" + 0);
		if(pos2==null)
			pos2 = newCell.transform.Find(prisoner.GetComponent<Prisoner>().state + "_" + 1);
		if(pos2==null)
			pos2 = newCell.transform.Find(prisoner.GetComponent<Prisoner>().state + "_" + 2);
		if(pos2!=null){
			prisoner.transform.position = pos2.position;
			prisoner.transform.rotation = pos2.rotation;
		}
		return newCell;
	}

	// Update is called once per frame
	void Update () {

		if(Input.GetKey("escape")){
            Application.Quit();
        }

		if(counter>0){
			counter-=Time.deltaTime;
			if(counter<0){
				//changeScene
				gameObject.GetComponent<levelFader> ().fadeOut(2, "drone");
			}
		}

		cycles++;

		if (Input.GetKey(KeyCode.UpArrow))
		{
			cameraHeight+=0.1f;
			player.transform.position = new Vector3(player.transform.position.x,cameraHeight,player.transform.position.z);
		}

		int specialCell = -1;
		// This counts down per ring, on the frames that build one below.
		if(cameraHeight>topCell-CELL_RANGE){
			if(rowsToDisobedient<=0){
				// This gives 1 or 2, so one ring gets a disobedient prisoner and then every second
				// or third ring after it does too.
				rowsToDisobedient = DISOBEDIENCE_CONST+Random.Range(0, DISOBEDIENCE_VARIANT);
				specialCell = Random.Range(0, sides);
			}else{
				rowsToDisobedient--;
			}
		}
		float y = topCell+side;
		if(cameraHeight>topCell-CELL_RANGE){
			
			for (int i = 0; i < sides; i++){
				float x = Mathf.Cos(i*alpha*Mathf.Deg2Rad)*radius;
				float z = Mathf.Sin(i*alpha*Mathf.Deg2Rad)*radius;
				Vector3 pos1 = new Vector3(x, y, z);
				Vector3 pos2 = new Vector3(0, y, 0);

				Quaternion rot = Quaternion.FromToRotation(Vector3.forward, pos2 - pos1);
				if(rot.eulerAngles.z == 180)
					rot = Quaternion.Euler(rot.eulerAngles.x, rot.eulerAngles.y, 0);

				bool disobedient = false;
				if(i==specialCell)
					disobedient = true;

				createCell(pos1, rot, disobedient);
			}
			// Cells are added in ring order, so the first 20 entries are the lowest ring.
			// Prisoners are removed in step so both lists stay aligned.
			for (int i = 0; i < sides; i++){
				GameObject a = (GameObject)cells[0];
				Destroy(a);
				cells.RemoveAt(0);
				prisoners.RemoveAt(0);
			}
		}

		float detectedAngle = DETECTION_ANGLE;
		GameObject detected = null;
		for (int i = 0; i < prisoners.Count; i++){
			GameObject a = (GameObject)prisoners[i];
			Prisoner p = a.GetComponent<Prisoner>();
			// Disobedient prisoners keep animating even when off screen, as long as they are
			// alive.
			if( (p.mesh.isVisible || p.disobedient) && !p.dead){
				p.anim.enabled = true;
			}else{
				p.anim.enabled=false;
			}


			if(p.disobedient || (a.transform.position.y<cameraHeight+PEOPLE_RANGE_TOP 
			&& a.transform.position.y>cameraHeight-PEOPLE_RANGE_BOTTOM 
			&& p.mesh.isVisible
			&& !p.dead)){
			
				p.resumeAnimation();
			}else{
				p.stopAnimation();
			}

			if(p.disobedient && !p.dead){
				Vector3 direction = a.transform.position - cam.transform.position;
				Vector3 forward = cam.transform.forward;
				float angle = Vector3.Angle(direction, forward);
				
				float dist = Vector3.Distance(a.transform.position, cam.transform.position);
				// This picks the living disobedient prisoner at the smallest angle from the view
				// direction, within 15° and 6 units.
				if((a.transform.position.y>cam.transform.position.y && dist<3.5f) || dist<6f){
					if(angle<detectedAngle){
						detected = a;
						detectedAngle = angle;
					}
				}
			}
		}
		if(detected != null){
			VRGUI.SetActive(true);
			// For example, at 12.5° the volume is 0.5 and the reticle is 0.7. Both reach their
			// extremes at 10°.
			detection.volume = map(detectedAngle, DETECTION_ANGLE, MIN_ANGLE, 0, 1);
			cRadius = map(detectedAngle, DETECTION_ANGLE, MIN_ANGLE, MAX_RETICLE, MIN_RETICLE);
			if(cRadius>CROSSHAIR){
				cRadius=CROSSHAIR;
			}
			float factor = map(detectedAngle, DETECTION_ANGLE, MIN_ANGLE, 0, 1);
			reticleMaterial.color = Color.Lerp(Color.white, detectColor, factor);
			float fixedSize = cRadius;
			
			if(detectedAngle<MIN_ANGLE){
				Prisoner p = detected.GetComponent<Prisoner>();
				p.exposure+=Time.deltaTime;

				// punished goes up on every frame the exposure stays above the limit. The
				// countdown is set only while counter is 0, so it starts once.
				if(p.exposure>p.MAX_EXPOSURE){
					punished++;
					if(punished>PUNISHED){
						if(counter==0){
							counter = 3;
						}
					}
				}
				// Perlin noise makes the reticle size jitter by up to ±0.05, and exposure adds up
				// to 0.2 green to its colour.
				fixedSize = cRadius + (Mathf.PerlinNoise(Time.time*30, 1)-0.5f)*0.1f;
				float p1 = map(detected.GetComponent<Prisoner>().exposure, 0, detected.GetComponent<Prisoner>().MAX_EXPOSURE, 0, 0.2f);
				reticleMaterial.color = new Color(detectColor.r, detectColor.g + p1, detectColor.b);
			}
			VRGUI.GetComponent<Reticle>().size = fixedSize;
		}else{
			if(cRadius>MIN_RETICLE){
				// The reticle shrinks by an eighth each frame: 0.8, 0.7, 0.6125, then it is
				// clamped to 0.6. On the next frame the GUI is hidden and the sound is muted.
				cRadius-=cRadius/8;
				if(cRadius<=MIN_RETICLE){
					cRadius=MIN_RETICLE;
				}
			}else{
				VRGUI.SetActive(false);
				detection.volume = 0;
			}
			
			float factor = map(cRadius, MAX_RETICLE, MIN_RETICLE, 0, 1);
			reticleMaterial.color = Color.Lerp(detectColor, Color.white, factor);
			VRGUI.GetComponent<Reticle>().size = cRadius;
		}
		
		// The climb pauses while a prisoner is targeted.
		if(detected==null){
			cameraHeight +=CAM_SPEED*Time.deltaTime;
			player.transform.position = new Vector3(player.transform.position.x,cameraHeight,player.transform.position.z);
		}
	}
	/// <summary>
	/// Linear remap: map(12.5, 15, 10, 0, 1) = ((12.5 − 15) × 1) / (−5) + 0 = 0.5. Reversed ranges
	/// work, and values are not clamped.
	/// </summary>
	public static float map(float OldValue, float OldMin, float OldMax, float NewMin, float NewMax){
		float OldRange = OldMax - OldMin;
		float NewRange = NewMax - NewMin;
		float NewValue = (((OldValue - OldMin) * NewRange) / OldRange) + NewMin;
		return(NewValue);
	}
}
