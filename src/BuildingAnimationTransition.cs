/*
 * Chains Spine animations on track 0. While the component is enabled, it listens for the
 * skeleton's Complete event, and when the one-shot start animation finishes it switches to the
 * matching looping idle animation.
 */
using System.Collections.Generic;

using UnityEngine;

using Spine;
using Spine.Unity;

[RequireComponent(typeof(SkeletonAnimation))]
public class BuildingAnimationTransition : MonoBehaviour
{
    protected SkeletonAnimation sAnimation;

    public SkeletonAnimation SAnimation
    {
        get
        {
            if(sAnimation == null)
            {
                sAnimation = gameObject.GetComponent<SkeletonAnimation>();
            }
            return sAnimation;
        }
    }

    static Dictionary<string, int> amountForSound;

    void OnEnable()
    {
        // OnDisable removes this handler, so disabling and enabling again does not subscribe it
        // twice.
        SAnimation.state.Complete += OnAnimationCompleted;
    }

    void OnDisable()
    {
        SAnimation.state.Complete -= OnAnimationCompleted;
    }

    void OnAnimationCompleted(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        // Reads the animation now on track 0 and ignores the trackIndex argument. Any animation
        // name not listed here is left as it is.
        switch (state.GetCurrent(0).Animation.Name)
        {
            case "start":
                {
                    SAnimation.state.SetAnimation(0, "idle", true);
                }
                break;

            case "music_start":
                {
                    SAnimation.state.SetAnimation(0, "music_idle", true);
                }
                break;
        }
    }
}
