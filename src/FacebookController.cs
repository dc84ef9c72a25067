/*
 * Wraps the Facebook SDK for login, permission checks, friend invites, screenshot and score
 * posting, and for loading the player's and friends' names and pictures into PlayerDic.
 * GetFacebookData fires the self and friends Graph queries together. Each callback sets its own
 * done flag even on error, and DataQueryChecker polls every half second until both are set before
 * raising OnFacebookDataQueryCompleted. Downloaded pictures become sprites on the matching entry
 * and raise OnProfilePicDownloaded. Pending login callbacks are held in fields, so a newer login
 * call replaces an earlier one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Security.Cryptography;

using CalviNor;
using SimpleJSON;

using System.Linq;
using Facebook.Unity;

public class FacebookController : MonoBehaviour {

	public static FacebookController Instance;

	public static event FacebookCallback OnFacebookDataQueryCompleted;

	public static event FacebookDataUpdateCallback OnProfilePicDownloaded;

	protected List<string> readPermission = new List<string>() { "public_profile", "email", "user_friends" };
	protected List<string> publishPermission = new List<string> { "publish_actions" };

	/// <summary>
	/// Keyed by Facebook id and shared by self and friends, so a repeated query updates existing
	/// entries and keeps pictures already loaded.
	/// </summary>
	public Dictionary<string, FacebookPlayer> PlayerDic = new Dictionary<string, FacebookPlayer>();

	/// <summary>
	/// fbRequesting keeps InviteFriends from overlapping, and isQueryingData keeps GetFacebookData
	/// from overlapping while DataQueryChecker runs.
	/// </summary>
	protected bool fbRequesting,
		isGotSelfData,
		isGotFriendData,
		isQueryingData;

	/// <summary>
	/// This is the size of the sprite rectangle cut in DownLoadPicture, and it matches the 128 by
	/// 128 pictures asked for in the Graph queries.
	/// </summary>
	protected int picWidth = 128, 
		picHeight = 128;

	protected MethodVoid LoginWithPublishPermissionCallbackAction, LoginWithReadPermissionCallbackAction;

	void Awake()
	{
		Instance = this;
	}

	public void Init()
	{
		// If the SDK is already set up, this only logs an app activation. Otherwise OnInitComplete
		// does the activation and, for a user who is already logged in, the data load.
		if(FB.IsInitialized){
			FB.ActivateApp();
		}else{
			CallFBInit();
		}
	}

	public void FBLoginWithReadPermission(MethodVoid callback = null)
	{
		// LoginWithReadPermissionCallback reads this field, so a second call before the first
		// answer replaces the first caller's callback.
		LoginWithReadPermissionCallbackAction = callback;
		FB.LogInWithReadPermissions(readPermission, LoginWithReadPermissionCallback);
	}

	public void FBLoginWithPublishPermission(MethodVoid callback = null)
	{
		LoginWithPublishPermissionCallbackAction = callback;
		FB.LogInWithPublishPermissions(publishPermission, LoginWithPublishPermissionCallback);
	}

	protected void LoginWithReadPermissionCallback(ILoginResult result) {
		// The request flag is cleared on an error and when permissions are missing.
		if (result.Error != null) {
			// The request flag is reset on error, on a cancel and on a declined permission, because
			// InviteFriends relies on it being cleared again.
			fbRequesting = false;
			Debug.Log("Error Response:\n" + result.Error);
		}
		else if(IsReadPermissionGranted())
		{
			// The data load and the callback run only when a callback was given, and the data
			// query starts before the callback runs.
			if(LoginWithReadPermissionCallbackAction != null)
			{
				GetFacebookData();
				LoginWithReadPermissionCallbackAction();
			}
		}
		else
			fbRequesting = false;
	}

	protected void LoginWithPublishPermissionCallback(ILoginResult result) {
		// On an error or a missing publish permission, the result is only logged and the stored
		// callback is not run.
		if (result.Error != null)
			Debug.Log("Error Response:\n" + result.Error);
		else if(IsPublishPermissionGranted())
		{
			if(LoginWithPublishPermissionCallbackAction != null)
				LoginWithPublishPermissionCallbackAction();
		}
	}

	public bool IsReadPermissionGranted()
	{
		if(!FB.IsLoggedIn)
		{
			Debug.Log("[IsReadPermissionGranted]have not logged into Facebook");
			return false;
		}

		// Every listed permission must be on the current token. The first missing one is logged
		// and makes the result false.
		foreach(string permission in readPermission)
		{
			if(!AccessToken.CurrentAccessToken.Permissions.Contains(permission))
			{
				Debug.Log("[IsReadPermissionGranted]does not have permission:" + permission);
				return false;
			}
		}

		Debug.Log("[IsReadPermissionGranted]have all read permissions");
		return true;
	}

	public bool IsPublishPermissionGranted()
	{
		if(!FB.IsLoggedIn)
		{
			Debug.Log("[IsPublishPermissionGranted]have not logged into Facebook");
			return false;
		}

		foreach(string permission in publishPermission)
		{
			if(!AccessToken.CurrentAccessToken.Permissions.Contains(permission))
			{
				Debug.Log("[IsPublishPermissionGranted]does not have permission:" + permission);
				return false;
			}
		}

		Debug.Log("[IsPublishPermissionGranted]have all publish permissions");
		return true;
	}

	public void UpdateFacebookAccessToken(MethodVoid successCallback = null, MethodVoid failureCallback = null, MethodVoid postUpdateCallback = null)
	{
		// Exactly one of success or failure runs, chosen by whether the result has an error, and
		// postUpdateCallback runs after it in both cases.
		FB.Mobile.RefreshCurrentAccessToken(delegate(IAccessTokenRefreshResult result){
			Debug.Log("[UpdateFacebookAccessToken]" + (result.Error ?? "refreshed"));

			if(result.Error == null)
			{
				if(successCallback != null){
					successCallback();
				}
			}else
			{
				if(failureCallback != null){
					failureCallback();
				}
			}

			if(postUpdateCallback != null){
				postUpdateCallback();
			}
		});
	}

	public void LogoutFB()
	{
		if(FB.IsLoggedIn){
			FB.LogOut();
		}
	}

	public void InviteFriends()
	{
		// Once set here, the flag stays set until the deep link fails, the invite dialog opens, or
		// the read login fails or lacks permissions.
		if(!fbRequesting)
		{
			fbRequesting = true;

			PluginWrapper.Instance.GetDeepLink(
				(url, error) => {
					if (error != null) {
						fbRequesting = false;
						Debug.LogError("Branch.getShortURL failed: " + error);
					} else {
						Debug.Log("Branch.getShortURL shared params: " + url);

						// The format placeholders get, in order, the player's friend code, the
						// localized app name and the short link.
						string message = string.Format(Localization.Get("txt_invite_msg"), PlayFabManager.Instance.SelfFriendCode, Localization.Get("txt_app_name"), url);

						Debug.Log("Share message: " + message);

						MethodVoid action = delegate() {
							// The flag is cleared just before the request dialog opens, whether
							// that happens directly or after a read login.
							fbRequesting = false;
							// The dialog offers only friends who are not app users, with at most
							// 15 recipients, and the result is only logged.
							FB.AppRequest(
								message: message,
								to: null,
								filters: new List<object>(){"app_non_users"},
								excludeIds: null,
								maxRecipients: 15,
								data : string.Empty,
								title: "Invite Friends",
								callback: InviteCallback
							);
						};

						if(FB.IsLoggedIn)
						{
							action();
						}else{
							// Passing action as the callback also makes the login handler start
							// GetFacebookData before the invite opens.
							FBLoginWithReadPermission(action);
						}
					}
				}
			);
		}
	}

	protected void InviteCallback(IAppRequestResult result)
	{
		Debug.Log(result.RawResult);
	}

	public void PublishScreenshot()
	{
		if(!AppDataManager.IsNetworkReachable)
		{
			PopupManager.Instance.showNoInternetWarning();
		}else{
			// The token refresh comes first, and a failed refresh logs the user out. In both cases
			// a publish-permission login follows, and only when that permission is held does the
			// selfie frame pop, with the screenshot taken after it.
			UpdateFacebookAccessToken(null, FB.LogOut, delegate() {
				FBLoginWithPublishPermission(delegate() {

					if(IsPublishPermissionGranted())
					{
						ShareSelfieContainer.Instance.Controller.PopFrame(delegate() {
							StartCoroutine(TakeScreenshot());
						});
					}

				});
			});
		}
	}

	protected IEnumerator TakeScreenshot()
	{
		// Waiting for the end of the frame lets the whole frame render before ReadPixels copies
		// the screen.
		yield return new WaitForEndOfFrame();

		int width = Screen.width;
		int height = Screen.height;
		var tex = new Texture2D(width, height, TextureFormat.RGB24, false);

		// Copies the full screen from its bottom-left corner into the texture at 0,0.
		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		tex.Apply();

		byte[] screenshot = tex.EncodeToPNG();

		ShareSelfieContainer.Instance.Controller.TakeScreenShotEffect();

		// The photo goes up as multipart form data, with the PNG in the image field and an empty
		// message.
		var wwwForm = new WWWForm();
		wwwForm.AddBinaryData("image", screenshot, "Musici.png");
		wwwForm.AddField("message", string.Empty);

		FB.API("me/photos", HttpMethod.POST, ScreenShotCallback, wwwForm);
	}

	protected void ScreenShotCallback(IGraphResult result)
	{
		// The frame is hidden first whatever the outcome. After that the result is only logged,
		// checked in order as error, raw text, texture or empty.
		ShareSelfieContainer.Instance.Controller.HideFrame();

		if(!string.IsNullOrEmpty(result.Error)){
			Debug.Log("[ScreenShotCallback]Error Response:\n" + result.Error);
		}else if(!string.IsNullOrEmpty(result.RawResult)){
			Debug.Log("[ScreenShotCallback]Success Response:\n" + result.RawResult);
		}else if (result.Texture != null) {
			Debug.Log("[ScreenShotCallback]Success Response: texture\n");
		} else {
			Debug.Log("[ScreenShotCallback]Empty Response\n");
		}
	}

	public void PublishScore(int score)
	{
		var scoreData = new Dictionary<string, string>(){{"score", score.ToString()}};
		FB.API("/me/scores", HttpMethod.POST, delegate(IGraphResult result) {
			if(result.Error != null)
			{
				Debug.Log("Error Response:\n" + result.Error);
			}
			else
			{
				Debug.Log("Publish Success!");
			}
		}, scoreData);
	}

	public void GetFacebookData()
	{
		// StartCoroutine runs DataQueryChecker up to its first yield right away, so isQueryingData
		// is already true when this call returns.
		if(!isQueryingData)
		{
			Debug.Log("Start get facebook data...");
			isGotSelfData = false;
			isGotFriendData = false;

			GetSelfFacebookData();
			GetFriendsFacebookData();
			StartCoroutine(DataQueryChecker());
		}
	}

	IEnumerator DataQueryChecker()
	{
		isQueryingData = true;

		// The loop ends only when both callbacks have reported. They set their flags even on
		// error, so a failed query still completes.
		while(!isGotSelfData || !isGotFriendData)
		{
			yield return new WaitForSeconds(0.5f);
		}

		isQueryingData = false;

		if(OnFacebookDataQueryCompleted != null)
		{
			OnFacebookDataQueryCompleted();
		}
	}

	protected void GetFriendsFacebookData()
	{
		// Asks for 128 by 128 pictures to match picWidth and picHeight.
		var query = new Dictionary<string, string>() { {"fields", "name,id,picture.width(128).height(128)"} };
		FB.API("/me/friends", HttpMethod.GET, GetDataCallback, query);
	}

	protected void GetSelfFacebookData()
	{
		var query = new Dictionary<string, string>() { {"fields", "name,id,picture.width(128).height(128)"} };
		FB.API("/me", HttpMethod.GET, GetSelfDataCallback, query);
	}

	protected void GetDataCallback(IGraphResult result)
	{
		if(result.Error != null)
		{
			Debug.Log("[GetDataCallback]Error Response:\n" + result.Error);
		}else
		{
			var d = JSON.Parse(result.RawResult);
			var dataList = d["data"].AsArray;

			// Each friend is added or refreshed. A picture is downloaded only when it is not a
			// default silhouette and the entry has none yet.
			for(int i = 0; i < dataList.Count; i ++)
			{
				var id = (string)dataList[i]["id"];
				Debug.Log( string.Format("ID:{0}, Name:{1}", id, dataList[i]["name"]) );

				if(PlayerDic.ContainsKey(id))
				{
					PlayerDic[id].UpdateData(id, (string)dataList[i]["name"]);
				}else{
					PlayerDic[id] = new FacebookPlayer(id, (string)dataList[i]["name"]);
				}

				if(!dataList[i]["picture"]["data"]["is_silhouette"].AsBool && PlayerDic[id].ProfilePic == null)
					StartCoroutine(DownLoadPicture(id, (string)dataList[i]["picture"]["data"]["url"]));
			}
		}

		// The flag is set outside the else, so an error still lets DataQueryChecker finish.
		isGotFriendData = true;
	}

	protected void GetSelfDataCallback(IGraphResult result)
	{
		if(result.Error != null)
		{
			Debug.Log("[GetSelfDataCallback]Error Response:\n" + result.Error);
		}else
		{
			var d = JSON.Parse(result.RawResult);
			var id = (string)d["id"];

			// update playfab data
			if(PlayFabManager.Instance.MyData != null)
			{
				PlayFabManager.Instance.MyData.FacebookId = id;

				// After the assignment above, this check passes whenever id is non-empty, which
				// writes the id to the user data.
				if(!string.IsNullOrEmpty(PlayFabManager.Instance.MyData.FacebookId) || PlayFabManager.Instance.MyData.FacebookId !=  id)
				{
					PlayFabManager.Instance.SetUserData(new Dictionary<string, string>() { {"FacebookId", id} }, null);
				}
			}

			Debug.Log( string.Format("ID:{0}, Name:{1}", id, d["name"]) );

			if(PlayerDic.ContainsKey(id))
			{
				PlayerDic[id].UpdateData(id, (string)d["name"]);
			}else{
				PlayerDic[id] = new FacebookPlayer(id, (string)d["name"]);
			}

			if(!d["picture"]["data"]["is_silhouette"].AsBool && PlayerDic[id].ProfilePic == null)
				StartCoroutine(DownLoadPicture(id, (string)d["picture"]["data"]["url"]));
		}

		isGotSelfData = true;
	}

	protected IEnumerator DownLoadPicture(string id, string path)
	{
		var www = new WWW(path);
		yield return www;

		var texture = www.texture;

		// The sprite takes a picWidth by picHeight rectangle from the bottom-left of the
		// downloaded texture, pivoted at its center. Any exception while creating it or in event
		// handlers is logged and dropped.
		try
		{
			FacebookPlayer player;
			// If no entry has this id, the picture is dropped.
			if(PlayerDic.TryGetValue(id, out player))
			{
				player.ProfilePic = Sprite.Create(texture, new Rect(0, 0, picWidth, picHeight), new Vector2(0.5f, 0.5f));

				if(OnProfilePicDownloaded != null)
				{
					Debug.Log("Downloaded profile pic for " + id);
					OnProfilePicDownloaded(player);
				}
			}

		}catch (Exception)
		{
			Debug.Log("Problem in create sprite");
		}
	}

	protected void CallFBInit()
	{
		FB.Init(OnInitComplete, OnHideUnity);
	}

	protected void OnInitComplete()
	{
		FB.ActivateApp ();

		if(FB.IsLoggedIn)
		{
			GetFacebookData();
		}
	}

	/// <summary>
	/// Only logs whether the game is shown when the SDK hides or shows the game.
	/// </summary>
	protected void OnHideUnity(bool isGameShown)
	{
		Debug.Log("Is game showing? " + isGameShown);
	}
}
