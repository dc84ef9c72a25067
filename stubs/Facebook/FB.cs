// Stand-in for the Facebook SDK for Unity (namespace Facebook.Unity): FB and its Mobile calls, the
// result interfaces, delegates and the access token. Facebook isn't reachable here: Init completes,
// nobody is logged in, a log-in answers cancelled, and every other call answers with an error.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public delegate void HideUnityDelegate(bool isUnityShown);

	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod
	{
		GET,
		POST,
		DELETE
	}

	public interface IResult
	{
		string Error { get; }
		string RawResult { get; }
	}

	public interface IGraphResult : IResult
	{
		Texture2D Texture { get; }
	}

	public interface ILoginResult : IResult
	{
	}

	public interface IAppRequestResult : IResult
	{
	}

	public interface IAccessTokenRefreshResult : IResult
	{
	}

	public interface IAppLinkResult : IResult
	{
	}

	/// <summary>A failed answer: its error, the same as raw JSON, no texture.</summary>
	internal class ErrorResult : IGraphResult, ILoginResult, IAppRequestResult, IAccessTokenRefreshResult, IAppLinkResult
	{
		public ErrorResult(string error)
		{
			Error = error;
			RawResult = "{\"error\":\"" + error + "\"}";
		}

		public string Error { get; private set; }

		public string RawResult { get; private set; }

		public Texture2D Texture
		{
			get { return null; }
		}
	}

	public class AccessToken
	{
		/// <summary>Nobody is logged in, so there is no token.</summary>
		public static AccessToken CurrentAccessToken
		{
			get { return null; }
		}

		public IEnumerable<string> Permissions
		{
			get { return new List<string>(); }
		}
	}

	public static class FB
	{
		private const string NotLoggedIn = "Not logged in to Facebook";

		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn
		{
			get { return false; }
		}

		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			IsInitialized = true;
			if (onInitComplete != null)
			{
				// The callback runs at once, before Init returns. The real SDK calls it later,
				// once initialization finishes, so code that sets state after calling Init sees a
				// different order here.
				onInitComplete();
			}
		}

		/// <summary>
		/// This does nothing here. The real SDK logs an app activation event.
		/// </summary>
		public static void ActivateApp()
		{
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			Answer(callback, "Login cancelled");
		}

		public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			Answer(callback, "Login cancelled");
		}

		public static void LogOut()
		{
		}

		public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			Answer(callback, NotLoggedIn);
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			Answer(callback, NotLoggedIn);
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData)
		{
			Answer(callback, NotLoggedIn);
		}

		public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
		{
			Answer(callback, "No app link");
		}

		private static void Answer<T>(FacebookDelegate<T> callback, string error) where T : IResult
		{
			if (callback != null)
			{
				// The callback runs at once, before the calling method returns. The real SDK
				// answers only after its request completes.
				callback((T)(IResult)new ErrorResult(error));
			}
		}

		public static class Mobile
		{
			public static void RefreshCurrentAccessToken(FacebookDelegate<IAccessTokenRefreshResult> callback = null)
			{
				Answer(callback, NotLoggedIn);
			}

			public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback = null)
			{
				Answer(callback, "No app link");
			}
		}
	}

	public static class Constants
	{
		/// <summary>The game runs as the Android build.</summary>
		public static bool IsMobile
		{
			get { return true; }
		}
	}
}
