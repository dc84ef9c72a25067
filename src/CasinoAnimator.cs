/*
 * Drives a slot-style reward reel by scrolling a column of icon cells while a Spine animation
 * plays alongside. A small state machine runs in Update. Wait holds for five seconds and then
 * switches to Idle. Idle sweeps the reel slowly back and forth over every reward. Spin eases
 * through a random strip that ends with the saved reward, raises OnSpinAnimationEnd and returns to
 * Wait. SetupCasinoType must run first so the reward set and starting state are chosen; icon cells
 * are pooled in RewardList, and the pool only grows.
 */
using DG.Tweening;
using Spine.Unity;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(SkeletonGraphic))]
public class CasinoAnimator : MonoBehaviour
{
	protected CasinoStatus currentStatus = CasinoStatus.Idle;
	protected SkeletonGraphic casinoSkeleton;

	[SerializeField]
	protected ScrollRect displayScrollview;

	public SpinType CasinoType;

	public event AnimationListener OnSpinAnimationEnd;

	[SerializeField]
	protected AnimationCurve spinAnimation = new AnimationCurve(new Keyframe (0, 0), new Keyframe (1, 1));

	/// <summary>
	/// Progress per second as a fraction of the full scroll. At 0.1 an idle sweep takes about 10 s,
	/// and at the spin value of 0.18 about 5.6 s.
	/// </summary>
	protected float loopSpeed = 0.1f;
	protected List<Image> RewardList = new List<Image>();

	public SkeletonGraphic CasinoSkeleton{
		get{ 
			if (casinoSkeleton == null) {
				casinoSkeleton = GetComponent<SkeletonGraphic> ();
			}
			return casinoSkeleton;
		}
	}

	private float loopingProgress = 0;
	/// <summary>
	/// Holds 1 or -1; only the Idle state uses it to ping-pong.
	/// </summary>
	private float loopingDirection = 1;
	private float waitingTime = 0;
	private const float waitTime = 5f;

	//prepare current rewards for idle status 
	public void SetupCasinoType(SpinType type)
	{
		CasinoType = type;
		BuildRewardList ();
		loopingProgress = 0;
		SetScrollProgress (loopingProgress);
		currentStatus = CasinoStatus.Wait;
		CasinoSkeleton.AnimationState.SetAnimation (0, "star", true);
	}

	//update reward list as a random
	public void BuildRewardRandomList()
	{
		switch (CasinoType) {
		case SpinType.Free:
		case SpinType.Standard:
			// Both regular spin types draw from the same list, converted to BasicEffect, and the
			// strip is 15 cells long.
			BuildRandomList (DataCenter.Instance.SpinEffectList.Select ((data) => { return (BasicEffect)data; }).ToList (), 15);
			break;
		case SpinType.Premium:
			BuildRandomList (DataCenter.Instance.PremiumSpinEffectList, 15);
			break;
		}
	}

	public void BuildRewardList()
	{
		switch (CasinoType) {
		case SpinType.Free:
		case SpinType.Standard:
			BuildList (DataCenter.Instance.SpinEffectList.Select ((data) => { return (BasicEffect)data; }).ToList ());
			break;
		case SpinType.Premium:
			BuildList (DataCenter.Instance.PremiumSpinEffectList);
			break;
		}
	}

	protected void BuildList(List<BasicEffect> list)
	{
		int i = 0;

		// Reuses existing cells by index and instantiates a new one only when the pool runs out.
		foreach (BasicEffect effect in list) {
			if (RewardList.Count <= i) {
				GameObject spinRewardCellPrefab = Instantiate (Resources.Load ("Prefab/SpinRewardCell"), Vector3.zero, Quaternion.identity) as GameObject;
				spinRewardCellPrefab.transform.SetParent (displayScrollview.content);
				spinRewardCellPrefab.transform.localScale = Vector3.one;
				RewardList.Add (spinRewardCellPrefab.GetComponent<Image> ());
			}
			RewardList [i].gameObject.SetActive (true);
			RewardList [i].sprite = JukeBox.Sprites.GetSpriteByName (effect.IconName);
			i++;
		}

		// Cells left over from a longer earlier list are hidden rather than destroyed.
		for (; i < RewardList.Count; i++) {
			RewardList [i].gameObject.SetActive (false);
		}
	}

