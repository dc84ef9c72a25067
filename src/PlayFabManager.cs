using UnityEngine;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using CalviNor;

/// <summary>
/// The player's PlayFab account: logs in with the installation's own id, keeps the player's and the
/// friends' GameData, adds friends by friend code (a friend code is the PlayFab id) and reads the gem
/// balance. Until the log-in succeeds IsLoggedIn stays false and MyData holds only the local figures.
/// </summary>
public class PlayFabManager : MonoBehaviour
{
    const string ScoreKey = "Score";
    const string BuildingsKey = "Buildings";
    const string FacebookIdKey = "FacebookId";
    const string GemCurrencyCode = "GM";

    public static PlayFabManager Instance;

    public static bool IsLoggedIn { get; private set; }

    /// <summary>
    /// Raised with FriendGameData each time the friends' data has been fetched again.
    /// </summary>
    public static event CallbackResult OnFriendListUpdated;

    bool isAuthenticating;
    bool isFetchingFriends;

    /// <summary>
    /// True once the friends' game data has been fetched after the log-in.
    /// </summary>
    public bool IsReady { get; private set; }

    public Dictionary<string, GameData> FriendGameData { get; private set; }

    public GameData MyData { get; private set; }

    public int GemBalance { get; private set; }

    /// <summary>
    /// Empty until the log-in has given the PlayFab id.
    /// </summary>
    public string SelfFriendCode
    {
        get { return MyData.PlayFabId; }
    }

    void Awake()
    {
        Instance = this;
        // Each load of the scene logs in again; the new MyData has no PlayFab id yet.
        IsLoggedIn = false;
        FriendGameData = new Dictionary<string, GameData>();
        MyData = new GameData(string.Empty, GameSave.TotalPeopleCount, GameSave.HighestInvestmentLevel, GameSave.FacebookId);
    }

    void Start()
    {
        AuthenticateWithPlayFab();
    }

    /// <summary>
    /// Logs in with the installation id saved in GameSave.PlayFabUniqueCode (made on first use), creating
    /// the account the first time.
    /// </summary>
    public void AuthenticateWithPlayFab()
    {
        if (IsLoggedIn || isAuthenticating)
        {
            return;
        }

        if (string.IsNullOrEmpty(GameSave.PlayFabUniqueCode))
        {
            GameSave.PlayFabUniqueCode = System.Guid.NewGuid().ToString("N");
        }

        isAuthenticating = true;
        LoginWithCustomIDRequest request = new LoginWithCustomIDRequest();
        request.CustomId = GameSave.PlayFabUniqueCode;
        request.CreateAccount = true;
        PlayFabClientAPI.LoginWithCustomID(request, OnLoginSuccess, delegate (PlayFabError error)
        {
            isAuthenticating = false;
            Debug.Log("PlayFab log-in failed: " + error.GenerateErrorReport());
        });
    }

    void OnLoginSuccess(LoginResult result)
    {
        isAuthenticating = false;
        IsLoggedIn = true;
        MyData.PlayFabId = result.PlayFabId;
        Debug.Log("PlayFab logged in: " + result.PlayFabId);

        UpdateUserData();
        GetGemBalance();
        GetFriendsGameData();
    }

    void GetGemBalance()
    {
        PlayFabClientAPI.GetUserInventory(new GetUserInventoryRequest(), delegate (GetUserInventoryResult result)
        {
            int balance;
            if (result.VirtualCurrency != null && result.VirtualCurrency.TryGetValue(GemCurrencyCode, out balance))
            {
                GemBalance = balance;
            }
        }, OnPlayFabError);
    }

    /// <summary>
    /// Pushes the player's people count, highest building and Facebook id as public user data, so
    /// friends can read them.
    /// </summary>
    public void UpdateUserData()
    {
        MyData.Score = GameSave.TotalPeopleCount;
        MyData.Buildings = GameSave.HighestInvestmentLevel;

        Dictionary<string, string> data = new Dictionary<string, string>();
        data[ScoreKey] = MyData.Score.ToString();
        data[BuildingsKey] = MyData.Buildings.ToString();
        if (!string.IsNullOrEmpty(MyData.FacebookId))
        {
            data[FacebookIdKey] = MyData.FacebookId;
        }
        SetUserData(data, null);
    }

