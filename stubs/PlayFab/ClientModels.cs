// Stand-in for the PlayFab client SDK's PlayFab.ClientModels request and result classes: the fields
// that PlayFabManager sets and reads for log-in, user data, friends and inventory.
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    public enum UserDataPermission
    {
        Private,
        Public
    }

    public class LoginWithCustomIDRequest
    {
        public string CustomId;
        public bool? CreateAccount;
    }

    public class LoginResult
    {
        public string PlayFabId;
    }

    public class UpdateUserDataRequest
    {
        public Dictionary<string, string> Data;
        public UserDataPermission? Permission;
    }

    public class UpdateUserDataResult
    {
    }

    public class GetUserDataRequest
    {
        public string PlayFabId;
        public List<string> Keys;
    }

    public class UserDataRecord
    {
        public string Value;
    }

    public class GetUserDataResult
    {
        public Dictionary<string, UserDataRecord> Data;
    }

    public class GetFriendsListRequest
    {
    }

    public class FriendInfo
    {
        public string FriendPlayFabId;
    }

    public class GetFriendsListResult
    {
        public List<FriendInfo> Friends;
    }

    public class AddFriendRequest
    {
        public string FriendPlayFabId;
    }

    public class AddFriendResult
    {
        public bool Created;
    }

    public class GetUserInventoryRequest
    {
    }

    /// <summary>
    /// PlayFab's own result also carries the Inventory item list and VirtualCurrencyRechargeTimes;
    /// this stub keeps only the VirtualCurrency balances.
    /// </summary>
    public class GetUserInventoryResult
    {
        public Dictionary<string, int> VirtualCurrency;
    }
}
