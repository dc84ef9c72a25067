/*
 * Plays a burst of copies of one effect object, each starting at its own time from shotTime and
 * then scaling and recoloring along curves over lifeTime before hiding. Play builds the copies
 * once, resets them and runs PlayEffect, which waits out each gap and starts one ObjectEffect per
 * copy. Further Play calls are ignored until the last copy's lifeTime has passed.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class GeneralEffect : MonoBehaviour
{
    [SerializeField]
    private GameObject effectObject;
    [SerializeField]
    private float lifeTime = .5f;
    [SerializeField]
    private Color32 fromColor = Color.white;
    [SerializeField]
    private Color32 toColor = Color.white;
    [SerializeField]
    private float targetScale = 1f;
    [SerializeField]
    private List<float> shotTime;
    [SerializeField]
    private AnimationCurve colorAnimation;
    [SerializeField]
    private AnimationCurve scaleAnimation;
    [SerializeField]
    private float updatePeroid = 0.02f;

    private List<float> shotPeroid;
    private List<Transform> effectTransforms;
    private List<SpriteRenderer[]> effectRenderersGroup;
    private bool isInit;
    private bool isPlay;

    /// <summary>
    /// Runs once: creates one instance per shotTime entry, parented here at zero scale so it stays
    /// invisible until its shot.
    /// </summary>
    void Init()
    {
        if (isInit)
            return;
        isInit = true;

        ShotTimeCalculation();

        effectTransforms = new List<Transform>();
        effectRenderersGroup = new List<SpriteRenderer[]>();

        for (int i = 0; i < shotTime.Count; i++)
        {
            GameObject instance = Instantiate(effectObject);
            Transform t = instance.transform;
            t.SetParent(transform);
            t.localPosition = Vector3.zero;
            t.localEulerAngles = Vector3.zero;
            t.localScale = Vector3.zero;
            effectTransforms.Add(t);
            effectRenderersGroup.Add(instance.GetComponentsInChildren<SpriteRenderer>());
        }
    }

    public virtual void Play()
    {
        Play(Vector3.zero);
    }

    /// <summary>
    /// position is in world space; the parameterless overload uses the world origin.
    /// </summary>
    public virtual void Play(Vector3 position)
    {
        if (isPlay)
            return;
        isPlay = true;

        Init();

        PrepareForShot();

        transform.position = position;

        StartCoroutine(PlayEffect());
    }

    private IEnumerator PlayEffect()
    {
        for (int i = 0; i < shotTime.Count; i++)
        {
            yield return new WaitForSeconds(shotPeroid[i]);
            StartCoroutine(ObjectEffect(i));
        }

        // Waits out the last shot's lifetime; only after that may Play start again.
        yield return new WaitForSeconds(lifeTime);
        isPlay = false;
    }

    private IEnumerator ObjectEffect(int index)
    {
        float progress = 0f;
        // Step per tick: with the defaults, 0.02 / 0.5 = 0.04, about 25 ticks of 0.02 s; the last
        // tick can push progress slightly past 1.
        float increase = updatePeroid / lifeTime;

        while (progress < 1f)
        {
            yield return new WaitForSeconds(updatePeroid);
            progress += increase;
            effectTransforms[index].localScale = Vector3.one * targetScale * scaleAnimation.Evaluate(progress);
            for (int i = 0; i < effectRenderersGroup[index].Length; i++)
            {
                effectRenderersGroup[index][i].color = Color32.Lerp(fromColor, toColor, colorAnimation.Evaluate(progress));
            }
        }

        effectTransforms[index].gameObject.SetActive(false);
    }

    /// <summary>
    /// Reactivates every copy hidden by the previous play and resets it to zero scale and
    /// fromColor.
    /// </summary>
    private void PrepareForShot()
    {
        for (int i = 0; i < effectTransforms.Count; i++)
        {
            effectTransforms[i].gameObject.SetActive(true);
            effectTransforms[i].localScale = Vector3.zero;
            for (int j = 0; j < effectRenderersGroup[i].Length; j++)
            {
                effectRenderersGroup[i][j].color = fromColor;
            }
        }
    }

    private void ShotTimeCalculation()
    {
        // Sorts shotTime in place, then turns absolute times into gaps: [0.5, 0.1, 0.2] sorts to
        // [0.1, 0.2, 0.5] and becomes [0.1, 0.1, 0.3].
        shotTime.Sort();
        shotPeroid = new List<float>();
        float accumulateTime = 0f;
        if (shotTime.Count > 0)
        {
            shotPeroid.Add(shotTime[0]);
            accumulateTime += shotTime[0];
            for (int i = 1; i < shotTime.Count; i++)
            {
                shotPeroid.Add(shotTime[i] - shotTime[i - 1]);
            }
        }
    }
}
