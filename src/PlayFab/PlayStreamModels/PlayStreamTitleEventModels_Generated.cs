using System;
using System.Collections.Generic;
using PlayFab.SharedModels;

namespace PlayFab.PlayStreamModels
{
    /// <summary>
    /// A scheduled task was aborted.
    /// </summary>
    public class TitleAbortedTaskEventData : PlayStreamEventBase
    {
        /// <summary>
        /// Only the run's instance id is carried; unlike the created, deleted and updated task
        /// events, there is no NameIdentifier for the task here.
        /// </summary>
        public string TaskInstanceId;
        /// <summary>
        /// Reference-type fields like this one stay null when the payload leaves them out.
        /// </summary>
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// A new cloud script version has been added to the title.
    /// </summary>
    public class TitleAddedCloudScriptEventData : PlayStreamEventBase
    {
        /// <summary>
        /// Version and Revision are non-nullable ints, so a payload without them leaves each at its
        /// default of 0.
        /// </summary>
        public int Version;
        public int Revision;
        /// <summary>
        /// False both when the version was not published and when the field was absent; the two
        /// cases can't be told apart.
        /// </summary>
        public bool Published;
        /// <summary>
        /// May be null rather than empty; check before iterating.
        /// </summary>
        public List<string> ScriptNames;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// A new game build has been created.
    /// </summary>
    public class TitleAddedGameBuildEventData : PlayStreamEventBase
    {
        public string BuildId;
        public List<Region> Regions;
        /// <summary>
        /// Non-nullable, so an omitted value reads as 0, the same as an explicit zero.
        /// </summary>
        public int MinFreeGameSlots;
        public int MaxGamesPerHost;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// A title's api settings have changed.
    /// </summary>
    public class TitleAPISettingsChangedEventData : PlayStreamEventBase
    {
        //The previous value of the settings
        public APISettings PreviousSettingsValues;
        //The new values of the settings
        public APISettings SettingsValues;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// A catalog has been updated or deleted.
    /// </summary>
    public class TitleCatalogUpdatedEventData : PlayStreamEventBase
    {
        /// <summary>
        /// Read together with Deleted below: the same version string appears whether the catalog
        /// was written or removed.
        /// </summary>
        public string CatalogVersion;
        //If true, the catalog has been deleted. If false, the catalog has been created or updated.
        public bool Deleted;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// The limit to how many times an api can be called within a minute by all client devices for the title has been exceeded.
    /// </summary>
    public class TitleClientRateLimitedEventData : PlayStreamEventBase
    {
        //For data insights, this is the link to the graph that shows the requests for this API.
        public string GraphUrl;
        //Every instance of an alert gets a unique AlertEventId
        public string AlertEventId;
        //The API name
        public string API;
        //The code named given to the error - used for code analysis.
        public string ErrorCode;
        //Alert level, higher levels represent more serious problems. Alert levels may be changed over time to represent the seriousness of the alerts to your title, so developers should write code that account for this.
        public AlertLevel? Level;
        //Whether the alert is new or repeated.
        public AlertStates? AlertState;
    }

    /// <summary>
    /// A scheduled task has completed successfully.
    /// </summary>
    public class TitleCompletedTaskEventData : PlayStreamEventBase
    {
        public string TaskType;
        public string TaskInstanceId;
        public bool IsAborted;
        /// <summary>
        /// Nullable and not tied to IsAborted by the type, so check for a value even when IsAborted
        /// is true.
        /// </summary>
        public DateTime? AbortedAt;
        /// <summary>
        /// Nullable, so "no result reported" stays distinct from the enum's first member.
        /// </summary>
        public TaskInstanceStatus? Result;
        /// <summary>
        /// Typed as object, so its shape is whatever the deserializer produced; test the runtime
        /// type before casting.
        /// </summary>
        public object Summary;
    }