	protected void BuildRandomList(List<BasicEffect> list, int amount)
	{
		int i = 0;

		for (; i < amount; i++) {
			if (RewardList.Count <= i) {
				GameObject spinRewardCellPrefab = Instantiate (Resources.Load ("Prefab/SpinRewardCell"), Vector3.zero, Quaternion.identity) as GameObject;
				spinRewardCellPrefab.transform.SetParent (displayScrollview.content);
				spinRewardCellPrefab.transform.localScale = Vector3.one;
				RewardList.Add (spinRewardCellPrefab.GetComponent<Image> ());
			}

			// The final cell always shows the reward saved in GameSave.TemSpinReward. The other
			// cells are random picks and may repeat.
			BasicEffect effect = (i == amount - 1) ? DataCenter.Instance.EffectDictionary [GameSave.TemSpinReward] : list [UnityEngine.Random.Range (0, list.Count)];
			RewardList [i].gameObject.SetActive (true);
			RewardList [i].sprite = JukeBox.Sprites.GetSpriteByName (effect.IconName);
		}

		for (; i < RewardList.Count; i++) {
			RewardList [i].gameObject.SetActive (false);
		}
	}

	public void SetSkin(string skinName)
	{
		CasinoSkeleton.Skeleton.SetSkin(skinName);
	}

	public void Spin()
	{
        // A call while already spinning is ignored, so a spin cannot restart mid-reel.
        if (currentStatus != CasinoStatus.Spin) {
			loopSpeed = 0.18f;
			// AddAnimation queues draw after the current track 0 entry instead of cutting it off.
			CasinoSkeleton.AnimationState.AddAnimation (0, "draw", true, 0.1f);
			loopingProgress = 0;
			SetScrollProgress (loopingProgress);
			currentStatus = CasinoStatus.Spin;
			BuildRewardRandomList ();
		}
	}

	public void LoopReward()
	{
		loopSpeed = 0.1f;
		currentStatus = CasinoStatus.Idle;
		waitingTime = 0;
		BuildRewardList ();
	}

	public void SetScrollProgress(float progress)
	{
		float p = Mathf.Clamp01 (progress);
		// Only y follows progress, scaled by the content height: 0.5 on a height of 3000 gives
		// 1500.
		displayScrollview.content.anchoredPosition = new Vector2 (displayScrollview.content.sizeDelta.x, displayScrollview.content.sizeDelta.y * p);
	}

	private void Update()
	{
		switch (currentStatus) {
		case CasinoStatus.Wait:
			waitingTime += Time.deltaTime;
			// LoopReward resets waitingTime, so this fires once per Wait.
			if (waitingTime >= waitTime) {
				LoopReward ();
				CasinoSkeleton.AnimationState.AddAnimation (0, "idle", true, 0.1f);
			}	
			break;
		case CasinoStatus.Idle:
			// Progress can pass 0 or 1 by one frame's step. SetScrollProgress clamps it, and the
			// direction flips on the check below.
			loopingProgress += Time.deltaTime * loopSpeed * loopingDirection;
			SetScrollProgress (loopingProgress);

			if (loopingProgress >= 1) {
				loopingDirection = -1;
			} else if (loopingProgress <= 0) {
				loopingDirection = 1;
			}

			break;
		case CasinoStatus.Spin:
			loopingProgress += Time.deltaTime * loopSpeed;
			// The curve eases the position while loopingProgress advances linearly.
			SetScrollProgress (spinAnimation.Evaluate (Mathf.Clamp01(loopingProgress)));

			// Subscribers run before the state returns to Wait and the reward animation is queued.
			if (loopingProgress >= 1) {
				if (OnSpinAnimationEnd != null) {
					OnSpinAnimationEnd.Invoke ();
				}
				waitingTime = 0;
				currentStatus = CasinoStatus.Wait;
				CasinoSkeleton.AnimationState.AddAnimation (0, "reward", true, 0.1f);
			}
			break;
		}
	}
}
