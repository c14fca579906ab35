/*
 * Runs the underwater ascent scene. The player starts at maxDepth, and the current height drives
 * the colours of the sun shafts, sun flare and background, the water shader values, the sunlight
 * and the low-pass cutoffs of the shallow ambience. While the player is below nearSurface,
 * creatures spawn on a ring around them into the slugs list, which is shared with each
 * SeaCreature. Each frame the creature nearest the screen centre pulls the player toward it, and
 * getting within 3 units kills it and starts an eating pause. Reaching END_H fades the scene out
 * to "island" once.
 */
using UnityEngine;
using System.Collections;

public class mainOcean : MonoBehaviour
{
    public GameObject world;
    public GameObject slugPrefab;
    public GameObject player;
    public Rigidbody playerRB;
    public GameObject camera;
    public Camera cameraComponent;
    public Renderer waterRenderer;
    /// <summary>
    /// Starting and deepest height; together with minDepth it spans every depth-based mapping.
    /// </summary>
    public float maxDepth = -26;
    public float minDepth;
    private ArrayList sunShafts;
    private LensFlare sunFlare;
    private Light sun;
    /// <summary>
    /// Thresholds at a third and two thirds of maxDepth − minDepth. With minDepth 0 they come to
    /// about −8.67 and −17.33.
    /// </summary>
    private float deep;
    private float shallow;
    public float pushForce;
    public float pushInterval = 3;
    /// <summary>
    /// Spawn ring radius around the player.
    /// </summary>
    private float radius = 19;
    /// <summary>
    /// Creatures spawn only while the player is below this height.
    /// </summary>
    private float nearSurface = -6;
    /// <summary>
    /// Cooldown between swim sounds; a kill also sets it to eatTime.
    /// </summary>
    private float pushTimer;
    /// <summary>
    /// Seconds until the next spawn attempt; it is reset to spawnRate ± spawnRandom.
    /// </summary>
    public float spawnCount;
    public float MAX_SPEED = 1.5f;
    public float spawnRandom = 1;
    public float spawnRate = 2.8f;
    public int MAX_SLUGS = 20;
    public float SUCKING_FORCE = 10;
    public float MAX_SPAWN = -1;
    public ArrayList slugs;
    private ParticleSystem bubbles;
    private ParticleSystem slugBlood;
    public float MOUTH_OFFY = -2;
    /// <summary>
    /// The eating pause lasts eatTime seconds; only its first second slows the player.
    /// </summary>
    private float eatTime = 3;
    private float eatTimer;
    public GameObject trilobitePiecesPrefab;
    private float END_H = -0.2f;
    /// <summary>
    /// Set once the exit height is reached, so the fade is requested only one time.
    /// </summary>
    private bool end;

    public Transform focus;
    private float rnd1;
    private float rnd2;
    private float rnd3;
    public Color colorDeep;
    public Color colorShallow;
    public float elevationForce = 0.001f;
    public GameObject sourcePrefab;
    public GameObject ambiance;
    private AudioSource deepA;
    private AudioSource deepB;
    private AudioSource mediumA;
    private AudioSource mediumB;
    private AudioSource shallowA;
    private AudioSource shallowB;
    private AudioLowPassFilter deepAFilter;
    private AudioLowPassFilter deepBFilter;
    private AudioLowPassFilter mediumAFilter;
    private AudioLowPassFilter mediumBFilter;
    private AudioLowPassFilter shallowAFilter;
    private AudioLowPassFilter shallowBFilter;
    /// <summary>
    /// Static so that playRandomSound, itself static, can reach it; it is assigned in Start.
    /// </summary>
    public static AudioSource audioSource;
    private AudioClip[] swimFX;
    private AudioClip[] deathFX;

    public Color shaftMinColor;
    public Color shaftMaxColor;

    public Color sunFlareMinColor;
    public Color sunFlareMaxColor;
    public float sunFlareMinBrightness = 2;
    public float sunFlareMaxBrightness = 7;

