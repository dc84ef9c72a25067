/*
 * Keeps the Google Play achievement and leaderboard codes as static strings and, once started,
 * sends GameSave statistics to GPGSController every minute. It also counts destroyed UFOs by
 * listening for currency payouts whose source is a UFO.
 */
using UnityEngine;
using Facebook.Unity;

public class GameAchievement : MonoBehaviour
{
    private const string ufoCode = "YOUR_UFO_LEADERBOARD_ID";
    private const string peopleCode = "YOUR_PEOPLE_LEADERBOARD_ID";
    private const string tapCode = "YOUR_TAP_LEADERBOARD_ID";
    private const string taskCode = "YOUR_TASK_LEADERBOARD_ID";
    private const string comboCode = "";

    /// <summary>
    /// Set in Awake, so other code reaches whichever instance woke last.
    /// </summary>
    public static GameAchievement Instance;

    public static string maxBaseStation = "YOUR_MAX_BASE_STATION_ACHIEVEMENT_ID";

    public static string Tap2m = "YOUR_TAP_2M_ACHIEVEMENT_ID";

    public static string TapFast = "YOUR_TAP_FAST_ACHIEVEMENT_ID";

    public static string BuildingLevel11 = "YOUR_BUILDING_LEVEL_11_ACHIEVEMENT_ID";

    public static string UFO2000 = "YOUR_UFO_2000_ACHIEVEMENT_ID";
    public static string resetGame = "YOUR_RESET_GAME_ACHIEVEMENT_ID";

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // The first run comes 60 seconds after Start, then it repeats every 60 seconds.
        this.InvokeRepeating("ReportLeaderBoard", 60, 60);
    }

    /// <summary>
    /// Posts five GameSave totals to their leaderboards, and PostLeaderBoard skips any value not
    /// above the last accepted one. It then retries achievement posts still flagged as pending.
    /// </summary>
    void ReportLeaderBoard()
    {
        GPGSController.Instance.PostLeaderBoard(ufoCode, GameSave.DestroyedUFO);
        GPGSController.Instance.PostLeaderBoard(peopleCode, GameSave.TotalPeopleCount);
        GPGSController.Instance.PostLeaderBoard(tapCode, GameSave.TotalTapCount);
        GPGSController.Instance.PostLeaderBoard(taskCode, GameSave.CompletedTask);
        GPGSController.Instance.PostLeaderBoard(comboCode, GameSave.MaxCombo);

        GPGSController.Instance.LaterPostAchievement();
    }

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps the static ActionController events
    /// from calling a disabled or destroyed component.
    /// </summary>
    void OnEnable()
    {
        ActionController.MainCurrencyChange += OnMainCurrencyChange;
        ActionController.PremiumCurrencyChange += OnPremiumCurrencyChange;
    }

    void OnDisable()
    {
        ActionController.MainCurrencyChange -= OnMainCurrencyChange;
        ActionController.PremiumCurrencyChange -= OnPremiumCurrencyChange;
    }

    /// <summary>
    /// Each UFO-sourced payout counts as one destroyed UFO, whatever its amount; the premium
    /// handler below does the same.
    /// </summary>
    private void OnMainCurrencyChange(double amount, ActionSource source)
    {
        if (source == ActionSource.UFO)
        {
            GameSave.DestroyedUFO++;
        }
    }

    private void OnPremiumCurrencyChange(int amount, ActionSource source)
    {
        if (source == ActionSource.UFO)
        {
            GameSave.DestroyedUFO++;
        }
    }
}
