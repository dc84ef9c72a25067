/*
 * Builds cached friend lists from PlayFabManager's friend data and keeps two small sets of saved
 * state: which friend-code rewards have been collected, and which friend IDs are still queued for
 * requests. The reward list holds the friends plus one fixed default entry. The ranking list also
 * adds the player's own data and is sorted by score. Both lists are rebuilt on the next read once
 * their timeout flag is set. Timer callbacks retry login, refetch friend data, and send queued
 * friend requests. The collected-reward flags and the queue are loaded lazily from JSON strings in
 * GameSave and written back on every change.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Newtonsoft.Json;
using CalviNor;


public class PlayFabHelper : Singleton<PlayFabHelper>
{
    /// <summary>
    /// Set true every 12 low-frequency ticks and cleared after each fetch, so UpdatePlayFabData
    /// fetches at most once per window.
    /// </summary>
    public bool AllowUpdateFriendData = false;
    int timeCount = 0;
    /// <summary>
    /// When true, the next read of the matching list rebuilds it from
    /// PlayFabManager.FriendGameData.
    /// </summary>
    static bool rewardListTimeout = false;
    static List<GameData> mPlayFabRewardList = null;
    static bool rankingListTimeout = false;
    static List<GameData> mPlayFabRankingList = null;
    /// <summary>
    /// Public so it can be set to null, which forces the next read to reload it from GameSave.
    /// </summary>
    public static Dictionary<string, bool> mFriendCodeRewardCollectedList = null;

    /// <summary>
    /// Appended to both lists, so a rebuilt list is never empty even with no friends.
    /// </summary>
    static GameData defaultHelloKitty = new GameData("Hello Kitty", 10, 0, "HelloKitty");

    void OnEnable()
    {
        Timer.UpdateFunction += TimeUpdateEvent;
        Timer.LowFrequencyUpdateFunction += LowFrequencyTimeUpdateEvent;

        EventManager.StartListening("OnGameDidStarted", OnGameDidStarted);
    }

    void OnDisable()
    {
        Timer.UpdateFunction -= TimeUpdateEvent;
        Timer.LowFrequencyUpdateFunction -= LowFrequencyTimeUpdateEvent;

        EventManager.StopListening("OnGameDidStarted", OnGameDidStarted);
    }

    public void OnGameDidStarted(object result)
    {
        SetDataTimeout(true);
        // Setting these to null makes the next property read reload them from the saved JSON.
        mFriendCodeRewardCollectedList = null;
        mFriendWaitingList = null;
    }

    void TimeUpdateEvent()
    {
        if (PlayFabManager.IsLoggedIn
            && PlayFabManager.Instance.IsReady
            && FriendWaitingList.Count > 0
            && GameController.IsGameStart && !GameSave.IsTutorial)
        {
            // Iterates over a copy because RemoveFriendWaitingList removes from the live list, and
            // changing a list inside its own foreach throws InvalidOperationException.
            foreach(string id in new List<string>(FriendWaitingList))
            {
                PlayFabManager.Instance.AddFriend(id);
                // The ID leaves the queue right after AddFriend is called, whatever that call's
                // outcome, and each removal rewrites GameSave.
                RemoveFriendWaitingList(id);
            }
        }
    }

    public static int FriendCount
    {
        get
        {
            // Counts every ranking entry except one, so 3 friends give 5 entries and a FriendCount
            // of 4; Max keeps the value from going below zero.
            return Mathf.Max(0, PlayFabRankingList.Count - 1);
        }
    }

    public static int Population
    {
        get
        {
            // Sums every ranking entry's score, including the player's own entry and the default
            // entry.
            int count = 0;
            foreach (GameData data in PlayFabRankingList)
            {
                count += data.Score;
            }
            return count;
        }
    }

    void LowFrequencyTimeUpdateEvent()
    {
        timeCount++;
        if (timeCount >= 12)
        {
            AllowUpdateFriendData = true;
            timeCount = 0;
        }

        // While logged out, login is retried on every tick; once logged in but not ready, friend
        // data is fetched on every tick instead.
        if (!PlayFabManager.IsLoggedIn)
        {
            PlayFabManager.Instance.AuthenticateWithPlayFab();
        }
        else if (!PlayFabManager.Instance.IsReady)
        {
            PlayFabManager.Instance.GetFriendsGameData();
            AllowUpdateFriendData = false;
        }
    }

    public void UpdateUserData()
    {
        PlayFabManager.Instance.UpdateUserData();
        // Marks the ranking stale so the next read rebuilds it with the current MyData.
        rankingListTimeout = true;
    }

    public void UpdatePlayFabData()
    {
        if (AllowUpdateFriendData)
        {
            PlayFabManager.Instance.GetFriendsGameData();
            AllowUpdateFriendData = false;
        }
    }

    public static void SetDataTimeout(bool isTimeout)
    {
        rewardListTimeout = isTimeout;
        rankingListTimeout = isTimeout;
    }

    public static List<GameData> PlayFabRewardList
    {
        get
        {
            if (mPlayFabRewardList == null || rewardListTimeout)
            {
                // Keeps the dictionary's order with no sorting, since the reward pass only needs
                // each entry once.
                mPlayFabRewardList = new List<GameData>(PlayFabManager.Instance.FriendGameData.Values);
                mPlayFabRewardList.Add(defaultHelloKitty);
                rewardListTimeout = false;
            }

            return mPlayFabRewardList;
        }
    }

    public static List<GameData> PlayFabRankingList
    {
        get
        {
            if (mPlayFabRankingList == null || rankingListTimeout)
            {
                mPlayFabRankingList = new List<GameData>(PlayFabManager.Instance.FriendGameData.Values);
                mPlayFabRankingList.Add(PlayFabManager.Instance.MyData);
                mPlayFabRankingList.Add(defaultHelloKitty);

                // Sorts by score, highest first: scores 5, 20 and 10 become 20, 10 and 5; the
                // order of equal scores is not guaranteed.
                mPlayFabRankingList.Sort(delegate (GameData x, GameData y) {
                    return y.Score.CompareTo(x.Score);
                });
                rankingListTimeout = false;
            }
            return mPlayFabRankingList;
        }
    }

    public static Dictionary<string, bool> FriendCodeRewardCollectedList
    {
        get
        {
            if (mFriendCodeRewardCollectedList == null)
            {
                // A missing or empty saved string gives an empty dictionary; there is no catch, so
                // a deserialization exception reaches the caller.
                if (string.IsNullOrEmpty(GameSave.CollectedFriendCodeRewardList))
                {
                    mFriendCodeRewardCollectedList = new Dictionary<string, bool>();
                }
                else
                {
                    mFriendCodeRewardCollectedList = JsonConvert.DeserializeObject<Dictionary<string, bool>>(GameSave.CollectedFriendCodeRewardList);
                }
            }
            return mFriendCodeRewardCollectedList;
        }
    }

    public static bool GetFriendCodeRewardAvailability(string id)
    {
        // An ID never recorded counts as available; a recorded ID returns its stored flag, which
        // CollectAllReward sets to false.
        if (!FriendCodeRewardCollectedList.ContainsKey(id))
            return true;

        return FriendCodeRewardCollectedList[id];
    }

    public static void SetFriendCodeRewardAvailability(string id, bool availability)
    {
        // Writes the flag to the cached dictionary, then saves the whole dictionary each time.
        FriendCodeRewardCollectedList[id] = availability;
        GameSave.CollectedFriendCodeRewardList = JsonConvert.SerializeObject(FriendCodeRewardCollectedList);
    }

    static List<string> mFriendWaitingList = null;
    public static List<string> FriendWaitingList
    {
        get
        {
            if (mFriendWaitingList == null)
            {
                if (!string.IsNullOrEmpty(GameSave.FriendWaitingList))
                {
                    // Saved JSON that fails to parse falls back to an empty queue instead of
                    // throwing.
                    try
                    {
                        mFriendWaitingList = JsonConvert.DeserializeObject<List<string>>(GameSave.FriendWaitingList);
                    }
                    catch
                    {
                        mFriendWaitingList = new List<string>();
                    }
                }
                else
                {
                    mFriendWaitingList = new List<string>();
                }
            }
            return mFriendWaitingList;
        }
    }
    
    public static void AddFriendWaitingList(string friendId)
    {
        // Add does not check for duplicates; the getter call has already loaded
        // mFriendWaitingList, so it is not null when serialized.
        FriendWaitingList.Add(friendId);
        GameSave.FriendWaitingList = JsonConvert.SerializeObject(mFriendWaitingList);
    }

    public static void RemoveFriendWaitingList(string friendId)
    {
        // List.Remove drops only the first matching ID.
        FriendWaitingList.Remove(friendId);
        GameSave.FriendWaitingList = JsonConvert.SerializeObject(mFriendWaitingList);
    }

    public static void ClearFriendWaitingList()
    {
        mFriendWaitingList = new List<string>();
        // The getter reads an empty saved string as an empty list.
        GameSave.FriendWaitingList = string.Empty;
    }
}