    void Awake()
    {
        pushForce = 5.4f;

        Screen.lockCursor = true;
        Cursor.visible = false;
        AudioListener.volume = 0;
        Cursor.lockState = CursorLockMode.Locked;
        if (UnityEngine.VR.VRSettings.loadedDevice != UnityEngine.VR.VRDeviceType.None)
        {
            Application.targetFrameRate = 90;
        }
        else
        {
            Application.targetFrameRate = 60;
        }
    }

    void Start()
    {
        slugs = new ArrayList();
        end = false;

        rnd1 = Random.Range(0f, 100f);
        rnd2 = Random.Range(0f, 100f);
        rnd3 = Random.Range(0f, 100f);
        
        // Computed once, from whatever the depth fields hold when Start runs.
        deep = (maxDepth - minDepth) / 3;
        shallow = ((maxDepth - minDepth) / 3) * 2;

        world = GameObject.Find("world");
        player = GameObject.Find("player");
        playerRB = player.GetComponent<Rigidbody>();

        waterRenderer = GameObject.Find("water").GetComponent<Renderer>();


        // Puts the player at the bottom of the range.
        player.transform.position = new Vector3(0, maxDepth, 0);

        camera = GameObject.Find("Main Camera");
        cameraComponent = camera.GetComponent<Camera>();

        /* SUN SHAFTS */
        sunShafts = new ArrayList();
        // Looks up underwaterShaft0 to underwaterShaft4, skipping any that do not exist. Reading
        // .material gives each renderer its own material instance, so tinting one shaft leaves the
        // shared asset alone.
        for (int i = 0; i < 5; i++)
        {
            GameObject obj = GameObject.Find("underwaterShaft" + i);
            if (obj != null)
            {
                Material shaftMat = obj.GetComponent<Renderer>().material;
                sunShafts.Add(shaftMat);
            }
        }
        sunFlare = GameObject.Find("sunFlare").GetComponent<LensFlare>();
        sun = GameObject.Find("sun").GetComponent<Light>();

        slugBlood = GameObject.Find("slugBlood").GetComponent<ParticleSystem>();
        // Blood particles stay off until a kill.
        slugBlood.enableEmission = false;
        
        // Places four sources on a circle of radius 3 at 0°, 90°, 180° and 270°. Indices 0 and 2,
        // the deep clips, sit opposite each other, as do 1 and 3, the shallow clips.
        float radius = 2 * 1.5f;
        float num = 4;
        for (int i = 0; i < num; i++)
        {
            float angle = (360f / num * i) * Mathf.Deg2Rad;
            Vector3 point = new Vector3(Mathf.Cos(angle) * radius, 0, Mathf.Sin(angle) * radius);
            GameObject source = Instantiate(sourcePrefab);
            // Sources are children of ambiance, which follows the player every frame, so they stay
            // around the player.
            source.transform.parent = ambiance.transform;
            source.transform.position = point;
            AudioClip clip;

            /* AMBIANCE */
            if (i == 0)
            {
                deepA = source.GetComponent<AudioSource>();
                clip = Resources.Load("sound/deepA") as AudioClip;
                deepA.clip = clip;
                deepA.Play();
            }
            if (i == 2)
            {
                deepB = source.GetComponent<AudioSource>();
                clip = Resources.Load("sound/deepB") as AudioClip;
                deepB.clip = clip;
                deepB.Play();
            }
            if (i == 1)
            {
                shallowA = source.GetComponent<AudioSource>();
                clip = Resources.Load("sound/shallowA") as AudioClip;
                shallowA.clip = clip;
                shallowA.Play();
            }
            if (i == 3)
            {
                shallowB = source.GetComponent<AudioSource>();
                clip = Resources.Load("sound/shallowB") as AudioClip;
                shallowB.clip = clip;
                shallowB.Play();
            }
        }

        // The shallow layers start fully filtered. Only above the shallow height does Update open
        // them, up to 2000 Hz.
        shallowA.GetComponent<AudioLowPassFilter>().cutoffFrequency = 0;
        shallowB.GetComponent<AudioLowPassFilter>().cutoffFrequency = 0;

        audioSource = GetComponent<AudioSource>();
        swimFX = new AudioClip[7]{ Resources.Load("sound/swim1") as AudioClip,
                                    Resources.Load("sound/swim2") as AudioClip,
                                    Resources.Load("sound/swim3") as AudioClip,
                                    Resources.Load("sound/swim4") as AudioClip,
                                    Resources.Load("sound/swim5") as AudioClip,
                                    Resources.Load("sound/swim6") as AudioClip,
                                    Resources.Load("sound/swim7") as AudioClip};
        deathFX = new AudioClip[4] { Resources.Load("sound/death1") as AudioClip,
                                    Resources.Load("sound/death2") as AudioClip,
                                    Resources.Load("sound/death3") as AudioClip,
                                    Resources.Load("sound/death4") as AudioClip};
        eatTimer = 0;
        pushTimer = 0;
        // First spawn delay, within spawnRate ± spawnRandom.
        spawnCount = spawnRate + Random.Range(-spawnRandom, spawnRandom);
        
        GetComponent<levelFader>().preload("island");
        GetComponent<levelFader>().fadeIn(4.0f, 1.0f);
    }
    

