/*
 * Runs an encounter that circles the planet as either a UFO (type 0) or a car (type 1).
 * SetEncounter picks the type and effect id, and Play copies that type into cacheType. While the
 * encounter is active, Update turns it toward angle 0 and flips the warning indicator to the side
 * it is on. A tap breaks it and fires its effect. Type 0 applies the effect and ends at once. Type
 * 1 flees and offers a rewarded video through popups, and GetReward applies the saved effect only
 * after the video succeeds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UFO : BasicEncounter
{
	private enum UFOStatus
	{
		Idle,
		Flying,
		Chasing,
		Catching,
		Broken
	}

	/// <summary>
	/// Rotation speed in degrees per second. Fleeing uses four times this value.
	/// </summary>
	private const float xSpeed = 10f;

	private const float ySpeed = 0.3f;

	private const float findTargetDuration = 5f;

	public AnimationCurve animationCurve;

	public AnimationCurve fleeCurve;

	private float animationCurveLength = 1f;

	[SerializeField]
	private Transform ufoTransform;

	[SerializeField]
	private Transform carTransform;

	[SerializeField]
	private SkeletonFlowController ufoFlowController;

	[SerializeField]
	private BoxCollider[] buttonDetect;

	private UFOStatus ufoStatus;

	private float positionHight = 10.5f;

	private CalviNor.PopupParams offerPopupParam;

	private CalviNor.PopupParams rewardPopupParam;

	private Vector3 flyDirection;

	private float totalAngle;

	private float screenWidth;

	private float angleRange;

	private float targetAngle;

	[HideInInspector]
	public bool IsBlockUFO;

	private readonly Vector3 leftSide = new Vector3(0f, 0f, 1f);

	private readonly Vector3 rightSide = new Vector3(0f, 0f, -1f);

	private float timeDuration;

	private int videoRewardId = -1;

	private Vector3 ufoPosition;

	private float selfAngle;

	private int direction;

	private bool isGoingAway;

	private int innerType;

	private int cacheType;

	private bool isTriggerVideo;

	protected int fleeDirection = 1;

	public float PositionAngle
	{
		get
		{
			return ufoTransform.eulerAngles.z;
		}
	}

	public override void Play()
	{
		Debug.Log("UFO");
		base.Play();
		// Play works from this snapshot, so a later SetEncounter changing innerType does not
		// change the encounter already running.
		cacheType = innerType;
		QueueCompleted();
		if (GameSave.IsTutorial)
		{
			return;
		}
		WarningController.Instance.Play();
		SetUI(cacheType);
		// Random.Range with ints excludes its maximum, so the start angle falls between 60 and 299
		// degrees, always at least 60 degrees away from the top.
		base.transform.eulerAngles = new Vector3(0f, 0f, UnityEngine.Random.Range(60, 300));
		ufoStatus = UFOStatus.Flying;
		isGoingAway = false;
		SoundManager.Instance.Play("UFO_appear", false);
		PluginWrapper.Instance.LogFlurryEvent("ufo_appear");
	}

	private void SetUI(int type = 0)
	{
		WarningController.Instance.SetUI(type);
		ufoTransform.gameObject.SetActive(type == 0);
		carTransform.gameObject.SetActive(type == 1);
		buttonDetect[type].enabled = true;
		switch (type)
		{
		case 0:
			ufoPosition = new Vector3(0f, positionHight);
			ufoTransform.localPosition = ufoPosition;
			ufoTransform.localEulerAngles = Vector3.zero;
			break;
		case 1:
			carTransform.gameObject.SetSortingLayer("People", -1);
			PlanetController.Instance.ShakingFollowers.Add(base.transform);
			break;
		}
	}

	public float TimeDuration
	{
		get
		{
			return timeDuration;
		}
		set
		{
			// The timer wraps instead of clamping. Starting at 0.98 with a frame of 0.03 gives
			// 1.01, which is above the length of 1, so the timer resets to 0.
			if (value > animationCurveLength)
			{
				timeDuration = 0f;
			}
			else
			{
				timeDuration = value;
			}
		}
	}

	private void Update()
	{
		if (ufoStatus != UFOStatus.Idle && ufoStatus != UFOStatus.Broken)
		{
			TimeDuration += Time.deltaTime;
			if (ufoStatus == UFOStatus.Chasing || ufoStatus == UFOStatus.Flying)
			{
				int direction;
				float angleFromCenter = AngleFromCenter(base.transform.eulerAngles.z, out direction);
				// Rotation stops within 5 degrees of the centre. At z = 350, AngleFromCenter
				// returns 10 with direction +1, so the object turns at 10 degrees per second back
				// toward 360.
				if (angleFromCenter > 5f)
				{
					base.transform.Rotate(new Vector3(0f, 0f, direction) * Time.deltaTime * xSpeed);
				}
			}
			selfAngle = base.transform.localEulerAngles.z;
			WarningMessageChecking(base.transform.localEulerAngles.z);
		}
		else if (isGoingAway)
		{
			// After GoAway, the object spins at 40 degrees per second in fleeDirection. Once it is
			// 60 or more degrees from the centre, it hides and ends.
			base.transform.Rotate(new Vector3(0f, 0f, fleeDirection) * Time.deltaTime * xSpeed * 4f);
			int direction;
			float angleFromCenter = AngleFromCenter(base.transform.eulerAngles.z, out direction);
			if (angleFromCenter >= 60f)
			{
				isGoingAway = false;
				UIDisappear();
				End();
			}
		}
	}

	/// <summary>
	/// Expects an angle in 0 to 360, as eulerAngles gives. The method returns the shortest distance
	/// to 0 and the sign of the rotation that reduces it. For example, 200 gives 160 with direction
	/// +1, and 30 gives 30 with direction -1.
	/// </summary>
	public float AngleFromCenter(float angle, out int direction)
	{
		if (angle >= 180f)
		{
			direction = 1;
			return 360f - angle;
		}
		direction = -1;
		return angle;
	}

	private void SetUFODirection(int flyDirectionFlag)
	{
		flyDirection = ((flyDirectionFlag != 1) ? rightSide : leftSide);
		ufoTransform.localScale = new Vector3(flyDirectionFlag, 1f);
	}

	private void WarningMessageChecking(float angle)
	{
		if (ufoStatus == UFOStatus.Idle && WarningController.Instance.IsPlaying)
		{
			WarningController.Instance.Stop();
			return;
		}
		// The angle is measured relative to the planet's rotation. A result strictly between 0 and
		// 180 puts the warning on the +1 side; any other result, including exactly 0, uses -1.
		totalAngle = Calculation.ConvertToPositiveAngle(angle - PlanetController.Instance.PlanetRotation);
		if (totalAngle > 0f && totalAngle < 180f)
		{
			SetWarningDirection(1);
		}
		else
		{
			SetWarningDirection(-1);
		}
	}

	private void SetWarningDirection(int d)
	{
		if (direction != d)
		{
			// Flips the warning indicator horizontally by using d as its x scale.
			WarningController.Instance.transform.localScale = new Vector3(d, 1f);
		}
	}

	public void OnUfoShow(bool isShow)
	{
		// Once the encounter is idle or broken, visibility changes no longer toggle the warning.
		if (ufoStatus == UFOStatus.Idle || ufoStatus == UFOStatus.Broken)
		{
			return;
		}
		if (isShow)
		{
			if (WarningController.Instance.IsPlaying)
			{
				WarningController.Instance.Stop();
			}
		}
		else if (!WarningController.Instance.IsPlaying)
		{
			WarningController.Instance.Play();
		}
	}

	public void OnClick()
	{
		if (IsBlockUFO || CalviNor.PopupManager.Instance.haveActivePopup())
		{
			return;
		}
		if (CalviNor.PopupManager.Instance.haveActivePopup())
		{
			Debug.Log("UFO is ignored!");
		}
		else if (ufoStatus != UFOStatus.Idle && ufoStatus != UFOStatus.Broken)
		{
			// Setting the status to Broken first makes repeated taps no-ops, and disabling every
			// collider stops further hits.
			ufoStatus = UFOStatus.Broken;
			if (cacheType == 0)
			{
				ufoFlowController.ChangeState("explode");
			}
			foreach (BoxCollider boxCollider in buttonDetect)
			{
				boxCollider.enabled = false;
			}
			if (WarningController.Instance.IsPlaying)
			{
				WarningController.Instance.Stop();
			}
			Explosion();
			// A type 0 UFO ends at once. A car first flees through GoAway, which sets the status
			// to Idle so that Update runs the flee branch.
			if (cacheType == 0)
			{
				End();
			}
			else
			{
				GoAway();
			}
			SoundManager.Instance.Play("UFO_destroyed", false);
		}
	}

	public void Explosion()
	{
		if (cacheType == 0)
		{
			BasicEffect basicEffect = DataCenter.Instance.EffectDictionary[assignedEffectId];
			if (basicEffect.EffectValue > 1f)
			{
				// The shown amount is scaled by at least 1. An EffectValue of 2 with an increase
				// of 0.5 shows 2, and with an increase of 3 it shows 6.
				double d = basicEffect.EffectValue * Math.Max(1.0, DataCenter.Instance.BasicInvestmentIncrease);
				TapEffectController.Instance.PlayEffect(Calculation.GetSignificantDisplay(d, 3), ufoTransform.position, ExecuteEffect, false);
				BurstEffect.Instance.Emit(ufoTransform.position);
			}
			else
			{
				TapEffectController.Instance.PlayEffect(string.Empty, ufoTransform.position, ExecuteEffect, true);
			}
		}
		else
		{
			ExecuteEffect();
		}
	}

	private void GoAway()
	{
		if (!isGoingAway)
		{
			Debug.Log("Start Go Away");
			if (cacheType == 0)
			{
				// Range(0, 100) yields 50 even and 50 odd values, so each flee side has equal
				// odds.
				fleeDirection = ((UnityEngine.Random.Range(0, 100) % 2 == 0) ? 1 : (-1));
			}
			else
			{
				fleeDirection = 1;
			}
			isGoingAway = true;
			ufoStatus = UFOStatus.Idle;
		}
	}

	public override void SetEncounter(int assignedEffectId)
	{
		// An id other than -1 is used as given. With -1, the code chooses a random encounter.
		if (assignedEffectId != -1)
		{
			base.SetEncounter(assignedEffectId);
			return;
		}
		int roll = UnityEngine.Random.Range(0, 100);
		// Rolls 0 to 13 give a 14 percent chance of a video car, but only if a video is available.
		// Otherwise the code picks a UFO effect.
		if (roll < 14 && PluginWrapper.Instance.IsVideoAvailable)
		{
			innerType = 1;
			base.SetEncounter(DataCenter.Instance.GetRandomEffectID(ActionSource.Mail, false));
		}
		else
		{
			innerType = 0;
			base.SetEncounter(DataCenter.Instance.GetRandomEffectID(ActionSource.UFO, false));
		}
	}

	protected override void ExecuteEffect()
	{
		if (cacheType == 0)
		{
			base.ExecuteEffect();
			return;
		}
		Debug.Log("Popup");
		if (CalviNor.PopupManager.Instance.haveActivePopup())
		{
			return;
		}
		Debug.Log("Popup");
		offerPopupParam = new CalviNor.PopupParams(CalviNor.PopupManager.GetPopupPrefab(CalviNor.PopupManager.PopupPrefab.VideoOfferPopup));
		offerPopupParam.title = "txt_chance";
		Debug.Log("VideoRewarassignedEffectId: " + assignedEffectId);
		BasicEffect basicEffect = DataCenter.Instance.EffectDictionary[assignedEffectId];
		offerPopupParam.icon = CalviNor.Singleton<SpriteDicCenter>.Instance.EncounterImages.GetSpriteByName(basicEffect.IconName);
		offerPopupParam.description = CalviNor.Localization.Get(basicEffect.Description);
		isTriggerVideo = true;
		// The id is stored here so that GetReward can apply it after the video, long after this
		// call returns. Confirming the offer plays the video, and dismissing it ends the
		// encounter.
		videoRewardId = CacheEffectId ;
		offerPopupParam.simpleConfirmAction = triggerRewardVideo;
		offerPopupParam.simpleDismissAction = End;
		CalviNor.PopupManager.Instance.AddPopupToQueueAndShow(offerPopupParam);
	}

	private void triggerRewardVideo()
	{
		// The flag lets each offer start only one video, even if the confirm action fires more
		// than once.
		if (isTriggerVideo)
		{
			PluginWrapper.Instance.LogFlurryEvent("UFO_video, " + ((EffectType)DataCenter.Instance.EffectDictionary[assignedEffectId].EffectType).ToString(), null);
			isTriggerVideo = false;
			PluginWrapper.Instance.ShowVideoAd();
			PluginWrapper.rewardVideoCallback = rewardVideoResultCallback;
		}
	}

	private void rewardVideoResultCallback(bool success)
	{
		Debug.Log("rewardVideoResultCallback");
		rewardPopupParam = new CalviNor.PopupParams(CalviNor.PopupManager.GetPopupPrefab(CalviNor.PopupManager.PopupPrefab.SimplePopup));
		rewardPopupParam.title = "txt_chance";
		// On success, closing the popup grants the reward. On failure, closing it just ends the
		// encounter.
		if (success)
		{
			rewardPopupParam.description = "txt_video_reward";
			rewardPopupParam.simpleDismissAction = GetReward;
			rewardPopupParam.icon = offerPopupParam.icon;
			rewardPopupParam.height = 120f;
			Dictionary<string, string> logEventParameter = new Dictionary<string, string>();
			logEventParameter.Add("source", "ufo");
			PluginWrapper.Instance.LogFlurryEvent("rewardedFromVideo", logEventParameter);
			DalriTra.MusicPlayerNew.Instance.resumeAudio();
		}
		else
		{
			rewardPopupParam.description = "txt_no_video";
			rewardPopupParam.simpleDismissAction = End;
		}
		rewardPopupParam.dismissText = "txt_ok";
		CalviNor.PopupManager.Instance.showPopup(rewardPopupParam);
	}

	public void GetReward()
	{
		Debug.Log("get reward from satellite");
		GeneralEffectWithParticle.Instance.Play();
		BonusEffectController.ExecuteBonusEffect(videoRewardId, false);
		End();
	}

	public override void End()
	{
		if (WarningController.Instance.IsPlaying)
		{
			WarningController.Instance.Stop();
		}
		base.End();
	}

	/// <summary>
	/// Hides both visuals, stops following the planet's shaking that SetUI may have added, and
	/// resets the scale.
	/// </summary>
	public void UIDisappear()
	{
		ufoTransform.gameObject.SetActive(false);
		carTransform.gameObject.SetActive(false);
		PlanetController.Instance.ShakingFollowers.Remove(base.transform);
		base.transform.localScale = Vector3.one;
	}

	public void EndUFO()
	{
		Dictionary<string, string> logEventParameter = new Dictionary<string, string>();
		// Logs the cash magnitude as floor(log10(cash)). For example, 12345 logs as 4.
		logEventParameter.Add("Current cash digit", Math.Floor(Math.Log10(DataCenter.Instance.RealTimeCash)).ToString());
		logEventParameter.Add("Current gems", GameSave.Gem.ToString());
		PluginWrapper.Instance.LogFlurryEvent("ufo_skip", logEventParameter);
		// Skipping makes the object flee only if it is still active and not Catching.
		if (ufoStatus != UFOStatus.Idle && ufoStatus != UFOStatus.Catching)
		{
			GoAway();
		}
	}
}
