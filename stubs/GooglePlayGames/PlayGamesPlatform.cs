// Stand-in for the Google Play Games plugin: PlayGamesPlatform (namespace GooglePlayGames), its client
// configuration (GooglePlayGames.BasicApi) and the empty GooglePlayGames.BasicApi.Events. Play Games
// isn't reachable here: nobody is signed in, signing in and every report answer failure.
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : LocalPlatform
	{
		private static PlayGamesPlatform instance;

		private readonly ISavedGameClient savedGame = new UnavailableSavedGameClient();

		private PlayGamesPlatform()
		{
		}

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new PlayGamesPlatform();
				}
				return instance;
			}
		}

		public static bool DebugLogEnabled { get; set; }

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
		}

		/// <summary>Makes this platform the active one of Social.</summary>
		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public ISavedGameClient SavedGame
		{
			get { return savedGame; }
		}

		public bool IsAuthenticated()
		{
			return false;
		}

		public void SignOut()
		{
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	public struct PlayGamesClientConfiguration
	{
		public bool EnableSavedGames;

		public class Builder
		{
			private bool enableSavedGames;

			public Builder EnableSavedGames()
			{
				enableSavedGames = true;
				return this;
			}

			public PlayGamesClientConfiguration Build()
			{
				return new PlayGamesClientConfiguration { EnableSavedGames = enableSavedGames };
			}
		}
	}

	public enum DataSource
	{
		ReadCacheOrNetwork,
		ReadNetworkOnly
	}
}

namespace GooglePlayGames.BasicApi.Events
{
	/// <summary>Placeholder: src imports this namespace but uses nothing of it.</summary>
	internal static class EventsNamespace
	{
	}
}