    /// <summary>
    /// A new scheduled task has been created.
    /// </summary>
    public class TitleCreatedTaskEventData : PlayStreamEventBase
    {
        /// <summary>
        /// Pairs the task's name with its id; either string may be null.
        /// </summary>
        public NameIdentifier ScheduledTask;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// A scheduled task has been deleted.
    /// </summary>
    public class TitleDeletedTaskEventData : PlayStreamEventBase
    {
        public NameIdentifier ScheduledTask;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// A title has exceed a billable limit in the last $PdLastBillExportEventHours hours.
    /// </summary>
    public class TitleExceededLimitEventData : PlayStreamEventBase
    {
        //The ID of the limit
        public string LimitId;
        //The display name of the limit
        public string LimitDisplayName;
        //The unit of the limit represents the size of the increments when purchasing the limit (where appropriate, the cost of the limit is found by multiplying the unit cost by the number of units required)
        public MetricUnit? Unit;
        //The limit
        public double LimitValue;
        //The amount used above the limit
        public double Value;
        //Limit specific information
        public Dictionary<string, object> Details;
    }

    /// <summary>
    /// An api has exceeded the allowed number of error responses.
    /// </summary>
    public class TitleHighErrorRateEventData : PlayStreamEventBase
    {
        //For data insights, this is the link to the graph that shows the requests for this API.
        public string GraphUrl;
        //Every instance of an alert gets a unique AlertEventId
        public string AlertEventId;
        //The API name
        public string API;
        //The code named given to the error - used for code analysis.
        public string ErrorCode;
        //Alert level, higher levels represent more serious problems. Alert levels may be changed over time to represent the seriousness of the alerts to your title, so developers should write code that account for this.
        public AlertLevel? Level;
        //Whether the alert is new or repeated.
        public AlertStates? AlertState;
    }

    /// <summary>
    /// A player password reset has been intitiated.
    /// </summary>
    public class TitleInitiatedPlayerPasswordResetEventData : PlayStreamEventBase
    {
        public string PlayerId;
        /// <summary>
        /// Holds an email address, so take care when logging or forwarding this event.
        /// </summary>
        public string PlayerRecoveryEmailAddress;
        public string PasswordResetId;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// A limit has been changed.
    /// </summary>
    public class TitleLimitChangedEventData : PlayStreamEventBase
    {
        //The ID of the limit
        public string LimitId;
        //The display name of the limit
        public string LimitDisplayName;
        //The unit of the limit represents the size of the increments when purchasing the limit (where appropriate, the cost of the limit is found by multiplying the unit cost by the number of units required)
        public MetricUnit? Unit;
        //The transaction ID
        public string TransactionId;
        //The previous price of the limit (0 if it was originally free)
        public double? PreviousPriceUSD;
        //The previous value of the limit (0 = unlimited)
        public double? PreviousValue;
        //The USD per unit price of the change (0 = free)
        public double? PriceUSD;
        //The value (0 = unlimited)
        public double? Value;
    }

    /// <summary>
    /// A game build has been updated.
    /// </summary>
    public class TitleModifiedGameBuildEventData : PlayStreamEventBase
    {
        /// <summary>
        /// Same field layout as TitleAddedGameBuildEventData; code handling both can read them the
        /// same way.
        /// </summary>
        public string BuildId;
        public List<Region> Regions;
        public int MinFreeGameSlots;
        public int MaxGamesPerHost;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// A news item has been updated.
    /// </summary>
    public class TitleNewsUpdatedEventData : PlayStreamEventBase
    {
        public string NewsId;
        public string NewsTitle;
        /// <summary>
        /// Non-nullable, so if it is missing it reads as DateTime.MinValue rather than null.
        /// </summary>
        public DateTime DateCreated;
        public NewsStatus? Status;
    }

