/*
 * Scales a target transform between flattened (1, 0, 1) and full size to open and close a popup,
 * stepped frame by frame in Update along inspector curves. Open and Close only record the start
 * scale, target, curve, duration and callback. Update advances progress by frame time, and at the
 * duration it snaps to the curve's end value and fires the callback once. With disableTransition
 * set, both calls run their callback at once and leave the scale alone.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using CalviNor;

[DisallowMultipleComponent]
public class GeneralPopupAnimation : MonoBehaviour {

	[SerializeField] private Transform target;
	[SerializeField] private AnimationCurve inAnimationCurve;
	[SerializeField] private AnimationCurve outAnimationCurve;
	[SerializeField] private float openDuration = 0.2f;
	[SerializeField] private float closeDuration = 0.2f;
	[SerializeField] private float updatePeriod = 0.02f;
    [SerializeField] private bool executeCallbackIfStopDuringAnimation = false;
    [SerializeField] private bool disableTransition = false;

    private Vector3 closeScale = new Vector3(1, 0, 1);
    private IEnumerator animationThread;
    private bool isPlaying = false;
    private MethodVoid mCallback;
    private float mProgress = 0;
    private Vector3 mCurrentScale;
    private Vector3 mTargetScale;
    private float mDuration;
    private AnimationCurve mCurve;

    /// <summary>
    /// Each enable starts the target flattened, so the next Open grows it from zero height.
    /// </summary>
    void OnEnable()
    {
        if (!disableTransition)
        {
            target.localScale = closeScale;
        }
    }

	public void Open()
    {
        Open(null);
    }

	public void Open(MethodVoid callback)
    {
        if (disableTransition)
        {
            if (callback != null)
            {
                callback();
            }
        }
        else
        {
            // Starting over a running animation replaces its callback. The old callback runs first
            // only if executeCallbackIfStopDuringAnimation is set.
            if (isPlaying)
            {
                if (executeCallbackIfStopDuringAnimation && mCallback != null)
                {
                    mCallback();
                }
            }
            // Starts from the current scale, so interrupting a close partway makes the open start
            // from where the close stopped.
            mCurrentScale = target.localScale;
            mTargetScale = Vector3.one;
            mCallback = callback;
            mDuration = openDuration;
            mCurve = inAnimationCurve;
            mProgress = 0;
            isPlaying = true;
        }
    }

	public void Close()
    {
        Close(null);
    }

	public void Close(MethodVoid callback)
    {
        if (disableTransition)
        {
            if (callback != null)
            {
                callback();
            }
        }
        else
        {
            if (isPlaying)
            {
                if (executeCallbackIfStopDuringAnimation && mCallback != null)
                {
                    mCallback();
                }
            }
            mCurrentScale = target.localScale;
            mTargetScale = closeScale;
            mCallback = callback;
            mDuration = closeDuration;
            mCurve = outAnimationCurve;
            mProgress = 0;
            isPlaying = true;
        }
    }

    void Update()
    {
        if (isPlaying)
        {
            if (mProgress < mDuration)
            {
                mProgress += Time.deltaTime;
                // Progress over duration gives the curve's 0 to 1 time: with 0.2 s duration, 0.1 s
                // in evaluates the curve at 0.5. The last step may pass 1, and the next frame
                // snaps to curve(1).
                target.localScale = Vector3.Lerp(mCurrentScale, mTargetScale, mCurve.Evaluate(mProgress / mDuration));
            }
            else
            {
                target.localScale = Vector3.Lerp(mCurrentScale, mTargetScale, mCurve.Evaluate(1));
                // The callback is cleared after running, so it fires only once.
                if (mCallback != null)
                {
                    mCallback();
                    mCallback = null;
                }

                isPlaying = false;
            }
        }
    }
}
