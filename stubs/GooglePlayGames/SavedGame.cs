// Stand-in for the Google Play Games plugin's saved games (namespace GooglePlayGames.BasicApi.SavedGame):
// the client, the metadata interface the project implements, the metadata update and the status enums.
// Nobody is signed in, so every saved-game call answers AuthenticationError.
using System;

namespace GooglePlayGames.BasicApi.SavedGame
{
	public enum SavedGameRequestStatus
	{
		Success,
		TimeoutError,
		InternalError,
		AuthenticationError,
		BadInputError
	}

	public enum SelectUIStatus
	{
		SavedGameSelected,
		UserClosedUI,
		InternalError,
		TimeoutError,
		AuthenticationError,
		BadInputError
	}

	public enum ConflictResolutionStrategy
	{
		UseLongestPlaytime,
		UseOriginal,
		UseUnmerged
	}

	public interface ISavedGameMetadata
	{
		bool IsOpen { get; }
		string Filename { get; }
		string Description { get; }
		string CoverImageURL { get; }
		TimeSpan TotalTimePlayed { get; }
		DateTime LastModifiedTimestamp { get; }
	}

	public struct SavedGameMetadataUpdate
	{
		public TimeSpan? UpdatedPlayedTime;
		public string UpdatedDescription;
		public byte[] UpdatedPngCoverImage;

		public struct Builder
		{
			private SavedGameMetadataUpdate update;

			public Builder WithUpdatedPlayedTime(TimeSpan newPlayedTime)
			{
				update.UpdatedPlayedTime = newPlayedTime;
				return this;
			}

			public Builder WithUpdatedDescription(string description)
			{
				update.UpdatedDescription = description;
				return this;
			}

			public Builder WithUpdatedPngCoverImage(byte[] newPngCoverImage)
			{
				update.UpdatedPngCoverImage = newPngCoverImage;
				return this;
			}

			public SavedGameMetadataUpdate Build()
			{
				return update;
			}
		}
	}

	public interface ISavedGameClient
	{
		void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback);
		void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
		void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
		void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
	}

	/// <summary>The saved-game client of a player who is not signed in.</summary>
	internal class UnavailableSavedGameClient : ISavedGameClient
	{
		/// <summary>
		/// In this stub every call answers at once, inside the call, with AuthenticationError and
		/// null data, whatever its arguments; the real client opens, reads and writes saves through
		/// Play Games and calls back later.
		/// </summary>
		public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback)
		{
			callback(SelectUIStatus.AuthenticationError, null);
		}

		public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			callback(SavedGameRequestStatus.AuthenticationError, null);
		}

		public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
		{
			completedCallback(SavedGameRequestStatus.AuthenticationError, null);
		}

		public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			callback(SavedGameRequestStatus.AuthenticationError, null);
		}
	}
}
