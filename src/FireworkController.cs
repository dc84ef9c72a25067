/*
 * Plays firework bursts from a pool of Firework children created on demand. Colors come from a
 * list, given directly or picked by level from five built-in sets. Each single shot plays the next
 * firework in turn, so successive shots cycle through the colors. Multi-shot calls are capped at
 * maxShot and spread over time by a coroutine. Instance points to the last controller that ran
 * Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FireworkController : MonoBehaviour {

	public static FireworkController Instance;

	[SerializeField]
	private GameObject fireworkObject;
	[SerializeField]
	private int maxShot = 10;

	private List<Firework> fireworkSystem = new List<Firework>();

	private float shotPeriod = 0.5f;
	private int colorOrderCount;
	/// <summary>
	/// Five sets; Shot(int) clamps the level to the last index, so any level of 4 or more uses the
	/// final set.
	/// </summary>
	private List<List<Color>> defaultColorSet = new List<List<Color>> { new List<Color> {new Color32(255, 255, 255, 255) },
		new List<Color> {new Color32(30, 255, 248, 255) },
		new List <Color> {new Color32(22, 227, 190, 255), new Color32(43, 230, 127, 255), new Color32(0, 205, 253, 255)},
		new List <Color> {new Color32(255, 107, 211, 255), new Color32(255, 55, 149, 255), new Color32(173, 42, 250, 255)},
		new List <Color> {new Color32(232, 104, 102, 255), new Color32(243, 112, 64, 255), new Color32(255, 211, 99, 255)}};

	/// <summary>
	/// Compared by reference in SetColor, so passing a new list with equal colors still resets the
	/// order and recolors the pool.
	/// </summary>
	private List<Color> currentColorSet = new List<Color> ();

	private void Awake () {

		Instance = this;
	}

	public void Shot(int colorLevel, int shot = 1)
	{
		Shot (defaultColorSet[Mathf.Min(colorLevel, defaultColorSet.Count - 1)], shot);
	}

	public void Shot (List<Color> colors, int shot = 1) 
	{
		if (shot == 1) {
		
			SetColor (colors);

			// The pool can be larger than the list, so the modulo keeps to the first colors.Count
			// fireworks; example: with three colors, shots 0, 1, 2, 3 play fireworks 0, 1, 2, 0.
			fireworkSystem [colorOrderCount % colors.Count].Play ();
			colorOrderCount ++;

		} else {

			// A count of 0 or less also lands here and plays nothing, since the coroutine loop
			// never runs; example: 25 with maxShot 10 plays 10.
			shot = Mathf.Min (maxShot, shot);
			StartCoroutine (Shoting (shot, colors));
		}
	}

	private IEnumerator Shoting(int shot, List<Color> colors)
	{

		// Each burst spreads shotPeriod over its shots, never going below 0.1; example:
		// 0.5 over 6 shots gives 0.1.
		float period = Mathf.Max (shotPeriod / (shot - 1), 0.1f);

		for (int i = 0; i < shot; i++) {
			
			Shot (colors, 1);

			yield return new WaitForSeconds (period);
		}
	}

	private void SetColor (List<Color> colors) {

		if (currentColorSet != colors) {

			colorOrderCount = 0;

			// The pool only grows: it is topped up to colors.Count and never shrinks, so a smaller
			// set reuses the first entries.
			if (fireworkSystem.Count < colors.Count) {
				
				for (int i = 0, iMax = colors.Count - fireworkSystem.Count; i < iMax; i ++) {

					GameObject obj = Instantiate (fireworkObject);
					Transform trans = obj.transform;
					trans.SetParent (transform);
					trans.localPosition = Vector3.zero;
					trans.localScale = Vector3.one;
					trans.localEulerAngles = new Vector3 (270, 0, 0);
					fireworkSystem.Add (obj.GetComponent<Firework>());
				}
			} 

			for (int i = 0; i < colors.Count; i++) {
				fireworkSystem [i].SetColor (colors [i]);
			}

			currentColorSet = colors;
		}
	}
}
