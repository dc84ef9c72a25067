/*
 * Shows a localized message on a rotating text bar for a set time. Play starting from idle shows
 * the text, resets the rotation to 50 degrees and fades the text in. A Play call while already
 * playing only swaps the key and restarts the timer. Update spins the bar and calls Stop, which
 * hides the text, once duration has passed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class InformationBarController : MonoBehaviour
{
    private Color32 inColor = new Color32(255,255,255,255);
    private Color32 outColor = new Color(255, 255, 255, 0);

    [SerializeField]
    private float rotateSpeed = 5f;
    [SerializeField]
    private Text displayText;
    [SerializeField]
    private CalviNor.Localize textLocalize;

    private float duration;
    private float timeCount;
    private float updateTime = .04f;

    public static InformationBarController Instance;
    private bool isPlaying;
    private bool isFading;

    private IEnumerator fadingThread;

    void Awake()
    {
        Instance = this;
    }

    public void Play(string key,float duration)
    {
        if (!isPlaying)
        {
            displayText.gameObject.SetActive(true);
            transform.eulerAngles = new Vector3(0,0,50);
            FadeToColor(inColor);
        }
        textLocalize.LocalizeByKey(key);
        this.duration = duration;
        timeCount = 0;
        isPlaying = true;
    }

    private void FadeToColor(Color target)
    {
        // Only one fade runs at a time; a new fade replaces the old one.
        if (isFading)
        {
            StopCoroutine(fadingThread);
        }
        fadingThread = ToColor(target);
        isFading = true;
        StartCoroutine(fadingThread);
    }

    private IEnumerator ToColor(Color targetColor)
    {
        // Lerps from the color at fade start in 0.04 s steps, about 25 steps over one second.
        float count = 0f;
        Color currentColor = displayText.color;
        while (count < 1f)
        {
            yield return new WaitForSeconds(updateTime);
            count += updateTime;
            displayText.color = Color.Lerp(currentColor, targetColor, count);
        }
        displayText.color = targetColor;
        isFading = false;
        StopCoroutine(fadingThread);
    }
    
    public void Stop()
    {
        displayText.gameObject.SetActive(false);
        isPlaying = false;
    }

    void Update()
    {
        if (!isPlaying)
            return;

        timeCount += Time.deltaTime;
        if (timeCount >= duration)
        {
            Stop();
        }

        // Spins the bar by rotateSpeed degrees per second about z.
        transform.Rotate(new Vector3(0, 0, Time.deltaTime * rotateSpeed));
    }
}
