/*
 * After the camera has moved, adds the main camera's change in roll since the last change to every
 * live particle's rotation, so the particles roll with the view. Frames with an unchanged roll are
 * skipped. The buffer holds up to 1000 particles.
 */
using UnityEngine;

public class particlesRoll : MonoBehaviour
{
    private float lastRotation;
    public ParticleSystem particleSystem;
    ParticleSystem.Particle[] particles = new ParticleSystem.Particle[1000];

    void Start()
    {
        particleSystem = GetComponent<ParticleSystem>();
    }

    void LateUpdate()
    {
        if (!Camera.main)
        {
            return;
        }

        float rotation = Camera.main.transform.rotation.eulerAngles.z;
        if (lastRotation == rotation)
        {
            return;
        }

        float deltaRotation = rotation - lastRotation;

        int count = particleSystem.GetParticles(particles);

        for (int i = 0; i < count; i++)
        {
            particles[i].rotation += deltaRotation;
        }

        particleSystem.SetParticles(particles, count);

        lastRotation = rotation;
    }
}
