/*
 * Plays a particle burst at a position. After brustTime seconds, it speeds up the particles alive
 * at that moment by a random factor. The static Instance points to whichever object ran Awake
 * last.
 */
using System.Collections;
using UnityEngine;

public class BurstEffect : MonoBehaviour 
{
    [SerializeField]
    private ParticleSystem particleSystemEffect;

    public static BurstEffect Instance;

    private bool isEmit;

    [SerializeField]
    private float brustTime = 1;
    [SerializeField]
    private float brustSpeed = 50;

	private void Awake() 
    {
        Instance = this;
	}

    public void Emit()
    {
        Emit(Vector3.zero);
    }

    public void Emit(Vector3 position)
    {
        // Emit calls made while a burst is still waiting for its speed-up are ignored, so at most
        // one speed-up coroutine runs.
        if (isEmit)
            return;

        transform.position = position;
        particleSystemEffect.Play();
        isEmit = true;

        StartCoroutine(ChangeSpeed());
    }

    private IEnumerator ChangeSpeed()
    {
        yield return new WaitForSeconds(brustTime);

        // The array is sized to particleCount at this moment, so particles spawned after this are
        // not changed.
        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[particleSystemEffect.particleCount]; 
        particleSystemEffect.GetParticles(particles);

        for (int i = 0; i < particles.Length; i++)
        {
            ParticleSystem.Particle particle = particles[i];
            // Each particle gets its own factor between 0.5 and 1 times brustSpeed. With the
            // default of 50, velocity grows 25 to 50 times.
            particle.velocity *= brustSpeed * Random.Range(0.5f, 1f);
            particles[i] = particle;
        }

        particleSystemEffect.SetParticles(particles, particles.Length);
        isEmit = false;
    }
}
