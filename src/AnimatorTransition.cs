using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// To control animatoor transition state easier
/// </summary>
[RequireComponent(typeof(Animator))]
public class AnimatorTransition : MonoBehaviour {

    [SerializeField]
    protected UnityEvent[] Callbacks;
    protected Animator m_Transition;

    public Animator Transition
    {
        get{
            if(m_Transition == null)
                m_Transition = gameObject.GetComponent<Animator>();
            return m_Transition;
        }
    }

    public delegate void TransitionEndCallback();
    protected TransitionEndCallback callback;

    /// <summary>
    /// OnFadedIn and OnFadedOut do the same thing: the first one called clears the pending callback
    /// and runs it, so it fires only once and may set the next one.
    /// </summary>
    public void OnFadedIn()
    {
        if(callback != null)
        {
            TransitionEndCallback pending = callback;
            callback = null;
            pending();
        }
    }

    public void OnFadedOut()
    {
        if(callback != null)
        {
            TransitionEndCallback pending = callback;
            callback = null;
            pending();
        }
    }

    /// <summary>
    /// To transition it's object showing
    /// </summary>
    /// <param name="callback">function to be called after the transition complete</param>
    public void FadeIn(TransitionEndCallback callback)
    {
        // Replaces any pending callback; an earlier one that hasn't fired yet is dropped.
        this.callback = callback;
        FadeIn();
    }

    /// <summary>
    /// To transition it's object showing
    /// </summary>
    public void FadeIn()
    {
        // The state names must match the Animator's states; a duration of 0 jumps straight to the
        // state without blending.
        Transition.CrossFade("FadeIn",0);
    }

    /// <summary>
    /// To transition it's object hiding
    /// </summary>
    /// <param name="callback">function to be called after the transition complete</param>
    public void FadeOut(TransitionEndCallback callback)
    {
        this.callback = callback;
        FadeOut();
    }

    /// <summary>
    /// To transition it's object hiding
    /// </summary>
    public void FadeOut()
    {
        Transition.CrossFade("FadeOut",0);
    }

    /// <summary>
    /// To transition it's object back to default state
    /// </summary>
    public void Idle()
    {
        // Leaves any pending callback in place, so it still fires on the next fade event.
        Transition.CrossFade("Idle",0);
    }

    public void Execute()
    {
        ExecuteCallback(0);
    }

    public void ExecuteCallback(int index)
    {
        if( Callbacks.Length > index && Callbacks[index] != null)
        {
            Callbacks[index].Invoke();
        }
    }
}
