/*
 * Moves a RectTransform's anchoredPosition3D in a straight line between From and To over
 * AnimationTime seconds, one coroutine at a time. Each Play method records the start time, stops
 * any running move and starts StartMoving forward or in reverse. All four Play variants begin at
 * an endpoint, because StartMoving sets the position to From or To before its loop. Playing,
 * isInFrom and isInTo report progress to callers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

[ExecuteInEditMode]
[ System.Serializable ]
public class EasyAnimation : MonoBehaviour {
    const int ANIMATION_FRAME_PER_SECOND = 30;
    const int ADD_INCREASE_VALUE = 12;

    public bool IgnoreTimeScale = false;
    public  enum   Loop
    {
        None,
        Looping,
        PingPong,
    }
    public Loop LoopType;
    public Vector3 From;
    public Vector3 To;
    public int LoopTimes = 0;
    public AnimationCurve TimeCurve;
    public AnimationCurve TimeCurve2;
    /// <summary>
    /// Real time at the last Play call; it is read only when IgnoreTimeScale is set.
    /// </summary>
    float StartUpTime = 0.0f;

    public float AnimationTime = 0.0f;
    public float Delay = 0.0f;
    public bool Playing = false;
    public bool isInFrom = false;
    public bool isInTo = false;

    public AnimationCurve  timeCurve  
    {
        set 
        {
            TimeCurve = value;
        }
        get 
        {
            return TimeCurve;
        }

    }
    public RectTransform ownUITransform;
    float duration = 0.0f;
    float curveDuration = 0.0f;
	void Start () {
        
    }


	void Update () {
	    
	}

    /// <summary>
    /// The running StartMoving enumerator, kept so StopFlags can stop it; it is null until the
    /// first Play.
    /// </summary>
    IEnumerator coroutine;

    public IEnumerator StartMoving(float waitTime, bool Play)
   {

        // Clears both end flags and sets Playing, so callers see a move in progress.
        isInFrom = false;
        isInTo = false;

        Playing = true;
        //----------列表点位
        List<Vector3> preSavePoint = new List<Vector3>();


        if (Play)
        {
            ownUITransform.anchoredPosition3D = From;
        }
        else 
        {
            
            ownUITransform.anchoredPosition3D = To;
            

        }

        // A do-while, so the body runs at least once; with AnimationTime 0 the ratio is infinite
        // and Vector3.Lerp clamps it to the end point.
        float time = 0.0f;
        do
        {
			// With IgnoreTimeScale the real time since the play started, so a time scale of 0 stops nothing.
			time = IgnoreTimeScale ? Time.realtimeSinceStartup - StartUpTime : time + Time.deltaTime;
            
			if (Play)
            {
                // Vector3.Lerp clamps the ratio to 1, so the last frame lands exactly on the end
                // point when time overshoots; example: AnimationTime 0.5 and time 0.52 give a
                // ratio of 1.04, which places it at To.
                ownUITransform.anchoredPosition3D = Vector3.Lerp(From, To, time / AnimationTime);
            }
            else
            {
                ownUITransform.anchoredPosition3D = Vector3.Lerp(To, From, time / AnimationTime);
            }

            // Yielding a plain value resumes the coroutine on the next frame.
            yield return 1;
        }
        while 
        (time < AnimationTime);

        // A stopped coroutine never reaches this point, so stopping leaves Playing as it was and
        // both end flags false.
        if (Play)
            isInTo = true;
        else
            isInFrom = true;

       Playing = false;
        preSavePoint.Clear();
    }
    
    public void StopFlags()
    {
       if (coroutine != null) StopCoroutine(coroutine);
    }
    public void SetCurves(AnimationCurve curve)
    {

        // Copies the keys into the existing TimeCurve, so TimeCurve must already be assigned.
        TimeCurve.keys = curve.keys;
    }

    /// <summary>
    /// Stops the move and snaps back to From; StopReverse snaps to To instead, and Pause stops in
    /// place.
    /// </summary>
    public void StopPlaying()
    {
        StopFlags();
        ownUITransform.anchoredPosition3D = From;
    }

    public void StopReverse()
    {
        StopFlags();
        ownUITransform.anchoredPosition3D = To;
    }

    public void Pause()
    {
        StopFlags();
    }

    public void PlayFromForward()
    {
        ownUITransform.anchoredPosition3D = From;
        // The start time is taken before the coroutine starts, because with IgnoreTimeScale
        // StartMoving measures elapsed time from it.
        StartUpTime = Time.realtimeSinceStartup ;
        StopFlags();
        coroutine = StartMoving(0.022f, true);
        StartCoroutine(coroutine);
    }

    public void PlayFromReverse()
    {
        ownUITransform.anchoredPosition3D = To;
        StartUpTime =Time.realtimeSinceStartup;
        StopFlags();
        coroutine = StartMoving(0.022f, false);
        StartCoroutine(coroutine);
    }

    public void PlayForwardAnimationByLastPosition()
    {
        StopFlags();
        StartUpTime = Time.realtimeSinceStartup;
        coroutine = StartMoving(0.022f, true);
        StartCoroutine(coroutine);
    }

    public void PlayReverseAnimationByLastPosition()
    {
        StopFlags();
        StartUpTime =Time.realtimeSinceStartup;
        coroutine = StartMoving(0.022f, false);
        StartCoroutine(coroutine);
    }

    public void SetFrom(Vector3 location)
    {
        From = location;
    }

    public void SetTo(Vector3 location)
    {
        To = location;
    }
}
