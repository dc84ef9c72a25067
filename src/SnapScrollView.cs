using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Simulation of snapping when scrolling
/// Copy this script on a scrollview, drag content and edit snap value to play
/// </summary>
public class SnapScrollView : ScrollRect 
{
	[SerializeField]
	protected Vector2 snapValue = new Vector2(100, 100);

	protected bool isCheckSnap;
	protected bool isSnapping;
	protected float snapDuration = 0.6f;

	/// <summary>
	/// Kept so a new drag can stop the running snap coroutine.
	/// </summary>
	protected IEnumerator snapThread;

	public override void OnBeginDrag (PointerEventData eventData)
	{
		base.OnBeginDrag (eventData);
		// A drag that starts while coasting or mid-snap cancels it so the content follows the
		// finger instead of the tween.
		isCheckSnap = false;
		if (isSnapping) {
			StopCoroutine (snapThread);
			isSnapping = false;
		}
	}

	public override void OnEndDrag (PointerEventData eventData)
	{
		base.OnEndDrag (eventData);
		isCheckSnap = true;
		float velocityX = 0;
		float velocityY = 0;

		// Velocity is rewritten on release so inertia alone brings the content to rest near a snap
		// point.
		if (horizontal)
			velocityX = CorrectVelocity (velocity.x, snapValue.x, content.anchoredPosition.x);

		if (vertical)
			velocityY = CorrectVelocity (velocity.y, snapValue.y, content.anchoredPosition.y);

		velocity = new Vector2 (velocityX, velocityY);
	}

	protected override void LateUpdate ()
	{
		base.LateUpdate ();
		if (isCheckSnap){
			// Once both axes slow below 15 units per second the remaining distance is covered by a
			// timed move to the nearest multiple of snapValue.
			if (Mathf.Abs (velocity.x) < 15)
			{
				if (Mathf.Abs (velocity.y) < 15)
				{
					isCheckSnap = false;
					velocity = Vector2.zero;
					// For example x = 230 with snap 100 rounds to 200.
					Vector2 snapTo = new Vector2 (Mathf.Round (content.anchoredPosition.x / snapValue.x) * snapValue.x,
						Mathf.Round (content.anchoredPosition.y / snapValue.y) * snapValue.y);

					snapThread = SnapMove(content.anchoredPosition, snapTo);
					isSnapping = true;
					StartCoroutine (snapThread);
				}
			}
		}
	}

	IEnumerator SnapMove(Vector2 origin, Vector2 target)
	{
		float progress = 0;
		while (progress < 1) {
			yield return new WaitForEndOfFrame ();
			// Progress reaches 1 after snapDuration seconds regardless of frame rate.
			progress += Time.deltaTime / snapDuration;
			content.anchoredPosition = Vector2.Lerp (origin, target, progress);
		}
		content.anchoredPosition = target;
		isSnapping = false;
	}

	protected float CorrectVelocity(float v, float snap, float offset)
	{
		// Estimates where the current inertial velocity would stop, rounds that stop to a snap
		// multiple, and derives a velocity aimed at it.
		float a = Mathf.Log (decelerationRate);
		// A velocity under 1 is already at rest (t = 0), which keeps a zero velocity from giving NaN.
		float t = Mathf.Log(1/Mathf.Max(Mathf.Abs(v), 1))/a;
		float d = v * (Mathf.Pow (decelerationRate, t) - 1) / a + offset;
		float m = Mathf.Round(d / snap) * snap - offset;
		return 1 - m * a;
	}
}
