/*
 * Steers a swimming creature each frame by turning its first joint's rigidbody about the vertical
 * axis and pushing it along its local X axis. Awake caches seven child joints and the gaps between
 * neighbours. Update adds a cosine wiggle to per-creature Perlin noise for the turn. Once eaten is
 * set, it counts frames, drops the noise past ten, then leaves the shared slugs list and destroys
 * itself past fifteen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class SeaCreature : MonoBehaviour
{

    public Rigidbody rb;
    public float thrust = 100;
    private int cycles;
    private float rnd;
    private float timeCounter;
    private Material skin;
    public System.Collections.ArrayList slugs;
    public bool eaten;
    private float fadeOutLevel;

    public float squiggle = 20;
    public float twist = 2;
    public float fadeIn = 60;

    private Transform[] segments;
    private float[] distances;
    public float freq = 2;
    public float amp = 0.3f;
    public float phase = 0.1f;
    public float maxAngle = 20;

    public float followSpeed = 3;

    private float time;

    void Awake()
    {
        cycles = 0;
        timeCounter = 2;
        // A random offset gives each creature its own noise track, so creatures do not turn in
        // step.
        rnd = UnityEngine.Random.Range(0f, 10000f);
        rb = gameObject.transform.Find("joint1").GetComponent<Rigidbody>();

        segments = new Transform[7];
        segments[0] = gameObject.transform.Find("joint1");
        segments[1] = gameObject.transform.Find("joint2");
        segments[2] = gameObject.transform.Find("joint3");
        segments[3] = gameObject.transform.Find("joint4");
        segments[4] = gameObject.transform.Find("joint5");
        segments[5] = gameObject.transform.Find("joint6");
        segments[6] = gameObject.transform.Find("joint7");

        distances = new float[7];
        for ( int i = 1; i < segments.Length; i++)
        {
            // Entry zero stays 0; each other entry holds the gap to the previous joint.
            distances[i] = Vector3.Distance(segments[i].position, segments[i-1].position);
        }
    }
    
    
    void Update()
    {
        cycles++;

        time += Time.deltaTime;

        if (cycles < fadeIn)
        {
            float fadeInLevel = map(cycles, 0, fadeIn, 0, 1);
        }
        if (eaten)
        {
            fadeOutLevel++;
        }
        float oscillator = 0;
        if (fadeOutLevel > 10)
        {
            if (fadeOutLevel > 15)
            {
                // slugs must be assigned before eaten is set, or this call throws.
                slugs.Remove(gameObject);
                Destroy(gameObject);
            }
        }
        else
        {
            // Noise near 0..1 is centred and scaled to roughly -1.5..1.5 degrees per frame.
            oscillator = (Mathf.PerlinNoise(rnd, Time.timeSinceLevelLoad) - 0.5f) * 3;
        }
        float yTorque = Mathf.Cos(cycles / squiggle) * twist + oscillator;

        rb.transform.rotation = Quaternion.Euler(0,  rb.transform.rotation.eulerAngles.y+yTorque,0);
        // Clearing velocity each frame keeps thrust from building up speed.
        rb.velocity = Vector3.zero;
        rb.AddRelativeForce(new Vector3(thrust, 0, 0));


    }

    public static float map(float OldValue, float OldMin, float OldMax, float NewMin, float NewMax)
    {
        float OldRange = OldMax - OldMin;
        float NewRange = NewMax - NewMin;
        // Example: map(30, 0, 60, 0, 1) gives 0.5; equal old bounds divide by zero.
        float NewValue = (((OldValue - OldMin) * NewRange) / OldRange) + NewMin;
        return NewValue;
    }
}