    void Update()
    {
        if (Input.GetKey("escape"))
        {
            Application.Quit();
        }
        float h = player.transform.position.y;
        // The world follows the player on x and z but keeps its own height.
        world.transform.position = new Vector3(player.transform.position.x, world.transform.position.y, player.transform.position.z);
        ambiance.transform.position = new Vector3(player.transform.position.x, player.transform.position.y, player.transform.position.z);
        if (pushTimer > 0)
        {
            pushTimer -= Time.deltaTime;
        }
        if (eatTimer > 0)
        {
            eatTimer -= Time.deltaTime;
            // During the first second of eating, the velocity is scaled every frame by a factor
            // falling from 1 to 0. At eatTimer 2.5 the factor is 0.5, and because it compounds
            // each frame the player stops quickly.
            if (eatTimer > eatTime - 1)
            {
                float spd = map(eatTimer, eatTime, eatTime - 1, 1, 0);
                playerRB.velocity = playerRB.velocity * spd;
            }
            // Blood emission stops on the first frame the eating pause runs out.
            if (eatTimer < 0)
            {
                slugBlood.enableEmission = false;
            }
        }

        /* SPAWN JELLIES */
        spawnCount -= Time.deltaTime;
        if (spawnCount <= 0 && h < nearSurface && slugs.Count < MAX_SLUGS)
        {
            spawnCount = spawnRate + Random.Range(-spawnRandom, spawnRandom);
            // Integer overload: a whole number of degrees from 0 to 359.
            float angle = Random.Range(0, 360);
            float px = player.transform.position.x + Mathf.Cos(angle * Mathf.Deg2Rad) * radius;
            float pz = player.transform.position.z + Mathf.Sin(angle * Mathf.Deg2Rad) * radius;
            GameObject obj = GameObject.Instantiate(slugPrefab);
            // Spawns 5 to 8 units above the player but never higher than MAX_SPAWN.
            float height = h + Random.Range(5f, 8f);
            if (height > MAX_SPAWN)
            {
                height = MAX_SPAWN;
            }
            obj.transform.position = new Vector3(px, height, pz);
            obj.transform.LookAt(player.transform.position);
            // Faces the creature at the player, then turns it 150° to 210° about the vertical
            // axis, so it ends up heading roughly away, with pitch and roll cleared.
            obj.transform.rotation = Quaternion.Euler(0, obj.transform.eulerAngles.y + Random.Range(150, 210), 0);
            // Hands each creature the same list instance it is added to.
            obj.GetComponent<SeaCreature>().slugs = slugs;
            slugs.Add(obj);
        }

        /* SUN SHAFTS */
        float colorProp = map(h, maxDepth, minDepth, 0, 1);
        for (int i = 0; i < sunShafts.Count; i++)
        {
            Material shaft = sunShafts[i] as Material;
            Color targetColor = Color.Lerp(shaftMaxColor, shaftMinColor, colorProp);
            shaft.SetColor("_TintColor", targetColor);
        }

        /* SUN FLARE */
        float noisex = Mathf.PerlinNoise(rnd1, Time.timeSinceLevelLoad) - 0.5f;
        sunFlare.color = Color.Lerp(sunFlareMaxColor, sunFlareMinColor, colorProp);
        sunFlare.brightness = Mathf.Lerp(sunFlareMaxBrightness, sunFlareMinBrightness, colorProp) + noisex;

        /* BACKGROUND COLOR */
        cameraComponent.backgroundColor = Color.Lerp(colorDeep, colorShallow, colorProp);

        /* SUNLIGHT */
        if (h > shallow)
        {
            sun.intensity = map(h, shallow, minDepth, 0.5f, 3.0f);
            sun.range = map(h, shallow, minDepth, 15.0f, 25.0f);
            shallowA.GetComponent<AudioLowPassFilter>().cutoffFrequency = map(h, shallow, minDepth, 0, 2000); ;
            shallowB.GetComponent<AudioLowPassFilter>().cutoffFrequency = map(h, shallow, minDepth, 0, 2000); ;
            // This mapping runs from shallow to 0 rather than to minDepth. At h = 0 the upward
            // force is the full elevationForce.
            float elevation = map(h, shallow, 0, elevationForce / 2, elevationForce);
            playerRB.AddForce(new Vector3(0, elevation * Time.smoothDeltaTime, 0));
        }
        else
        {

        }

        /* EFFECTS */
        waterRenderer.material.SetFloat("_opacity", map(h, maxDepth, minDepth, 0.1f, 0.6f));
        waterRenderer.material.SetFloat("_shine", map(h, maxDepth, minDepth, 0.4f, 1));
        if (h < deep)
        {
            float depthEffectProp = map(h, maxDepth, deep, 0.5f, 0);
        }

        /* MANUAL */
        if (Input.GetKey(KeyCode.UpArrow))
        {
            player.transform.position = new Vector3(player.transform.position.x, player.transform.position.y + 0.1f, player.transform.position.z);
        }
        if (Input.GetKey(KeyCode.DownArrow))
        {
            player.transform.position = new Vector3(player.transform.position.x, player.transform.position.y - 0.1f, player.transform.position.z);
        }
        GameObject target = null;
        // The centring threshold is a sixth of the screen width, computed with integer division:
        // 320 pixels at 1920.
        float minPhoneDistance = Screen.width / 6;
        float minPhoneComp = minPhoneDistance;
        float minDistance = Mathf.Infinity;

        /* SLUG FINDING */
        for (int i = 0; i < slugs.Count; i++)
        {
            GameObject obj = slugs[i] as GameObject;
            if (obj != null)
            {
                Vector3 w2d = cameraComponent.WorldToScreenPoint(obj.GetComponent<SeaCreature>().rb.position);
                // Flips y about the screen middle. The distance to the centre is unchanged by the
                // flip.
                w2d = new Vector3(w2d.x, cameraComponent.pixelHeight - w2d.y, w2d.z);
                float dist = Vector2.Distance(new Vector2(w2d.x, w2d.y), new Vector2(cameraComponent.pixelWidth / 2, cameraComponent.pixelHeight / 2));
                float cameraDist = Vector3.Distance(obj.GetComponent<SeaCreature>().rb.position, camera.transform.position);

                /* FILTER SLUGS ABOVE THE PLAYER */
                bool isAbove = false;
                // Skips creatures more than 4 units below the camera that are also more than 8
                // units away.
                if (obj.GetComponent<SeaCreature>().rb.position.y < camera.transform.position.y)
                {
                    float heightDif = camera.transform.position.y - obj.GetComponent<SeaCreature>().rb.position.y;
                    if (heightDif > 4 && cameraDist > 8)
                    {
                        isAbove = true;
                    }
                }

                // Unlike the landmark search, there is no tie rule: the most centred creature in
                // front of the camera wins.
                if (dist < minPhoneComp && w2d.z > 0 && !isAbove)
                {
                    minPhoneComp = dist;
                    minDistance = cameraDist;
                    target = obj;
                }
            }
        }
        if (target != null)
        {
            // Plays a swim sound at most every half second while any creature is targeted.
            if (pushTimer <= 0)
            {
                playRandomSound(swimFX, 1);
                pushTimer = 0.5f;
            }

            float max = 8;
            // Beyond 8 units the player just surges along the view direction at a constant 5.4.
            if (minDistance > max)
            {
                pushForce = 5.4f;
                playerRB.AddForce(camera.transform.forward * pushForce * Time.smoothDeltaTime, ForceMode.VelocityChange);
            }
            else
            {
                Debug.Log("ATTACK");
                // Inside 8 units the force rises from 5.4 to 9 as the creature gets closer, so 4
                // units gives 7.2. It aims 0.6 above the creature's body, and since motion is not
                // normalised, the push also shrinks as the gap closes.
                pushForce = map(minDistance, max, 0, 5.4f, 9);
                Vector3 pos = target.GetComponent<SeaCreature>().rb.position;
                pos.y += 0.6f;
                Vector3 motion = pos - camera.transform.position;
                playerRB.AddForce(motion * pushForce * Time.smoothDeltaTime, ForceMode.VelocityChange);
            }

            float killDistance = 3;
            // Kills only while the creature is targeted and within 3 units.
            if (minDistance < killDistance)
            {
                killCreature(target);
                Debug.Log("KILL");
            }
        }

        if (Input.GetKeyDown(KeyCode.A))
        {
            createPieces();
        }

        float noisey = Mathf.PerlinNoise(rnd2, Time.timeSinceLevelLoad) - 0.5f;
        float noisez = Mathf.PerlinNoise(rnd3, Time.timeSinceLevelLoad) - 0.5f;
        // Adds a gentle random drift every frame, each axis in [-0.5, 0.5].
        playerRB.AddForce(noisex, noisey, noisez);

        // The end check uses h as read at the start of this frame.
        if (h >= END_H && !end)
        {
            end = true;
            GetComponent<levelFader>().fadeOut(1.0f, "island");
        }
    }

