/*
 * Toggles a building's chord display and its music idle animation. The display shows only while
 * two flags hold: a static playing flag shared by every building, and a per-building availability
 * flag. The music and availability setters each change one flag and then show or hide the display
 * to match. Enabling the object reapplies the display when both flags are already set.
 */
using Spine.Unity;
using UnityEngine;

public class BaseBuilding : MonoBehaviour {

    //buildings chord script
    [SerializeField]
    public GameObject baseChord;
    [SerializeField]
    public GameObject chordTextObject;
    [SerializeField]
    public TextMesh chordText;

    /// <summary>
    /// Points at whichever instance ran Awake last.
    /// </summary>
    public static BaseBuilding Instance;
    [HideInInspector]
    public static bool IsPlayingChord = false;
    
	[HideInInspector]
	protected bool IsAvailableForPlayChord = true;

	/// <summary>
	/// True only when music is on for all buildings and this one is available.
	/// </summary>
	public bool IsShowChord
	{
		get{
			return IsPlayingChord && IsAvailableForPlayChord;
		}
	}

    void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
        // Catches up a building that is enabled after music was turned on.
        if (IsShowChord)
        {
            SetUI(true);
        }
    }

    public void SetMusicOn()
    {
		// A repeat call does nothing, so the UI is not shown again.
		if(IsPlayingChord)
			return;
		
        IsPlayingChord = true;
		if (IsAvailableForPlayChord) {
			SetUI (true);
		}
    }

    public void SetMusicOff()
    {
        // Clears the shared flag even when this building's chord is hidden, and hides only if the
        // chord object is active.
        IsPlayingChord = false;
        if (baseChord.activeSelf)
        {
            SetUI (false);
        }
    }

	public void SetAvailableForPlayChord()
	{
		if (IsAvailableForPlayChord)
			return;

		IsAvailableForPlayChord = true;
		if (IsPlayingChord) {
			SetUI (true);
		}
	}

	public void SetUnavailableForPlayChord()
	{
		// Hides only if the chord object is active and leaves the shared playing flag untouched.
		IsAvailableForPlayChord = false;
		if (baseChord.activeSelf) {
			SetUI (false);
		}
	}

    private void SetUI(bool isShow)
    {
        if (isShow)
        {
            baseChord.SetActive(true);
            chordTextObject.SetActive(true);
        }
        else
        {
            chordTextObject.SetActive(false);
            baseChord.SetActive(false);
        }
        //buildings animations
        SkeletonAnimation skeletonAnimation = this.gameObject.GetComponent<SkeletonAnimation>();
        if (skeletonAnimation)//in same cases animations not on main building but on child game object
        {
            // Track 0 loops music_idle while shown and idle otherwise; nothing changes when the
            // component sits on a child object.
            skeletonAnimation.state.SetAnimation(0, isShow ? "music_idle" : "idle", true);
        }
    }
}
