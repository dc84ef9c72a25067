/*
 * Shows a warning UI with a row of direction arrows whose alphas cycle in a staggered wave every
 * 0.1 seconds until stopped. SetUI swaps the arrow and icon sprites using a shared type index. A
 * static Instance is set in Awake, and Init places the UI group at a world x taken from
 * RelativePoints.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ItemHandle;
using LayerHandle;

public class WarningController : MonoBehaviour {

	/*Input*/
	[SerializeField]
	private SpriteRenderer[] directionIcons;
	[SerializeField]
	private SpriteRenderer ufoIcon;
	[SerializeField]
	private GameObject ui;
	[SerializeField]
	private Transform uiGroup;
	[SerializeField]
	private Sprite[] directionSprites;
	[SerializeField]
	private Sprite[] uiIconSprites;

	/*Default*/
	private bool isPlaying;
	private bool isStoping;
	private float width;
	private float alphaDif = 0.5f, decrease = .2f;
	private IEnumerator thread;
	private float[] alphas;
	private int directionIconCount;

	public static WarningController Instance;

	public bool IsPlaying {
		get {
			return isPlaying;
		}
	}

	void Awake() {
		Instance = this;
	}

	void Start() {
		Init();
	}

	public void SetUI(int type = 0) {
		for(int i = 0; i < directionIcons.Length; i++) {
			directionIcons[i].sprite = directionSprites[type];
		}
		ufoIcon.sprite = uiIconSprites[type];
	}

	private void Init() {
		directionIconCount = directionIcons.Length;
		alphas = new float[directionIconCount];
		for(int i = 0; i < directionIconCount; i++) {
			// Arrows start staggered by 0.5 alpha each, for example 1, 1.5 and 2 for three arrows,
			// so they reach zero and wrap on different ticks.
			alphas[i] = 1f + i * alphaDif;
		}
		uiGroup.position = new Vector3(RelativePoints.Instance.ScreenZoreToWorld.x, uiGroup.position.y);
	}

	public void Play() {
		if(isPlaying) {
			return;
		}
		// isStoping is never set, so this branch never runs.
		if(isStoping) {
			StopCoroutine(thread);
		}
		ui.SetActive(true);
		isPlaying = true;
		ufoIcon.color = new Color(1f, 1f, 1f, 1f);
		thread = PlayWarning();
		StartCoroutine(thread);
	}

	public void Stop() {
		if(isPlaying) {
			StopCoroutine(thread);
		}
		// Stop may be called when nothing is playing; it still hides the UI.
		isPlaying = false;
		ui.SetActive(false);
	}

	private IEnumerator PlayWarning() {
		while(true) {
			yield return new WaitForSeconds(.1f);
			for(int i = 0; i < directionIconCount; i++) {
				// Each tick lowers every alpha by 0.2, and any value that drops below zero wraps
				// back to 1, which gives a repeating fade.
				alphas[i] -= decrease;
				if(alphas[i] < 0) {
					alphas[i] = 1f;
				}
				directionIcons[i].color = new Color(1f, 1f, 1f, alphas[i]);
			}
		}
	}
}
