/*
 * Moves this object back and forth along one chosen local axis by sampling a looping curve while
 * isPlay is on, always relative to the local position captured on the first played frame.
 */
using UnityEngine;

public class FloatAnimation : MonoBehaviour {
	/*Input*/
	[SerializeField] private Direction direction;
	[SerializeField] private AnimationCurve floatingPath;
	[SerializeField] private float multiplier = 1f;
	[SerializeField] private float repeatPeroid = 1f;
	//Controller
	[SerializeField] private bool isPlay;
	/*Default*/
	private bool isPreset;
	private Vector3 originalPosition;
	private float count;
	private float increase;

	private enum Direction {
		X,Y,Z
	}

	void Update() {
		count += Time.deltaTime;
		if(isPlay) {
			if(!isPreset) {
				Preset();
			}
			// count divided by repeatPeroid, taken mod 1, wraps time into 0..1; for example, a
			// period of 2 at count 3 samples the curve at 0.5.
			increase = floatingPath.Evaluate((count / repeatPeroid)%1f);
			transform.localPosition = originalPosition + new Vector3(direction == Direction.X ? increase : 0, direction == Direction.Y ? increase : 0, direction == Direction.Z ? increase : 0) * multiplier;
		}
	}

	private void Preset() {
		isPreset = true;
		originalPosition = transform.localPosition;
	}
}
