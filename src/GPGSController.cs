/*
 * Connects the game to Google Play Games through Unity's Social API, handling sign-in, achievement
 * and leaderboard reporting, the platform screens, and cloud saves. Reporting and sign-in happen
 * only when PluginWrapper.Instance.IsCOPPAPass is true. Achievement posts that fail, or that
 * happen while signed out, are flagged in GameSave and retried later. Loading runs ShowSelectUI,
 * OnCloudSaveSelected, OnCloudSaveOpened and OnCloudSaveRead in turn. Saving runs SaveToCloud,
 * OnCloudSaveChecked, SaveGame and OnCloudSaveWritten. Each step reports its success or failure to
 * PGCloudSavedGameManager.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi.Events;
using System;
using System.Runtime.CompilerServices;
using GooglePlayGames.BasicApi.SavedGame;

public class GPGSController : CalviNor.Singleton<GPGSController>
{
    /// <summary>
    /// File name of the single cloud save slot that SaveToCloud opens and overwrites.
    /// </summary>
    public const string CloudSaveName = "HelloKittyMusicParty";
    /// <summary>
    /// Last screen capture from CaptureScreenshot; when it is set, SaveGame attaches it as the
    /// save's PNG cover image.
    /// </summary>
    private Texture2D savedImage = null;
    /// <summary>
    /// Static, so Activate runs once per process even if InitGameService is called again;
    /// InitializeInstance still runs on every call.
    /// </summary>
    private static bool isInitialized = false;

    /// <summary>
    /// Achievement ids that PostAchievement(int) knows how to map; ResumePostAchievement checks
    /// each of them for a pending-post flag in GameSave.
    /// </summary>
    int[] liveAchievementList = { 
        26,
        27,
        28,
        32,
        33,
        34
    };
    List<int> requiredPostAchievement = new List<int>();

    /// <summary>
    /// Maps a leaderboard code to the highest score accepted for it in this session;
    /// PostLeaderBoard reports only scores above the stored one.
    /// </summary>
    Dictionary<string, int> leaderBoardPostHistory = new Dictionary<string, int>();

    public static void InitGameService() 
    {
        Debug.Log("InitGameService...");

        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
               .EnableSavedGames()    //========== Do this to load cloud save
               .Build();

        PlayGamesPlatform.InitializeInstance(config);
        

        if (!isInitialized)
        {
            // Activate the Google Play Games platform
            PlayGamesPlatform.DebugLogEnabled = true;
            PlayGamesPlatform.Activate();

            isInitialized = true;
        }
    }

    /// <summary>
    /// Appends every listed id that GameSave still flags as needing a post, so LaterPostAchievement
    /// can retry them.
    /// </summary>
    public void ResumePostAchievement()
    {
        for (int i = 0; i < liveAchievementList.Length; i++)
        {
            if (GameSave.CheckRequiredPostAchievement(liveAchievementList[i]))
            {
                requiredPostAchievement.Add(liveAchievementList[i]);
            }
        }
    }

    public bool Authenticated
    {
        get {
            return Social.Active.localUser.authenticated; }
    }

    #region Public Functions
    /// <summary>
    /// The index is cast to GPGSAction. When the user is not signed in, sign-in runs first and the
    /// action follows only if it succeeds.
    /// </summary>
    public void LoginInWithAction(int index)
    {
        if (PluginWrapper.Instance.IsCOPPAPass)
        {
            // authenticate user:
            if (!Social.localUser.authenticated)
            {
                Social.localUser.Authenticate((bool success) => {
                    // handle success or failure
                    if (success)
                    {
                        EventManager.TriggerEvent("OnGPGSLoginStatusChanged", true);
                        ExecuteAction((GPGSAction)index);
                    }
                    else
                    {
                        GPGSAction action = (GPGSAction)index;
                        // Only the cloud-save actions report the failed sign-in to
                        // PGCloudSavedGameManager, so the save or load flow gets a failure
                        // callback; other actions only log it.
                        switch (action)
                        {
                            case GPGSAction.LoadSave:
                            case GPGSAction.SaveGame:
                                PGCloudSavedGameManager.Instance.PlayerNotAuthenticated("Failed to Login Social");
                                break;

                            default:
                                break;
                        }
                        Debug.Log("Failed to Login Social");
                    }
                });
            }
            else
            {
                ExecuteAction((GPGSAction)index);
            }
        }
    }

    /// <summary>
    /// Maps each action to the platform screen or PGCloudSavedGameManager call that serves it;
    /// values outside the four cases do nothing.
    /// </summary>
    private void ExecuteAction(GPGSAction action)
    {
        switch (action)
        {
            case GPGSAction.Leaderboard:
                Social.ShowLeaderboardUI();
                break;

            case GPGSAction.Achievement:
                Social.ShowAchievementsUI();
                break;

            case GPGSAction.SaveGame:
                CalviNor.Singleton<PGCloudSavedGameManager>.Instance.AskForSaveGame();
                break;

            case GPGSAction.LoadSave:
                CalviNor.Singleton<PGCloudSavedGameManager>.Instance.FetchSavedGames();
                break;

            default:
                break;
        }
    }
    #endregion

    #region Private functions
    /// <summary>
    /// The cast requires Play Games to be the active Social platform, which InitGameService sets
    /// up. Listeners are then told the user is signed out.
    /// </summary>
    public void LogoutGameService()
    {
        Debug.Log("signing out from Game Service");
        ((GooglePlayGames.PlayGamesPlatform)Social.Active).SignOut();
        EventManager.TriggerEvent("OnGPGSLoginStatusChanged", false);
    }

    /// <summary>
    /// Maps an achievement id to its GameAchievement code and reports it at 100 percent progress;
    /// for example, id 28 posts TapFast. Ids outside the six cases are ignored.
    /// </summary>
    public void PostAchievement(int id) 
    {
        switch (id)
        {
            case 26:
                this.PostAchievement(GameAchievement.maxBaseStation, 100, id);
                break;
            case 27:
                this.PostAchievement(GameAchievement.Tap2m, 100, id);
                break;
            case 28:
                this.PostAchievement(GameAchievement.TapFast, 100, id);
                break;

            case 32:
                GPGSController.Instance.PostAchievement(GameAchievement.BuildingLevel11, 100, id);
                break;
            case 33:
                GPGSController.Instance.PostAchievement(GameAchievement.UFO2000, 100, id);
                break;
            case 34:
                GPGSController.Instance.PostAchievement(GameAchievement.resetGame, 100, id);
                break;
        }
    }

    /// <summary>
    /// Re-posts every id in requiredPostAchievement, and each post updates that id's GameSave flag
    /// from its outcome. GameAchievement calls this every 60 seconds.
    /// </summary>
    public void LaterPostAchievement()
    {
        for (int i = 0; i < requiredPostAchievement.Count; i++)
        {
            Debug.Log("Retry Post Achievement : ID " + requiredPostAchievement[i]);
            PostAchievement(requiredPostAchievement[i]);
        }
    }

    /// <summary>
    /// Posts the archivement.
    /// </summary>
    /// <param name="code">Code.</param>
    /// <param name="score">Score.</param>
    public void PostAchievement(string code, int score, int id)
    {
        // The GameSave flag is the retry record. A successful report clears it, while a failed
        // report or a signed-out user sets it. When the COPPA check fails, nothing is recorded.
        if (PluginWrapper.Instance.IsCOPPAPass)
        {
            if (Social.localUser.authenticated)
            {
                Social.ReportProgress(code, (double)score, (bool success) =>
                {
                    if (success)
                    {
                        GameSave.SetRequiredPostAchievementStatus(id, false);
                    }
                    else
                    {
                        GameSave.SetRequiredPostAchievementStatus(id, true);
                    }
                });
            }
            else
            {
                GameSave.SetRequiredPostAchievementStatus(id, true);
            }
        }
            
    }

    public void PostLeaderBoard(string code, int score)
    {
        if (PluginWrapper.Instance.IsCOPPAPass)
        {
            // Sends a score only if its code has not been accepted this session or the score is
            // higher. With 500 stored, a post of 400 is skipped and 600 is sent. The history
            // changes only in the success callback, so failed or signed-out posts are tried again
            // next time.
            if (!leaderBoardPostHistory.ContainsKey(code) || leaderBoardPostHistory[code] < score)
            {
                if (Social.localUser.authenticated)
                { 
                    Social.ReportScore((long)score, code, (bool success) =>
                    {
                        if (success)
                        {
                            Debug.Log("report score success,code: " + code + " score: " + score);
                            leaderBoardPostHistory[code] = score;
                        }
                        else
                        {
                            Debug.Log("report score failed");
                        }
                    });
                }
            }
        }
    }
    #endregion

    #region Cloud Save

    #region User Flow

    /// <summary>
    /// Opens the Play Games picker with a localized title, listing at most 4 saves, without the
    /// create option and with the delete option. The choice comes back in OnCloudSaveSelected.
    /// </summary>
    public void ShowSelectUI()
    {
        Debug.Log("#Cloud: load save from cloud");

        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        savedGameClient.ShowSelectSavedGameUI(CalviNor.Localization.Get("txt_select_cloud_save"),
            (uint)4,
            false,
            true,
            OnCloudSaveSelected);
    }

    /// <summary>
    /// A chosen save is opened, and if versions conflict the copy with the longest playtime is
    /// kept. Closing the picker is reported as a cancel, and any other non-selection status as a
    /// failure.
    /// </summary>
    public void OnCloudSaveSelected(SelectUIStatus status, ISavedGameMetadata game)
    {
        if (status == SelectUIStatus.SavedGameSelected)
        {
			((GooglePlayGames.PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution (
			   game.Filename,
			   DataSource.ReadCacheOrNetwork,
			   ConflictResolutionStrategy.UseLongestPlaytime,
			   OnCloudSaveOpened);
        }
        else
        {
            if (status == SelectUIStatus.UserClosedUI)
            {
                PGCloudSavedGameManager.Instance.FetchSavedGamesDidCancel(status.ToString());
            }
            else
            {
                PGCloudSavedGameManager.Instance.FetchSavedGamesDidFail(status.ToString());
            }

            Debug.LogWarning("#Cloud: Error selecting save game: " + status);
        }
    }

    #region Reading from saved file
    /// <summary>
    /// An opened save is read in full as bytes and passed to OnCloudSaveRead; if opening fails, the
    /// load flow ends with a failure report.
    /// </summary>
    public void OnCloudSaveOpened(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            ((GooglePlayGames.PlayGamesPlatform)Social.Active).SavedGame.ReadBinaryData(game, OnCloudSaveRead);
        }
        else
        {
            PGCloudSavedGameManager.Instance.FetchSavedGamesDidFail(status.ToString());

            Debug.LogWarning("#Cloud: Error opening game: " + status);
        }
    }

    /// <summary>
    /// The bytes are decoded as ASCII text before being handed to PGCloudSavedGameManager, so any
    /// byte above 127 does not come back as its original character.
    /// </summary>
    public void OnCloudSaveRead(SavedGameRequestStatus status, byte[] data)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            PGCloudSavedGameManager.Instance.FetchSavedGamesDidSuccess(System.Text.Encoding.ASCII.GetString(data));
        }
        else
        {
            PGCloudSavedGameManager.Instance.FetchSavedGamesDidFail(status.ToString());

            Debug.LogWarning("#Cloud: Error reading game: " + status);
        }
    }
    #endregion


    #region Writting to saved file
    /// <summary>
    /// Opens the fixed CloudSaveName file, resolving conflicting versions to the one with the
    /// longest playtime, and sends the result to OnCloudSaveChecked.
    /// </summary>
    public void SaveToCloud()
    {
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        savedGameClient.OpenWithAutomaticConflictResolution(CloudSaveName,
           DataSource.ReadCacheOrNetwork,
           ConflictResolutionStrategy.UseLongestPlaytime,
           OnCloudSaveChecked);
    }

    public void OnCloudSaveChecked(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            // Playtime uses TimeSpan(days, hours, minutes, seconds) with hours and minutes at
            // zero. For example, 2 days and 3700 seconds becomes 2 days, 1 hour, 1 minute and 40
            // seconds. The payload comes from PGCloudSavedGameManager.GetGameSave.
            SaveGame(game, PGCloudSavedGameManager.Instance.GetGameSave(), new System.TimeSpan(GameSave.TotalGameDayTime, 0, 0, GameSave.TotalGameSecondTime));
        }
        else
        {
            PGCloudSavedGameManager.Instance.SaveGameDataDidFail(status.ToString());

            Debug.LogWarning("#Cloud: Error saving game: " + status);
        }
    }

    /// <summary>
    /// Commits savedData to the opened file together with metadata: the playtime, a localized
    /// description followed by the current local time, and the last screenshot as a cover when one
    /// exists.
    /// </summary>
    private void SaveGame(ISavedGameMetadata game, byte[] savedData, TimeSpan totalPlaytime)
    {
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;

        SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
        builder = builder
            .WithUpdatedPlayedTime(totalPlaytime)
            .WithUpdatedDescription(CalviNor.Localization.Get("txt_cloud_updated_description") + " " + System.DateTime.Now);

        if (savedImage != null)
        {
            byte[] pngData = savedImage.EncodeToPNG();
            builder = builder.WithUpdatedPngCoverImage(pngData);
        }
        SavedGameMetadataUpdate updateForMetadata = builder.Build();
        savedGameClient.CommitUpdate(game, updateForMetadata, savedData, OnCloudSaveWritten);
    }

    public void OnCloudSaveWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            PGCloudSavedGameManager.Instance.SaveGameDataDidSuccess(game.LastModifiedTimestamp.ToString());

            Debug.Log("#Cloud: Saved in cloud");
        }
        else
        {
            PGCloudSavedGameManager.Instance.SaveGameDataDidFail(status.ToString());

            Debug.LogWarning("#Cloud: Error writting game: " + status);
        }
    }
    #endregion

    #endregion

    /// <summary>
    /// ReadPixels copies from the currently active render target, so this must run when the frame
    /// holds the image to keep. The new full-screen texture stays in savedImage for the next cloud
    /// save.
    /// </summary>
    public void CaptureScreenshot()
    {
        // The previous capture is released before the new one replaces it.
        if (savedImage != null)
        {
            Destroy(savedImage);
        }
        savedImage = new Texture2D(Screen.width, Screen.height);
        savedImage.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        savedImage.Apply();

        Debug.Log("#Cloud: Captured screen: " + savedImage);
    }
    #endregion
}
