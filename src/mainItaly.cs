/*
 * Runs the landmark-photo scene. Each frame it picks the undigitized landmark nearest the screen
 * centre inside a vertical band and, when that landmark is close enough, raises the phone. It
 * pulls the player toward the landmark faster the better it is centred, and digitizes it once
 * within PHOTO_DISTANCE. Two timers are shared across frames: postShotCount drives the flash and
 * holds the phone up after a shot, and cameraCount drives the phone's raise and lower animation.
 * When every landmark is digitized, a three-second countdown fades the scene out to "adLand".
 */
using UnityEngine;
using System.Collections;

public class mainItaly : MonoBehaviour
{
    public GameObject player;
    public GameObject camera;
    public GameObject phone;
    public Camera cameraComponent;
    /// <summary>
    /// Random offsets into Perlin noise, one per axis, so the phone's three wobble curves differ
    /// from each other and from run to run.
    /// </summary>
    private float rnd1;
    private float rnd2;
    private float rnd3;
    /// <summary>
    /// Holds the five scene objects found in Start; its Count is also the number of souvenirs
    /// needed to finish.
    /// </summary>
    public ArrayList landmarks;
    public CharacterController characterController;
    public float MIN_SPEED;
    private bool cameraOn;
    /// <summary>
    /// Runs from 0 up to CAMERA_PULL_TIME while the phone is raised and back down to 0 while it is
    /// lowered; it drives the phone's position and scale.
    /// </summary>
    private float cameraCount;
    /// <summary>
    /// Seconds left of the post-shot period, starting at POST_SHOT. While positive it fades the
    /// flash, keeps cameraOn from dropping and blocks the pull.
    /// </summary>
    private float postShotCount;
    private Material flash;
    private Camera phoneCameraComponent;

    public float phoneDistance = 1f;
    public float drunk = 1f;
    public float shaky = 1f;

    public float MAX_ANGLE = 30f;
    public float MAX_SPEED = 0.6f;
    public float CAMERA_DISTANCE = 20f;
    private float CAMERA_PULL_TIME = 0.5f;
    public float PHOTO_DISTANCE = 10f;
    private float PICTURE_Y_OFF = 2f;
    public float POST_SHOT = 1f;
    public float PLAYER_Y = 0.8f;
    public int screenShotNum;
    public bool screenRecording;
    public AudioSource teleportSound;
    public AudioSource movementSound;
    public AudioSource ambientSound;
    public float teleportTargetVolume;
    public float movementTargetVolume;
    public float movementTargetPitch;
    private int souvenirs;
    /// <summary>
    /// End-of-scene countdown. It is 0 until every landmark is digitized, then set to 3.
    /// </summary>
    private float counter;


    void Awake()
    {
        souvenirs = 0;
        counter = 0;
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
        // Targets 90 fps when a VR device is loaded and 60 fps otherwise.
        if (UnityEngine.VR.VRSettings.loadedDevice != UnityEngine.VR.VRDeviceType.None)
        {
            Application.targetFrameRate = 90;
        }
        else
        {
            Application.targetFrameRate = 60;
        }
        // Scene audio starts fully muted.
        AudioListener.volume = 0.0f;
    }

    void Start()
    {
        player = GameObject.Find("player");
        phone = GameObject.Find("phone");
        camera = GameObject.Find("Main Camera");
        flash = GameObject.Find("phoneFlash").GetComponent<Renderer>().material;
        phoneCameraComponent = GameObject.Find("phoneCamera").GetComponent<Camera>();
        teleportSound = GameObject.Find("teleportSound").GetComponent<AudioSource>();
        movementSound = GameObject.Find("movementSound").GetComponent<AudioSource>();
        ambientSound = GameObject.Find("ambientSound").GetComponent<AudioSource>();
        cameraComponent = camera.GetComponent<Camera>();
        characterController = player.GetComponent<CharacterController>();
        
        // Each seed lies in [0, 100).
        rnd1 = Random.Range(0f, 100f);
        rnd2 = Random.Range(0f, 100f);
        rnd3 = Random.Range(0f, 100f);

        landmarks = new ArrayList();
        landmarks.Add(GameObject.Find("ferrara"));
        landmarks.Add(GameObject.Find("firenze"));
        landmarks.Add(GameObject.Find("pisa"));
        landmarks.Add(GameObject.Find("roma"));
        landmarks.Add(GameObject.Find("puglia"));

        cameraOn = false;
        cameraCount = 0.0f;
        teleportTargetVolume = 0;
        movementTargetVolume = 0;
        movementTargetPitch = 0;

        GetComponent<levelFader>().preload("adLand");
        GetComponent<levelFader>().fadeIn(2.0f, 1.0f);
    }

