/*
 * Keeps badge counts for new friends and uncollected achievement rewards, recomputing them when
 * the friend list, friend-code rewards or achievement events change. Each count is saved in
 * EventLastRecord under its event name and then broadcast through EventManager, so a badge enabled
 * later can read the last value instead of waiting for the next change. Start subscribes and
 * pushes the achievement count once; OnDestroy removes the same subscriptions.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AlterCenter : SceneInstance<AlterCenter>
{   
    public Dictionary<string, object> EventLastRecord = new Dictionary<string, object>();

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start () {

        //Logic events
        PlayFabManager.OnFriendListUpdated += OnFriendListUpdated;
        EventManager.StartListening("FriendCodeRewardCollected", FriendCodeRewardCollected);
        AchievementController.Instance.AchievementCompletedEvent += AchievementCompletedEvent;
        EventManager.StartListening("OnAchievementRewardCollected", OnAchievementRewardCollected);
        AchievementCompletedEvent(0); 
       
    }

    void OnDestroy(){

        //Logic events
        PlayFabManager.OnFriendListUpdated -= OnFriendListUpdated;
        EventManager.StopListening("FriendCodeRewardCollected", FriendCodeRewardCollected);
        AchievementController.Instance.AchievementCompletedEvent -= AchievementCompletedEvent;
        EventManager.StopListening("OnAchievementRewardCollected", OnAchievementRewardCollected);
    }

    protected void FriendCodeRewardCollected(object result){
       OnFriendListUpdated(0);
    }

    protected void OnFriendListUpdated(object result){
        // Worked case: 3 entries in FriendGameData and 2 collected friend-code rewards give 3 + 1
        // - 2 = 2.
        int count = PlayFabManager.Instance.FriendGameData.Count + 1 - PlayFabHelper.FriendCodeRewardCollectedList.Count;
        SendAlterEvent("AlterNewFirends",count);
    }

    protected void AchievementCompletedEvent(int id){
        int count = AchievementController.Instance.GetRewardCount(); 
        SendAlterEvent("AlterAchievementReward",count);
    }



    protected void OnAchievementRewardCollected(object result){
        AchievementCompletedEvent(0);
    }

    protected void SendAlterEvent(string eventName,object data){
        // The record is written before the trigger, so a listener that reads EventLastRecord
        // during the broadcast already sees the new value.
        EventLastRecord[eventName] = data;
        EventManager.TriggerEvent(eventName, data);
    }
}
