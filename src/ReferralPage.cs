/*
 * Runs the referral page: it shows the player's own ID, sends friend requests for typed codes, and
 * pays friend-code rewards. The collect button is enabled from a count of uncollected reward
 * entries. That count is checked on enable, on every friend-list update, and after each collect.
 * Collecting walks PlayFabHelper's reward list, marks each available ID collected, and grants the
 * total in one call.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Newtonsoft.Json;
using CalviNor;

public class ReferralPage : MonoBehaviour
{
    [SerializeField]
    protected InputField friendIdInputFeild;
    [SerializeField]
    protected Text idText;
    [SerializeField]
    protected Text rewardLimitCount;
    [SerializeField]
    protected Button collectButton;

    void OnEnable()
    {
        if (PlayFabManager.Instance.MyData != null){
            idText.text = PlayFabManager.Instance.MyData.PlayFabId.ToString();
        }

        if (PlayFabManager.Instance.FriendGameData != null)
        {
            // The +1 matches the reward list, which holds the friends plus one default entry; 4
            // friends display as 5 over the limit.
            rewardLimitCount.text = string.Format("{0}/{1}", PlayFabManager.Instance.FriendGameData.Count + 1, GameSetting.PlayFabFriendLimitation);
        }

        // Runs once before subscribing so the button is correct even if no update event follows.
        NewFriendUpdated(null);
        PlayFabManager.OnFriendListUpdated += NewFriendUpdated;
    }

    void OnDisable()
    {
        PlayFabManager.OnFriendListUpdated -= NewFriendUpdated;
    }

    protected void NewFriendUpdated(object result)
    {
        // Reward entries minus recorded collections: 3 friends give 4 entries, and with 2 already
        // collected the result is 2, so the button is enabled.
        int totalBonus = PlayFabManager.Instance.FriendGameData.Count + 1 - PlayFabHelper.FriendCodeRewardCollectedList.Count;

        collectButton.interactable = totalBonus > 0;
    }

    public void OnFriendInputConfirm()
    {
        if (!string.IsNullOrEmpty(friendIdInputFeild.text))
        {
            // The typed code is upper-cased before the friend request is sent.
            PlayFabManager.Instance.AddFriend(friendIdInputFeild.text.ToUpper());
        }
    }

    public void ShareFriendCode()
    {
        PluginWrapper.Instance.ShareLink();
    }

    public void CollectAllReward()
    {
        int collectedGem = 0;
        foreach(GameData data in PlayFabHelper.PlayFabRewardList)
        {
            // Each available entry adds FriendReward and is marked collected at once; with a
            // reward of 5 and 3 available entries, collectedGem becomes 15.
            if (PlayFabHelper.GetFriendCodeRewardAvailability(data.PlayFabId))
            {
                collectedGem += GameSetting.FriendReward;
                PlayFabHelper.SetFriendCodeRewardAvailability(data.PlayFabId, false);
            }
        }
        
        if(collectedGem > 0)
        {
            // Keeps a running lifetime total in the save, which the log line prints next to the
            // PlayFab gem balance.
            GameSave.CollectedFriendCodeReward += collectedGem;
            Debug.Log("PlayFab Gem Balance : " + PlayFabManager.Instance.GemBalance + " | Collected FriendCode Reward: " + GameSave.CollectedFriendCodeReward);

            ActionController.Instance.GainPremiumCurrency(collectedGem, ActionSource.Gift);
            TapEffectController.Instance.PlayEffect(collectedGem.ToString(), collectButton.transform.position, null, true);

            EventManager.TriggerEvent("FriendCodeRewardCollected");
        }

        // Checks the button again now that entries have been marked collected.
        NewFriendUpdated(null);
    }
}
