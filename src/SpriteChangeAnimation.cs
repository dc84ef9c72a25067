/*
 * Cycles an Image through a sprite array at a fixed period until stopped. Enabling the object can
 * start the cycle, and disabling it always stops it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SpriteChangeAnimation : MonoBehaviour
{

    [SerializeField] float updatePeroid = 0.15f;

    [SerializeField]
    Sprite[] sprites;
    [SerializeField]
    Image image;

    [SerializeField]
    bool playOnEnable;

    int playIndex = 0;

    int spriteCount = 1;

    IEnumerator thread;

    bool isPlaying;

    void OnEnable()
    {
        if (playOnEnable)
            Play();
    }

    void OnDisable()
    {
        Stop();
    }

    public void Play()
    {
        if (isPlaying)
            return;
        isPlaying = true;

        // Needs at least one sprite. playIndex is not reset, so after showing the first sprite the
        // cycle continues from where the previous run stopped.
        image.sprite = sprites[0];
        spriteCount = sprites.Length;
        thread = Playing();
        StartCoroutine(thread);
    }

    IEnumerator Playing()
    {
        while (true)
        {
            yield return new WaitForSeconds(updatePeroid);

            playIndex++;
            image.sprite = sprites[playIndex % spriteCount];
        }
    }

    public void Stop()
    {
        if (isPlaying)
            StopCoroutine(thread);

        isPlaying = false;
    }

}
