/*
 * Wraps a firework particle system and its explosion. SetColor changes both start colours only
 * when the colour differs, and it leaves the tail system alone.
 */
using UnityEngine;

public class Firework : MonoBehaviour 
{
    [SerializeField]
    private ParticleSystem firework;
    [SerializeField]
    private ParticleSystem tail;
    [SerializeField]
    private ParticleSystem explosion;

    private Color currentColor = Color.white;

    public void Play()
    {
        firework.Play();
    }

    public void SetColor(Color color)
    {
        if (currentColor != color)
        {
            currentColor = color;
            firework.startColor = color;
            explosion.startColor = color;
        }
    }
}
