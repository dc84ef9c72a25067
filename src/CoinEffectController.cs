/*
 * Plays one coin animation for each registered CoinEffectManager. Play takes a free coin from each
 * manager, places it at that manager's reference position and angle, and a coroutine moves all the
 * coins through the same curves. The tint is picked once per play: the boost colour while
 * GameSave.TapEffectPeriod is positive. At the end each coin gets its final state and is marked
 * not playing, so its manager can hand it out again.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class CoinEffectController : MonoBehaviour
{
    [SerializeField]
    private AnimationCurve speedCurve;
    [SerializeField]
    private AnimationCurve aplahCurve;
    [SerializeField]
    private AnimationCurve rotateCurve;
    [SerializeField]
    private AnimationCurve displacementCurve;

    private Color32 originalColor = new Color32(124, 255, 224, 255);
    private Color32 boostColor = new Color32(255, 249, 095, 255);
    private Color32 coinColor
    {
        get
        {
            return GameSave.TapEffectPeriod > 0 ? boostColor : originalColor;
        }
    }

    private Vector3 target = new Vector3(0, 1, 0);



    private float animationLenght = 0.5f;
    private float updatePeroid = 0.02f;
    private Vector3 heightOffset = new Vector3(0, 1.2f, 0);

    private List<CoinEffectManager> coinManagerList = new List<CoinEffectManager>();

    public void Init(CoinEffectManager[] coinManagers)
    {
        // Copies the given array into a new list, dropping any managers added earlier through
        // AddManager.
        coinManagerList = new List<CoinEffectManager>(coinManagers);
    }

    public void AddManager(CoinEffectManager manager)
    {
        coinManagerList.Add(manager);
    }

    public void Play()
    {
        List<CoinEffectObject> list = new List<CoinEffectObject>();

        for (int i = 0; i < coinManagerList.Count; i++)
        {
            CoinEffectObject coin = coinManagerList[i].GetAvailableCoinObject();
            coin.SetInit(coinManagerList[i].RefPosition, coinManagerList[i].RefAngle);
            list.Add(coin);
        }
        StartCoroutine(CoinEffecting(list));
    }

    private IEnumerator CoinEffecting(List<CoinEffectObject> objectList)
    {
        float count = 0;
        float timeProgress = 0;
        float progress = 0;
        Color32 mainColor = coinColor;
        // Counts fixed 0.02 s steps up to 0.5 s instead of using frame time, which gives about 25
        // updates. Each wait lasts at least 0.02 s, so the real duration can be longer.
        while (count < animationLenght)
        {
            yield return new WaitForSeconds(updatePeroid);
            count += updatePeroid;
            timeProgress = count / animationLenght;
            // Use curve instead of linear animation
            progress = speedCurve.Evaluate(timeProgress);
            // speedCurve turns elapsed time into progress. Progress then drives the offset along
            // the Y target and the X scale, while alpha below follows the raw elapsed time.
            Vector3 position = target * displacementCurve.Evaluate(progress) + heightOffset;
            Vector3 scale = new Vector3(rotateCurve.Evaluate(progress), 1, 1);

            Color color = new Color32(mainColor.r, mainColor.g, mainColor.b, (byte)(aplahCurve.Evaluate(timeProgress) * 255));
            for (int i = 0; i < objectList.Count; i++)
            {
                objectList[i].SetData(position, scale, color);
            }
        }

        // Last state
        Vector3 endPosition = target * displacementCurve.Evaluate(speedCurve.Evaluate(1)) + heightOffset;

        // The final state is computed directly at time 1, so coins end in the same place even if
        // the step count drifts.
        Color endColor = new Color32(mainColor.r, mainColor.g, mainColor.b, (byte)(aplahCurve.Evaluate(1) * 255));

        for (int i = 0; i < objectList.Count; i++)
        {
            // Scale goes back to one before the coin is released for reuse.
            objectList[i].SetData(endPosition, Vector3.one, endColor);
            objectList[i].IsPlaying = false;
        }
    }
}