    /// <summary>
    /// A permissions policy has changed.
    /// </summary>
    public class TitlePermissionsPolicyChangedEventData : PlayStreamEventBase
    {
        //The policy that changed.
        public string PolicyName;
        //The new policy.
        public string NewPolicy;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// A cloud script version has been published.
    /// </summary>
    public class TitlePublishedCloudScriptEventData : PlayStreamEventBase
    {
        /// <summary>
        /// Carries only Revision; there is no Version field here, unlike
        /// TitleAddedCloudScriptEventData.
        /// </summary>
        public int Revision;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// A request to change a limit has been made.
    /// </summary>
    public class TitleRequestedLimitChangeEventData : PlayStreamEventBase
    {
        //The ID of the limit
        public string LimitId;
        //The display name of the limit
        public string LimitDisplayName;
        //The unit of the limit represents the size of the increments when purchasing the limit (where appropriate, the cost of the limit is found by multiplying the unit cost by the number of units required)
        public MetricUnit? Unit;
        //The transaction ID
        public string TransactionId;
        //The current level name of the limit
        public string PreviousLevelName;
        //The current price of the limit (0 if it was originally free)
        public double? PreviousPriceUSD;
        //The current value of the limit (0 = unlimited)
        public double? PreviousValue;
        //The name of the level that represents the requested value (or '__custom__' if the value requested doesn't correspond to a limit level)
        public string LevelName;
        //The USD per unit price of the requested value (0 = free)
        public double? PriceUSD;
        //The requested value (0 = unlimited)
        public double? Value;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// A scheduled execution of the specified CloudScript function on the specified player.
    /// </summary>
    public class TitleScheduledCloudScriptExecutedEventData : PlayStreamEventBase
    {
        /// <summary>
        /// This is NameId, a separate type from the NameIdentifier used by the task events,
        /// although both hold Name and Id.
        /// </summary>
        public NameId ScheduledTask;
        public string FunctionName;
        /// <summary>
        /// A run that failed still arrives here; look at its Error member rather than assuming
        /// success.
        /// </summary>
        public ExecuteCloudScriptResult CloudScriptExecutionResult;
    }

    /// <summary>
    /// A title secret key has changed.
    /// </summary>
    public class TitleSecretKeyEventData : PlayStreamEventBase
    {
        public string SecretKeyId;
        public string SecretKeyName;
        /// <summary>
        /// Nullable flags: null means the change did not report this value, which is not the same
        /// as false.
        /// </summary>
        public bool? Disabled;
        public DateTime? ExpiryDate;
        public bool? Deleted;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// A scheduled task has started running (and may be actively running).
    /// </summary>
    public class TitleStartedTaskEventData : PlayStreamEventBase
    {
        public NameIdentifier ScheduledTask;
        public string TaskType;
        /// <summary>
        /// Untyped like Summary; its contents depend on TaskType.
        /// </summary>
        public object Parameter;
        public string TaskInstanceId;
        public string ScheduledByUserId;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// A statistic's version has changed.
    /// </summary>
    public class TitleStatisticVersionChangedEventData : PlayStreamEventBase
    {
        public string StatisticName;
        /// <summary>
        /// Unsigned, whereas PlayerStatistic.StatisticVersion is int, so comparing the two needs an
        /// explicit cast.
        /// </summary>
        public uint StatisticVersion;
        /// <summary>
        /// Both schedule fields are nullable; null means no scheduled reset was reported.
        /// </summary>
        public StatisticResetIntervalOption? ScheduledResetInterval;
        public DateTime? ScheduledResetTime;
    }

    /// <summary>
    /// A store has been updated or deleted.
    /// </summary>
    public class TitleStoreUpdatedEventData : PlayStreamEventBase
    {
        public string CatalogVersion;
        public string StoreId;
        //If true, the store has been deleted. If false, the store has been created or updated.
        public bool Deleted;
        public string UserId;
        public string DeveloperId;
    }

    /// <summary>
    /// A scheduled task has been updated.
    /// </summary>
    public class TitleUpdatedTaskEventData : PlayStreamEventBase
    {
        public NameIdentifier ScheduledTask;
        /// <summary>
        /// Only a flag; the name the task had before is not carried in this event.
        /// </summary>
        public bool HasRenamed;
        public string UserId;
        public string DeveloperId;
    }
}
