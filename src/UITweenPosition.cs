/*
 * Slides an object between a show position, its local position at Awake, and a hide position
 * offset by minus distance, over time seconds shaped by speedCurve. Play heads for the show
 * position and PlayBackward for the hide one, both starting from wherever the object is. Update
 * advances the slide in scaled or real time, and Stop fires the callback and then the shown or
 * hidden event.
 */
using UnityEngine;
using UnityEngine.Events;
using CalviNor;

public class UITweenPosition : MonoBehaviour
{
	[System.Serializable]
	public class TransitionEvent : UnityEvent { }

	#region Variable

	[SerializeField]
	Vector3 distance;

	public Vector3 Distance
	{
		get
		{return distance;}
		set
		{distance = value;}
	}


	[SerializeField]
	AnimationCurve speedCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));

	[SerializeField]
	float time = 0.2f;

	[SerializeField]
	bool playOnStart;

	[SerializeField]
	bool setFromDistance;

	[SerializeField]
	bool ignoreTimescale = false;

	[SerializeField]
	TransitionEvent shownEvent;
	[SerializeField]
	TransitionEvent hidenEvent;

	Vector3 showPosition, hidePosition;
	MethodVoid callback;

	float lastRealTime = 0f;
	float progress;
	bool isPlaying = false;
	private bool isShow = false;
	Vector3 from, dif;
	#endregion

	void Awake()
	{
		Preset();
	}

	void Preset()
	{
		showPosition = transform.localPosition;
		// For example show (0, 100, 0) and distance (0, 300, 0) give a hide position of (0, -200,
		// 0).
		hidePosition = showPosition - distance;
		if(setFromDistance)
		{
			transform.localPosition = hidePosition;
		}
	}
	private void Start()
	{
		if(playOnStart)
		{
			Play();
		}
	}

	public bool IsPlaying
	{
		get
		{
			return isPlaying;
		}
	}
	public void Play(CalviNor.MethodVoid callback = null)
	{
		this.callback = callback;
		from = transform.localPosition;
		dif = showPosition - from;
		isShow = true;
		StartAnimation();
	}

	public void PlayBackward(CalviNor.MethodVoid callback = null)
	{
		this.callback = callback;
		from = transform.localPosition;
		dif = hidePosition - from;
		isShow = false;
		StartAnimation();
	}

	public virtual void StartAnimation()
	{
		lastRealTime = Time.realtimeSinceStartup;
		// Starts from the beginning of the curve, as from is where the object is now, even when a
		// slide is reversed midway.
		progress = 0f;
		isPlaying = true;
	}

	/// <summary>
	/// Preset takes the current local position as the new show position, so calling this mid-slide
	/// or while hidden moves the show spot there.
	/// </summary>
	public void Set(Vector3 distance)
	{
		this.distance = distance;
		Preset();
	}

	void Update()
	{
		if(!isPlaying)
			return;

		float deltaTime = Time.deltaTime;
		if(ignoreTimescale)
		{
			// Real time ignores Time.timeScale, so the slide still moves while the game is paused.
			deltaTime = Time.realtimeSinceStartup - lastRealTime;
			lastRealTime = Time.realtimeSinceStartup;
		}
		AnimationUpdate(deltaTime);
	}

	public virtual void AnimationUpdate(float deltaTime)
	{
		progress += deltaTime;
		// With time 0.2 and progress 0.1 the curve is read at 0.5; the final frame snaps to the
		// curve's end value.
		if(progress < time)
		{
			transform.localPosition = from + ((dif) * speedCurve.Evaluate(progress / time));
		}
		else
		{
			transform.localPosition = from + ((dif) * speedCurve.Evaluate(1f));
			Stop();
		}
	}

	public virtual void Stop()
	{
		isPlaying = false;
		// Kept before the callback, which may start the next slide.
		bool shown = isShow;
		if(callback != null)
		{
			// The callback is cleared before it runs, so it fires once per Play or PlayBackward and
			// one that it sets itself stays.
			MethodVoid done = callback;
			callback = null;
			done();
		}
		if(shown)
		{
			if(shownEvent != null)
			{
				shownEvent.Invoke();
			}
		}
		else
		{
			if(hidenEvent != null)
			{
				hidenEvent.Invoke();
			}
		}
	}
}
