/*
 * Once at Start, adjusts the height of each configured popup rect according to the screen's
 * height-to-width ratio, and places the bottom line relative to the background's height.
 */
using UnityEngine;

public class MusicPlayerResolution : MonoBehaviour
{
	private const float RangeIncrease = 718.2189f;

	public RectTransform[] ResolutionPopUpObjectObject;

	[SerializeField]
	private RectTransform background;

	[SerializeField]
	private RectTransform bottomLine;

	private void Start()
	{
		for (int i = 0; i < ResolutionPopUpObjectObject.Length; i++)
		{
			// Height grows by 718.2189 times (height/width - 1.3333334); at ratio 2.0 that adds
			// about 478.8, at 1.3333334 nothing, and below it the rect shrinks.
			ResolutionPopUpObjectObject[i].sizeDelta = new Vector2(ResolutionPopUpObjectObject[i].sizeDelta.x, ResolutionPopUpObjectObject[i].sizeDelta.y + RangeIncrease * ((float)Screen.height / (float)Screen.width - 1.3333334f));
		}
		bottomLine.localPosition = new Vector3(bottomLine.localPosition.x, (0f - background.sizeDelta.y) * 45f / 100f, bottomLine.localPosition.z);
	}
}
