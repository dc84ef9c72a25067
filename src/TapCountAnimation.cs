/*
 * Animates one tap-count marker. TurnOn fades it in colour and scale to its lit look, and TurnOff
 * snaps it back to its unlit look. Flash loops a colour pulse at a fixed scale until StopFlash.
 * The fade-in and the flash run as separate coroutines with their own flags, so either can be
 * stopped without the other.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TapCountAnimation : MonoBehaviour
{
    [SerializeField]
    AnimationCurve fadeInAlphaCurve;
    [SerializeField]
    AnimationCurve fadeInScaleCurve;
    [SerializeField]
    AnimationCurve flashAlphaCurve;

    [SerializeField]
    Vector3 fromScale;
    [SerializeField]
    Vector3 toScale;
    [SerializeField]
    Color fromColor;
    [SerializeField]
    Color toColor;

    [SerializeField]
    Vector3 flashScale;
    [SerializeField]
    Color flashFrom;
    [SerializeField]
    Color flashTo;

    Image image;


    [SerializeField]
    float fadeInTime = 0.2f;
    [SerializeField]
    float flashPeriod = 0.2f;

    [SerializeField]
    float updatePeriod = 0.02f;

    /// <summary>
    /// The fade-in; the flash has its own, so each stop reaches its own coroutine.
    /// </summary>
    IEnumerator thread;
    IEnumerator flashThread;

    bool isPlaying;
    bool isTurnedOn;
    bool isFlashing;


    public void TurnOn()
    {
        if (isPlaying || isTurnedOn)
            return;
        isPlaying = true;

        // The image is fetched only here. Flash uses the cached image, so it relies on an earlier
        // TurnOn.
        if (image == null)
            image = GetComponent<Image>();
        image.color = fromColor;
        transform.localScale = fromScale;
        // With fadeInTime 1 and updatePeriod 0.25 there are 4 steps. A fade-in shorter than
        // updatePeriod gives 0 steps, and the marker reaches its lit state at once.
        int step = (int)(fadeInTime / updatePeriod);
        if (!image.gameObject.activeSelf)
            image.gameObject.SetActive(true);

        thread = Playing(step);
        StartCoroutine(thread);
    }

    IEnumerator Playing(int step)
    {
        float increase = 1f / step;
        float progress = 0f;

        for (int i = 0; i < step; ++i)
        {
            yield return new WaitForSeconds(updatePeriod);

            progress += increase;
            image.color = Color.Lerp(fromColor, toColor, fadeInAlphaCurve.Evaluate(progress));
            transform.localScale = Vector3.Lerp(fromScale, toScale, fadeInScaleCurve.Evaluate(progress));
        }

        image.color = toColor;
        transform.localScale = toScale;

        // A lit marker rejects further TurnOn calls until TurnOff clears this flag.
        isTurnedOn = true;
        isPlaying = false;
    }



    public void TurnOff()
    {
        if (isPlaying || isTurnedOn)
        {
            // Stops the fade-in; a flash runs until StopFlash.
            StopCoroutine(thread);
            isPlaying = false;
            isTurnedOn = false;
            image.color = fromColor;
            transform.localScale = fromScale;
        }
    }






    public void Flash()
    {
        if (isFlashing)
            return;
        isFlashing = true;

        transform.localScale = flashScale;
        image.color = flashFrom;

        int step = (int)(flashPeriod / updatePeriod);
        flashThread = Flashing(step);
        StartCoroutine(flashThread);
    }

    IEnumerator Flashing(int step)
    {
        float increase = 1f / step;

        while (true)
        {
            // Progress restarts every cycle, so the colour jumps back to the curve's start value
            // and the pulse repeats every flashPeriod.
            float progress = 0f;

            for (int i = 0; i < step; ++i)
            {
                yield return new WaitForSeconds(updatePeriod);

                progress += increase;
                image.color = Color.Lerp(flashFrom, flashTo, flashAlphaCurve.Evaluate(progress));
                
            }
        }
    }

    public void StopFlash()
    {
        if (isFlashing)
            StopCoroutine(flashThread);

        // The flash scale stays after stopping; only TurnOff or TurnOn resets the scale.
        isFlashing = false;
    }
}
