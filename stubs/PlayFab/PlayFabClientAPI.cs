// Stand-in for the PlayFab client SDK's PlayFabClientAPI and PlayFabError: the client calls that
// PlayFabManager makes. The service isn't here, so every call answers its error callback with a
// ServiceUnavailable error and never its result callback.
using System;
using PlayFab.ClientModels;

namespace PlayFab
{
    public enum PlayFabErrorCode
    {
        ServiceUnavailable = 1123
    }

    public class PlayFabError
    {
        public PlayFabErrorCode Error;
        public string ErrorMessage;

        public string GenerateErrorReport()
        {
            return Error + ": " + ErrorMessage;
        }
    }

    public static class PlayFabClientAPI
    {
        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Unavailable(errorCallback);
        }

        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Unavailable(errorCallback);
        }

        public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Unavailable(errorCallback);
        }

        public static void GetFriendsList(GetFriendsListRequest request, Action<GetFriendsListResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Unavailable(errorCallback);
        }

        public static void AddFriend(AddFriendRequest request, Action<AddFriendResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Unavailable(errorCallback);
        }

        public static void GetUserInventory(GetUserInventoryRequest request, Action<GetUserInventoryResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Unavailable(errorCallback);
        }

        /// <summary>
        /// Answers at once, inside the calling method, and ignores the request and resultCallback;
        /// PlayFab's client sends an HTTP request and calls back only when the response arrives.
        /// </summary>
        static void Unavailable(Action<PlayFabError> errorCallback)
        {
            if (errorCallback != null)
            {
                errorCallback(new PlayFabError { Error = PlayFabErrorCode.ServiceUnavailable, ErrorMessage = "The service is not available" });
            }
        }
    }
}
