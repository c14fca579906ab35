/*
 * Runs an elevator ride that lights one floor indicator at a time, moves to the next floor every
 * four seconds with a ding, and fades to the "italy" scene after floor 6. Each frame it also casts
 * a ray through the screen centre and raises xRay on the ElevatorPerson at the root of whatever it
 * hits, so looking at someone builds that value up.
 */
using UnityEngine;
using UnityEngine.VR;

public class MainMaleGaze : MonoBehaviour{

	private GameObject guy;
	private Material[] guyClothes;
	private Camera cameraComponent;
	private int floor;
	private float count;
	private float FLOOR_TIME;
	public AudioSource elevatorDing;
	private bool end;
	// Use this for initialization
	void Awake() {
        //Disable the cursor visibility and lock it
        Cursor.visible = false;
		Cursor.lockState = CursorLockMode.Locked;

		//If it is VR then set the target framerate to 90 if not set to 60
		if (VRSettings.loadedDevice != VRDeviceType.None)
            Application.targetFrameRate = 90;
        else
            Application.targetFrameRate = 60;

		AudioListener.volume = 0;
    }
	void Start(){
		floor = 1;
		FLOOR_TIME = 4.0f;
		count = FLOOR_TIME;
		end = false;
		cameraComponent = GameObject.Find("Main Camera").GetComponent<Camera>();
		elevatorDing = GameObject.Find("elevatorDing").GetComponent<AudioSource>();
		guy = GameObject.Find("guySkin");
		changeFloor(floor, true);

		gameObject.GetComponent<levelFader> ().preload("italy");
		gameObject.GetComponent<levelFader>().fadeIn(1, 1);
	}
	// Update is called once per frame
	void Update () {

		if(Input.GetKey("escape")){
            Application.Quit();
        }

		count-=Time.deltaTime;
		// Timeline: floor 1 lights at start; at 4, 8, 12, 16 and 20 seconds the lit floor goes
		// dark and the next one lights. At 24 seconds floor reaches 7, the fade starts and end
		// blocks any further steps.
		if(count<0 && !end){
			count = FLOOR_TIME;
			changeFloor(floor, false);
			floor++;
			if(floor>=7){
				//switch to next scene

				gameObject.GetComponent<levelFader> ().fadeOut(1, "italy");
				end = true;
			}else{
				changeFloor(floor, true);
			}
		}

		RaycastHit hit;
		Ray ray = cameraComponent.ScreenPointToRay(new Vector2(Screen.width / 2, Screen.height / 2));

        if (Physics.Raycast(ray, out hit)){
			// Every second the player keeps looking adds 2 to xRay.
			hit.transform.root.gameObject.GetComponent<ElevatorPerson>().xRay += Time.deltaTime*2;
        }
	}

	void changeFloor(int n, bool on){
		
		// The ding starts on every call, including the turn-off call that comes just before each
		// new light.
		elevatorDing.Play();

		// The indicator is looked up by name, so scene objects must be named floor1 to floor6.
		GameObject light = GameObject.Find("floor"+n);
		light.GetComponent<Renderer>().material.EnableKeyword("_EMISSION");
		Debug.Log(light);
		if(on)
			light.GetComponent<Renderer>().material.SetColor("_EmissionColor", Color.white*10);
		else
			light.GetComponent<Renderer>().material.SetColor("_EmissionColor", Color.black*0);
	}
}