    /// <summary>
    /// Starts the eating pause: a death sound at volume 3, blood on, and both timers set to eatTime
    /// so swim sounds wait for it. The creature is only flagged as eaten and is not removed here.
    /// </summary>
    public void killCreature(GameObject creature)
    {
        playRandomSound(deathFX, 3);
        slugBlood.enableEmission = true;
        pushTimer = eatTimer = eatTime;
        creature.GetComponent<SeaCreature>().eaten = true;
    }

    /// <summary>
    /// Spawns the pieces prefab at the "slugDeath" object with a random rotation. Each child,
    /// piece0 to piece4, gets a random spin of up to 30 per axis and a tiny 0.01 kick in a random
    /// direction.
    /// </summary>
    public void createPieces()
    {
        GameObject creature = GameObject.Instantiate(trilobitePiecesPrefab, GameObject.Find("slugDeath").transform.position, Random.rotation);
        for (int j = 0; j < 5; j++)
        {
            float tork = 30;
            Rigidbody rb = creature.transform.Find("piece" + j).GetComponent<Rigidbody>();
            Vector3 torque = new Vector3(Random.Range(-tork, tork), Random.Range(-tork, tork), Random.Range(-tork, tork));
            rb.AddTorque(torque);
            Vector3 dir = Random.onUnitSphere;
            rb.AddForce(dir * 0.01f, ForceMode.VelocityChange);
        }
    }

    /// <summary>
    /// The integer Random.Range excludes its upper bound, so every clip can be picked. clips must
    /// be non-empty, and Start must have set audioSource first.
    /// </summary>
    public static void playRandomSound(AudioClip[] clips, float v)
    {
        //Play random sound
        int len = clips.Length;
        audioSource.PlayOneShot(clips[Random.Range(0, len)], v);
    }

    public static float map(float OldValue, float OldMin, float OldMax, float NewMin, float NewMax)
    {
        float OldRange = (OldMax - OldMin);
        float NewRange = (NewMax - NewMin);
        float NewValue = (((OldValue - OldMin) * NewRange) / OldRange) + NewMin;
        return NewValue;
    }
}