    void Update()
    {
        if (Input.GetKey("escape"))
        {
            Application.Quit();
        }
        // The fade is requested only on the frame the countdown crosses below zero; after that
        // counter stays negative, so this block never runs again.
        if (counter > 0)
        {
            counter -= Time.deltaTime;
            if (counter < 0)
            {
                GetComponent<levelFader>().fadeOut(1.0f, "adLand");
            }
        }
        
        /* PHONE LAND DETECTION */
        float minDistance = Mathf.Infinity;
        // A landmark is only a candidate while its screen distance from the centre is below a
        // fifth of the screen width, for example 384 pixels on a 1920-wide view.
        float minPhoneDistance = cameraComponent.pixelWidth / 5;
        float minPhoneComp = minPhoneDistance;
        GameObject target = null;

        Landmark land = null;
        for (int i = 0; i < landmarks.Count; i++)
        {
            
            // land is set only when obj is non-null, so a missing landmark reuses the previous
            // iteration's Landmark.
            GameObject obj = landmarks[i] as GameObject;
            if (obj != null)
            {
                land = obj.GetComponent<Landmark>();
            }
            if (land != null)
            {
                if (!land.digitized)
                {
                    // Aims at a point PICTURE_Y_OFF above the landmark's pivot. The same offset is
                    // used for the pull and for distances.
                    Vector3 point = new Vector3(obj.transform.position.x, obj.transform.position.y + PICTURE_Y_OFF, obj.transform.position.z);
                    Vector3 w2d = cameraComponent.WorldToScreenPoint(point);
                    float dist = Vector2.Distance(new Vector2(w2d.x, w2d.y), new Vector2(cameraComponent.pixelWidth / 2, cameraComponent.pixelHeight / 2));
                    float cameraDist = Vector3.Distance(point, camera.transform.position);
                    // Accepts only points between a fifth and four fifths of the screen height.
                    // Together with w2d.z > 0, which means in front of the camera, this filters
                    // the candidates.
                    bool inRange = (w2d.y < cameraComponent.pixelHeight - (cameraComponent.pixelHeight / 5)) && (w2d.y > cameraComponent.pixelHeight / 5);
                    if (dist < minPhoneComp && w2d.z > 0 && inRange)
                    {
                        // Near-tie rule: if the new screen distance is within 10 pixels of the
                        // current best, the landmark that is nearer in the world wins. Otherwise
                        // the more centred one simply replaces it.
                        if (Mathf.Abs(dist - minPhoneComp) < 10f)
                        {
                            if (cameraDist < minDistance)
                            {
                                minPhoneComp = dist;
                                minDistance = cameraDist;
                                target = obj;
                            }
                        }
                        else
                        {
                            minPhoneComp = dist;
                            minDistance = cameraDist;
                            target = obj;
                        }
                    }
                }
            }
        }
        // A target beyond CAMERA_DISTANCE still steers the pull below, but it does not raise the
        // phone.
        if (target != null && minDistance < CAMERA_DISTANCE)
        {
            cameraOn = true;
            phoneCameraComponent.enabled = true;
        }
        else if (postShotCount <= 0)
        {
            cameraOn = false;
        }
        if (postShotCount > 0)
        {
            Color flashColor = flash.color;
            // Maps the remaining time from POST_SHOT down to POST_SHOT - 0.3 onto alpha 1 down to
            // 0. With POST_SHOT 1, 0.85 seconds left gives alpha 0.5. Clamping keeps the rest of
            // the period at 0.
            flashColor.a = map(postShotCount, POST_SHOT, POST_SHOT - 0.3f, 1, 0);
            flashColor.a = Mathf.Clamp01(flashColor.a);
            flash.color = flashColor;
            postShotCount -= Time.deltaTime;
        }
        if (target != null && minDistance > PHOTO_DISTANCE && postShotCount <= 0)
        {
            Vector3 motion = new Vector3(target.transform.position.x, target.transform.position.y + PICTURE_Y_OFF, target.transform.position.z) - camera.transform.position;
            // Better centring means a faster pull. A screen distance of 0 gives MAX_SPEED and the
            // band edge gives MIN_SPEED. The motion vector is not normalised, so farther landmarks
            // are also approached faster.
            float pullSpeed = map(minPhoneComp, 0, minPhoneDistance, MAX_SPEED, MIN_SPEED);
            characterController.Move(motion * pullSpeed * Time.deltaTime);
            // Pins the player's height after the controller move so the pull never lifts or drops
            // them.
            player.transform.position = new Vector3(player.transform.position.x, PLAYER_Y, player.transform.position.z);
            teleportTargetVolume = map(minPhoneComp, 0, minPhoneDistance, 1, 0);
            movementTargetVolume = map(pullSpeed, MIN_SPEED, MAX_SPEED, 0, 1);
            movementTargetPitch = map(pullSpeed, MIN_SPEED, MAX_SPEED, 1, 2);
        }
        else
        {
            teleportTargetVolume = movementTargetVolume = 0;
            movementTargetPitch = 1;
        }
        // Each frame closes a fixed fraction of the gap to the target: 1/30 for the teleport
        // volume and 1/10 for movement, so the fade speed depends on frame rate.
        teleportSound.volume += (teleportTargetVolume - teleportSound.volume) / 30;
        movementSound.volume += (movementTargetVolume - movementSound.volume) / 10;
        movementSound.pitch += (movementTargetPitch - movementSound.pitch) / 10;

        if (target != null && minDistance < PHOTO_DISTANCE)
        {
            land = target.GetComponent<Landmark>();
            // The digitized check makes each landmark count once toward souvenirs, even though the
            // target can stay in range for many frames.
            if (!land.digitized)
            {
                land.digitize();
                souvenirs++;
                postShotCount = POST_SHOT;
                // Turns off the phone camera after the shot; it is turned back on once a target is
                // again within CAMERA_DISTANCE.
                phoneCameraComponent.enabled = false;
                phone.GetComponent<AudioSource>().Play();
                // Ending needs souvenirs to reach the landmark count, so all five must be
                // photographed.
                if (souvenirs >= landmarks.Count)
                {
                    counter = 3;
                }
            }
        }

        if (cameraOn)
        {
            // cameraCount may overshoot CAMERA_PULL_TIME by one frame's delta; the clamp further
            // down absorbs this.
            if (cameraCount < CAMERA_PULL_TIME)
            {
                cameraCount += Time.deltaTime;
                phone.SetActive(true);
            }
        }
        if (!cameraOn)
        {
            if (cameraCount > 0)
            {
                cameraCount -= Time.deltaTime;
                // The phone is deactivated only once the lowering animation has fully run out.
                if (cameraCount <= 0)
                {
                    phone.SetActive(false);
                }
            }
        }
        if (phone.activeSelf)
        {
            float percent = map(cameraCount, 0, CAMERA_PULL_TIME, 0, 1);
            // Smoothstep easing, 3p² − 2p³. For example, p = 0.25 gives 0.15625, and p = 0.5 stays
            // 0.5.
            percent = percent * percent * (3 - 2 * percent);
            percent = Mathf.Clamp01(percent);
            Vector3 showOffPos = camera.transform.position + camera.transform.forward * phoneDistance;
            // The rest pose is a fixed point in the camera's local space, below and to the right.
            // The phone slides from there to phoneDistance straight ahead while its scale grows
            // from 0 to 0.5.
            Vector3 startPos = camera.transform.TransformPoint(0.5f, -.644f, .5f);
            phone.transform.position = Vector3.Lerp(startPos, showOffPos, percent);
            // Each axis adds a Perlin offset in [-0.5, 0.5] scaled by drunk; shaky sets how fast
            // the noise changes over time.
            float drunkAmount = (Mathf.PerlinNoise(rnd1, Time.timeSinceLevelLoad * shaky) - 0.5f) * drunk;
            float topDrunkAmount = (Mathf.PerlinNoise(rnd2, Time.timeSinceLevelLoad * shaky) - 0.5f) * drunk;
            float zDrunkAmount = (Mathf.PerlinNoise(rnd3, Time.timeSinceLevelLoad * shaky) - 0.5f) * drunk;
            phone.transform.position = new Vector3(drunkAmount + phone.transform.position.x, topDrunkAmount + phone.transform.position.y, zDrunkAmount + phone.transform.position.z);
            phone.transform.LookAt(camera.transform.position, Vector3.up);
            phone.transform.localScale = Vector3.Lerp(Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f), percent);
        }
        if(Input.GetKeyDown(KeyCode.Q))
        {
            GetComponent<levelFader>().fadeOut(2.0f, "island");
        }
        // Saves every fourth frame to a numbered file while screenRecording is set.
        if (screenRecording && Time.frameCount % 4 == 0)
        {
            Application.CaptureScreenshot("screenshot" + screenShotNum + ".png");
            screenShotNum++;
        }
    }

    /// <summary>
    /// Plain linear remap with no clamping, so inputs outside the old range extrapolate. If OldMin
    /// equals OldMax, the division by zero gives infinity or NaN.
    /// </summary>
    public static float map(float OldValue, float OldMin, float OldMax, float NewMin, float NewMax)
    {
        float OldRange = (OldMax - OldMin);
        float NewRange = (NewMax - NewMin);
        float NewValue = (((OldValue - OldMin) * NewRange) / OldRange) + NewMin;
        return NewValue;
    }
}
