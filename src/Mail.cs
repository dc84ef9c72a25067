/*
 * Mail encounter that assigns a random Mail-source effect whenever it is armed with -1. Play
 * caches that effect, completes the queue item and ends straight away, so Mail goes back to Idle
 * within the same call. rewardVideoResultCallback fills a popup parameter table whose dismiss
 * action is GetReward on success or End on failure. Popup runs only when no popup is active and
 * isVideoOn is set, and it clears that flag. GetReward executes the assigned effect once, without
 * doubling, and ends the encounter.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using BeautyEmpire;
using CalviNor;

public class Mail : BasicEncounter
{
	public GameObject reusablePopup;
	public GameObject ConfirmPopup;

	public Sprite testSprite;
	public Sprite[] rewardIcons;

	private Hashtable offerPopupParams;
	private Hashtable rewardPopupParams;

	private Dictionary<int, int> effectIdDictionary;

	private bool isVideoOn;

	public override void Play ()
	{
		base.Play();

		Debug.Log("Mail Play");
        
		QueueCompleted();

        // Ending inside Play means the encounter never stays in the Playing state.
        End();
    }
	
    private void triggerRewardVideo()
    {
    }

	private void rewardVideoResultCallback(bool success)
	{
		Debug.Log ("rewardVideoResultCallback");
		rewardPopupParams = new Hashtable();
		rewardPopupParams.Add ("title", Localization.Get("txt_chance"));
		if (success)
		{
			rewardPopupParams.Add ("description", Localization.Get("txt_video_reward"));
			rewardPopupParams.Add ("simpleDismissAction", new MethodVoid (this.GetReward));
			rewardPopupParams.Add ("image", offerPopupParams["image"]);
		}
		else
		{
			rewardPopupParams.Add ("description", Localization.Get("txt_no_video"));
			rewardPopupParams.Add ("simpleDismissAction", new MethodVoid (this.End));
		}

		rewardPopupParams.Add ("dismissText", Localization.Get("txt_ok"));
		rewardPopupParams.Add ("prefab", reusablePopup);
	}
	
	/// <summary>
	/// Unlike the base behaviour, -1 here draws a fresh Mail-source effect instead of keeping the
	/// old id.
	/// </summary>
	public override void SetEncounter (int assignedEffectId)
	{
        if(assignedEffectId == -1)
        {
           base.SetEncounter(DataCenter.Instance.GetRandomEffectID(ActionSource.Mail));
        }
        else
        {
            base.SetEncounter(assignedEffectId);
        }
	}


	public void Popup()
	{
		if (!PopupManager.Instance.haveActivePopup() && isVideoOn)
		{
			Debug.Log ("Popup");
			// Clearing the flag first lets a following Popup call do nothing until isVideoOn is
			// set again.
			isVideoOn = false;

			offerPopupParams = new Hashtable();
			offerPopupParams.Add ("title", Localization.Get("txt_chance"));

			// The id-to-index table is built on the first Popup call only and reused after that.
			if (effectIdDictionary == null)
			{
				effectIdDictionary = new Dictionary<int, int>();
				effectIdDictionary.Add (29, 0);
				effectIdDictionary.Add (30, 1);
				effectIdDictionary.Add (31, 2);
				effectIdDictionary.Add (32, 3);
				effectIdDictionary.Add (33, 4);
				effectIdDictionary.Add (34, 5);
			}
			Debug.Log("effect id: " + assignedEffectId);
         }
	}

	public void GetReward()
	{
        Debug.Log("get reward from mail");

		// The single-id overload runs with isDouble false, so the effect applies at multiplier 1.
		BonusEffectController.ExecuteBonusEffect(this.AssignedEffectId);

        End();

    }

	public override void End ()
	{
		Debug.Log("Mail End");
		base.End();
	}
}
