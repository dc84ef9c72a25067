/*
 * Plays a spin by alternating two reward images through an animator fade. Each half-cycle shows
 * the next of 21 icons and sets the animator speed from speedCurve. StartSpin builds the icon list
 * and starts the first fade. EndFadeInTransition and EndFadeOutTransition then chain through the
 * transition callbacks until the list is used up, when the reward animation plays and
 * OnSpinAnimationEnd fires. SetupCasinoType must run first to pick the skeleton and set
 * CasinoType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class CasinoSpinController : MonoBehaviour
{
	public const int SpinRewardCount = 21;

	public event AnimationListener OnSpinAnimationEnd;

	[SerializeField]
	protected AnimatorTransition rewardTransition;

	[SerializeField]
	protected SkeletonDataAsset[] casinoDataAsset;
	[SerializeField]
	protected SkeletonGraphic casinoUI;
	[SerializeField]
	protected Image rewardImageFront;
	[SerializeField]
	protected Image rewardImageEnd;

	[SerializeField]
	protected AnimationCurve speedCurve;
	[SerializeField]
	protected Animator unityAnimator;

	public SpinType CasinoType;
	protected List<Sprite> RewardList;

	public void SetupCasinoType(SpinType type)
	{
		CasinoType = type;

		int index = (int)type;

		// The enum's integer value indexes casinoDataAsset, so the array order must follow
		// SpinType.
		casinoUI.skeletonDataAsset = casinoDataAsset [index];
		casinoUI.Initialize (true);
		casinoUI.AnimationState.SetAnimation (0, "star", true);

		SetBestRewardForIdle ();
	}

	public void SetBestRewardForIdle()
	{
		switch (CasinoType) {
		case SpinType.Free:
		case SpinType.Standard:
			rewardImageFront.sprite = JukeBox.Sprites.GetSpriteByName ("icon_spins_18");
			rewardImageEnd.sprite = JukeBox.Sprites.GetSpriteByName ("icon_spins_22");
			break;
		case SpinType.Premium:
			rewardImageFront.sprite = JukeBox.Sprites.GetSpriteByName ("icon_spins_26");
			rewardImageEnd.sprite = JukeBox.Sprites.GetSpriteByName ("icon_spins_26");
			break;
		}
	}

	public void BuildRewardRandomList()
	{
		switch (CasinoType) {
		case SpinType.Free:
		case SpinType.Standard:
			BuildRandomList (DataCenter.Instance.SpinEffectList.Select ((data) => { return (BasicEffect)data; }).ToList (), SpinRewardCount);
			break;
		case SpinType.Premium:
			BuildRandomList (DataCenter.Instance.PremiumSpinEffectList, SpinRewardCount);
			break;
		}
	}

	protected void BuildRandomList(List<BasicEffect> list, int amount)
	{
		RewardList = new List<Sprite> ();
		int lastRewardIndex = -1;
		int i;

		for (i = 0; i < amount; i++) {
			int rewardIndex;

			// Redraws until the index differs from the previous pick, so no icon appears twice in
			// a row.
			do {
				rewardIndex = UnityEngine.Random.Range (0, list.Count);
			} while(rewardIndex == lastRewardIndex);

			lastRewardIndex = rewardIndex;

			// The last icon is always the reward saved in GameSave.TemSpinReward.
			BasicEffect effect = (i == amount - 1) ? DataCenter.Instance.EffectDictionary [GameSave.TemSpinReward] : list [rewardIndex];
			RewardList.Add(JukeBox.Sprites.GetSpriteByName (effect.IconName));
		}
	}

	public void StartSpin()
	{
		casinoUI.AnimationState.SetAnimation (0, "draw", true);
		BuildRewardRandomList ();
		rewardTransition.FadeIn (EndFadeInTransition);
		rewardImageFront.sprite = RewardList[0];
		rewardImageEnd.sprite = RewardList[1];
		// Icons 0 and 1 are already on screen, so the cycle continues from index 2. The first
		// speed is speedCurve evaluated at 2/21.
		count = 2;

		unityAnimator.speed = speedCurve.Evaluate (count / (float)SpinRewardCount);
	}

	/// <summary>
	/// Index of the next icon to show; each finished fade advances it by one.
	/// </summary>
	private int count;

	public void EndFadeInTransition()
	{
		// Fade-ins take even indices and fade-outs odd ones. The fade-in at count 20 shows the
		// saved reward, and the following fade-out finds count 21 and ends the spin.
		if (count < RewardList.Count) {
			rewardImageFront.sprite = RewardList[count];
			count++;
		} else {
			Debug.LogWarning ("Casino Animation should not be out of range here! Count " + count);
			rewardImageFront.sprite = RewardList[RewardList.Count - 1];
		}

		rewardTransition.FadeOut (EndFadeOutTransition);
	}

	public void EndFadeOutTransition()
	{
		if (count < RewardList.Count) {
			rewardImageEnd.sprite = RewardList [count];
			count++;

			unityAnimator.speed = speedCurve.Evaluate (count / (float)SpinRewardCount);

			rewardTransition.FadeIn (EndFadeInTransition);
		} else {
			// Restores normal animator speed after the curve-driven spin.
			unityAnimator.speed = 1;
			casinoUI.AnimationState.SetAnimation (0, "reward", true);
			if (OnSpinAnimationEnd != null) {
				OnSpinAnimationEnd.Invoke ();
			}
		}
	}

	public void Reset()
	{
		casinoUI.AnimationState.SetAnimation (0, "idle", true);
	}
}