    /// <summary>
    /// The callback, if any, gets whether the data was stored.
    /// </summary>
    public void SetUserData(Dictionary<string, string> data, MethodBool callback)
    {
        if (!IsLoggedIn)
        {
            if (callback != null)
            {
                callback(false);
            }
            return;
        }

        UpdateUserDataRequest request = new UpdateUserDataRequest();
        request.Data = data;
        request.Permission = UserDataPermission.Public;
        PlayFabClientAPI.UpdateUserData(request, delegate (UpdateUserDataResult result)
        {
            if (callback != null)
            {
                callback(true);
            }
        }, delegate (PlayFabError error)
        {
            OnPlayFabError(error);
            if (callback != null)
            {
                callback(false);
            }
        });
    }

    /// <summary>
    /// Fetches the friend list, then each friend's user data; when all have answered FriendGameData is
    /// replaced, IsReady turns true and OnFriendListUpdated is raised.
    /// </summary>
    public void GetFriendsGameData()
    {
        if (!IsLoggedIn || isFetchingFriends)
        {
            return;
        }

        isFetchingFriends = true;
        PlayFabClientAPI.GetFriendsList(new GetFriendsListRequest(), delegate (GetFriendsListResult result)
        {
            Dictionary<string, GameData> friends = new Dictionary<string, GameData>();
            int waiting = result.Friends.Count;
            if (waiting == 0)
            {
                OnFriendsGameDataReceived(friends);
                return;
            }

            foreach (FriendInfo friend in result.Friends)
            {
                string friendId = friend.FriendPlayFabId;
                GetUserDataRequest request = new GetUserDataRequest();
                request.PlayFabId = friendId;
                request.Keys = new List<string>() { ScoreKey, BuildingsKey, FacebookIdKey };
                PlayFabClientAPI.GetUserData(request, delegate (GetUserDataResult dataResult)
                {
                    friends[friendId] = ToGameData(friendId, dataResult.Data);
                    if (--waiting == 0)
                    {
                        OnFriendsGameDataReceived(friends);
                    }
                }, delegate (PlayFabError error)
                {
                    // A friend whose data can't be read still counts, with no score.
                    OnPlayFabError(error);
                    friends[friendId] = new GameData(friendId, 0, 0);
                    if (--waiting == 0)
                    {
                        OnFriendsGameDataReceived(friends);
                    }
                });
            }
        }, delegate (PlayFabError error)
        {
            isFetchingFriends = false;
            OnPlayFabError(error);
        });
    }

    GameData ToGameData(string playFabId, Dictionary<string, UserDataRecord> data)
    {
        GameData gameData = new GameData(playFabId, 0, 0);
        UserDataRecord record;
        int number;
        if (data != null)
        {
            if (data.TryGetValue(ScoreKey, out record) && int.TryParse(record.Value, out number))
            {
                gameData.Score = number;
            }
            if (data.TryGetValue(BuildingsKey, out record) && int.TryParse(record.Value, out number))
            {
                gameData.Buildings = number;
            }
            if (data.TryGetValue(FacebookIdKey, out record))
            {
                gameData.FacebookId = record.Value;
            }
        }
        return gameData;
    }

    void OnFriendsGameDataReceived(Dictionary<string, GameData> friends)
    {
        isFetchingFriends = false;
        FriendGameData = friends;
        IsReady = true;

        if (OnFriendListUpdated != null)
        {
            OnFriendListUpdated(FriendGameData);
        }
    }

    /// <summary>
    /// Adds the friend with that friend code (PlayFab id), then fetches the friends' data again. A
    /// code given before the log-in waits in PlayFabHelper's friend waiting list.
    /// </summary>
    public void AddFriend(string friendCode)
    {
        if (!IsLoggedIn)
        {
            PlayFabHelper.AddFriendWaitingList(friendCode);
            return;
        }

        if (friendCode == SelfFriendCode || FriendGameData.ContainsKey(friendCode)
            || FriendGameData.Count >= GameSetting.PlayFabFriendLimitation)
        {
            return;
        }

        AddFriendRequest request = new AddFriendRequest();
        request.FriendPlayFabId = friendCode;
        PlayFabClientAPI.AddFriend(request, delegate (AddFriendResult result)
        {
            if (result.Created)
            {
                GetFriendsGameData();
            }
        }, OnPlayFabError);
    }

    void OnPlayFabError(PlayFabError error)
    {
        Debug.Log("PlayFab error: " + error.GenerateErrorReport());
    }
}
