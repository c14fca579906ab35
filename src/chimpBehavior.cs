using UnityEngine;
using System.Collections;

/// <summary>
/// A chimp's aggression rises while the Main Camera looks at it (within lookAngle) and falls
/// otherwise, stopping at exactly 0. At attackLevel it attacks, once: chimpAttack plays and the
/// scene's mainBeingBeta ends. Every few seconds it plays a call from audioClips, picked by how
/// roused it is, from a scratch to chimpA.
/// </summary>
public class chimpBehavior : MonoBehaviour
{
    public Hashtable audioClips;
    public float aggression = 1;
    public float lookAngle = 15;
    public float riseRate = 2;
    public float fallRate = 0.5f;
    public float attackLevel = 10;
    public float callTime = 3;
    public bool attacked;

    // Calls from calm to roused; the table holds prefix0, prefix1 and so on.
    private string[] calls = { "scratch", "ministomp", "chimpE", "chimpD", "chimpC", "stomp", "chimpB", "chimpA" };
    private Transform head;
    private AudioSource voice;
    private float callCounter;

    void Start()
    {
        head = GameObject.Find("Main Camera").transform;
        voice = GetComponent<AudioSource>();
        callCounter = Random.Range(0, callTime);
    }

    void Update()
    {
        float angle = Vector3.Angle(transform.position - head.position, head.forward);
        if (angle < lookAngle)
        {
            aggression += riseRate * Time.deltaTime;
        }
        else
        {
            aggression -= fallRate * Time.deltaTime;
            if (aggression < 0)
            {
                aggression = 0;
            }
        }

        if (aggression >= attackLevel && !attacked)
        {
            attacked = true;
            voice.PlayOneShot(audioClips["chimpAttack"] as AudioClip, 1);
            GameObject.Find("beingBeta").GetComponent<mainBeingBeta>().endSequence();
        }

        callCounter -= Time.deltaTime;
        if (callCounter < 0)
        {
            callCounter = callTime + Random.Range(0, callTime);
            int level = (int)(aggression / attackLevel * calls.Length);
            string call = calls[level < calls.Length ? level : calls.Length - 1];
            int count = 0;
            while (audioClips.ContainsKey(call + count))
            {
                count++;
            }
            voice.PlayOneShot(audioClips[call + Random.Range(0, count)] as AudioClip, 1);
        }
    }
}
