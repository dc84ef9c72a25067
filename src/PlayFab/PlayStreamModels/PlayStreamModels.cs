using System;
using System.Collections.Generic;
using PlayFab.ClientModels;
using PlayFab.SharedModels;

namespace PlayFab.PlayStreamModels
{
    /// <summary>
    /// Definition of the data included in the RoutedEvents property of an incoming PlayStream event which holds the statistic definition - an aggregation
    /// function ("DAUs", "WAUs", "MAUs"), or a PlayFab player statistic - along with information about the player time zone in which the event was processed
    /// for daily players statistics.
    /// </summary>
    [Serializable]
    public class StatisticLeaderboardSource
    {
        /// <summary>
        /// Statistic name
        /// </summary>
        public string StatisticName;
        /// <summary>
        /// Current version of the statistic
        /// </summary>
        public uint StatisticId;
    }

    /// <summary>
    /// Identifies the source that includes the Statistic that is used to update the leaderboard.
    /// </summary>
    [Serializable]
    public class LeaderboardSource
    {
        /// <summary>
        /// Identifies the source that includes the Statistic that is used to update the leaderboard.
        /// </summary>
        public StatisticLeaderboardSource Statistic;
    }

    /// <summary>
    /// Holds information regarding PlayFab item. These are specific items, meaning they have a unique identifier - an ItemInstanceId - and have unique data.
    /// For example if you have a consumable item - say the player can buy 5 health potions - there will be only one "health potion" item - with a unique
    /// identifier ItemInstanceId - for all of them and an associated data that says the remaining uses is 5. When the user consumes one such item by calling
    /// ConsumeItem API, the uses will decrease to 4 and will remain bound to the same "health potion" item and the ItemInstanceId will remain the same.
    /// </summary>
    [Serializable]
    public class CouponGrantedInventoryItem
    {
        /// <summary>
        /// Unique item identifier for this specific instance of the item
        /// </summary>
        public string InstanceId;
        /// <summary>
        /// Unique item identifier for this item
        /// </summary>
        public string ItemId;
        /// <summary>
        /// Catalog version for the item
        /// </summary>
        public string CatalogVersion;
    }

    /// <summary>
    /// Single LogStatement object to be used in the ExecuteCloudScript Result.
    /// </summary>
    [Serializable]
    public class LogStatement
    {
        /// <summary>
        /// The log level associated with this log statement
        /// </summary>
        public string Level;
        /// <summary>
        /// Optional text message
        /// </summary>
        public string Message;
        /// <summary>
        /// Optional object accompanying the message as contextual information
        /// </summary>
        public object Data;
    }

    /// <summary>
    /// A ScriptExecutionError is returned when there is an Error with the Cloud Script.
    /// </summary>
    [Serializable]
    public class ScriptExecutionError
    {
        /// <summary>
        /// Error code, such as CloudScriptNotFound, JavascriptException, CloudScriptFunctionArgumentSizeExceeded, CloudScriptAPIRequestCountExceeded,
        /// CloudScriptAPIRequestError, or CloudScriptHTTPRequestError
        /// </summary>
        public string Error;
        /// <summary>
        /// Details about the error
        /// </summary>
        public string Message;
        /// <summary>
        /// Point during the execution of the script at which the error occurred, if any
        /// </summary>
        public string StackTrace;
    }

    /// <summary>
    /// Script execution results
    /// </summary>
    [Serializable]
    public class ExecuteCloudScriptResult
    {
        /// <summary>
        /// Name of the script executed
        /// </summary>
        public string FunctionName;
        /// <summary>
        /// The revision version of the executed script
        /// </summary>
        public int Revision;
        /// <summary>
        /// The object returned from the Cloud Script, if any
        /// </summary>
        public object FunctionResult;
        /// <summary>
        /// List of log statements produced during the executon of teh CloudScript
        /// </summary>
        public List<LogStatement> Logs;
        /// <summary>
        /// Elapsed amount of time that the script took to execute, in seconds
        /// </summary>
        public double ExecutionTimeSeconds;
        /// <summary>
        /// The processor time consumed while executing the script.
        /// </summary>
        public double ProcessorTimeSeconds;
        /// <summary>
        /// The memory consumed while executing the script.
        /// </summary>
        public uint MemoryConsumedBytes;
        /// <summary>
        /// Number of PlayFab API requests issued by the CloudScript function
        /// </summary>
        public int APIRequestsIssued;
        /// <summary>
        /// Number of external HTTP requests issued by the CloudScript function
        /// </summary>
        public int HttpRequestsIssued;
        /// <summary>
        /// Error object, with details, if any of errors occurred when the script was executed
        /// </summary>
        public ScriptExecutionError Error;
    }

    /// <summary>
    /// A player's location.
    /// </summary>
    [Serializable]
    public class PlayerLocation
    {
        /// <summary>
        /// Continent code
        /// </summary>
        public ContinentCode ContinentCode;
        /// <summary>
        /// Country code in ISO 3166-1 alpha-2
        /// </summary>
        public CountryCode CountryCode;
        /// <summary>
        /// City name
        /// </summary>
        public string City;
        /// <summary>
        /// Latitude coordinate. May be omitted if no information is available for it for a specific player
        /// </summary>
        public double? Latitude;
        /// <summary>
        /// Longitude coordinate. May be omitted if no information is available for it for a specific player
        /// </summary>
        public double? Longitude;
    }

    /// <summary>
    /// ADS-attribution campaign information
    /// </summary>
    [Serializable]
    public class AdCampaignAttribution
    {
        /// <summary>
        /// Campaign platform
        /// </summary>
        public string Platform;
        /// <summary>
        /// Campaign identifier
        /// </summary>
        public string CampaignId;
        /// <summary>
        /// Timestamp for when the attribution occurred
        /// </summary>
        public DateTime AttributedAt;
    }

    /// <summary>
    /// The information on a player's push endpoint.
    /// </summary>
    [Serializable]
    public class PushNotificationRegistration
    {
        /// <summary>
        /// Notification service provider of the push notification
        /// </summary>
        public PushNotificationPlatform? Platform;
        /// <summary>
        /// Push notification endpoint identifier
        /// </summary>
        public string NotificationEndpointARN;
    }

    /// <summary>
    /// Information about the identity of a player, in a particular external identity provider
    /// </summary>
    [Serializable]
    public class PlayerLinkedAccount
    {
        /// <summary>
        /// Authentication type (title id, Android, iOS, custom, etc)
        /// </summary>
        public LoginIdentityProvider? Platform;
        /// <summary>
        /// Unique account identifier
        /// </summary>
        public string PlatformUserId;
        /// <summary>
        /// Account username, if applicable
        /// </summary>
        public string Username;
        /// <summary>
        /// Contact email address, if known
        /// </summary>
        public string Email;
    }

    /// <summary>
    /// Definition of the data included in the RoutedEvents property of an incoming PlayStream event which holds a player statistic's definition along with
    /// information about the player time zone in which the event was processed for daily players statistics.
    /// </summary>
    [Serializable]
    public class PlayerStatistic
    {
        /// <summary>
        /// Unique identifier for the statistic
        /// </summary>
        public string Id;
        /// <summary>
        /// The statistic version
        /// </summary>
        public int StatisticVersion;
        /// <summary>
        /// The statistic value
        /// </summary>
        public int StatisticValue;
        /// <summary>
        /// The unique name of the statistic
        /// </summary>
        public string Name;
    }

    /// <summary>
    /// Stores a unique Identifier along with its associated Name.
    /// </summary>
    [Serializable]
    public class NameIdentifier
    {
        /// <summary>
        /// The name of the identifier.
        /// </summary>
        public string Name;
        /// <summary>
        /// The Id of the identifier.
        /// </summary>
        public string Id;
    }

    /// <summary>
    /// Holds settings that can be modified within the Title.
    /// </summary>
    [Serializable]
    public class APISettings
    {
        /// <summary>
        /// If true, allow this title to add virtual currencies.
        /// </summary>
        public bool AllowClientToAddVirtualCurrency;
        /// <summary>
        /// If true, allow this title to subtract virtual currencies.
        /// </summary>
        public bool AllowClientToSubtractVirtualCurrency;
        /// <summary>
        /// If true, allow this title to post player statistics.
        /// </summary>
        public bool AllowClientToPostPlayerStatistics;
        /// <summary>
        /// If true, allow the client to get a game session ticket, which can be used to join an existing Game Server Instance or start a new one.
        /// </summary>
        public bool AllowClientToStartGames;
        /// <summary>
        /// If true, allow the server to delete players.
        /// </summary>
        public bool AllowServerToDeleteUsers;
        /// <summary>
        /// If true, allow the server to connect players to sandbox payments.
        /// </summary>
        public bool UseSandboxPayments;
        /// <summary>
        /// If true, use external game server providers instead of PlayFab Game Server Instances.
        /// </summary>
        public bool UseExternalGameServerProvider;
        /// <summary>
        /// If true, allow the Title's player character display names to be non-unique.
        /// </summary>
        public bool AllowNonUniquePlayerDisplayNames;
    }

    /// <summary>
    /// An event's location.
    /// </summary>
    [Serializable]
    public class EventLocation
    {
        /// <summary>
        /// Continent code
        /// </summary>
        public ContinentCode? ContinentCode;
        /// <summary>
        /// Country code in ISO 3166-1 alpha-2
        /// </summary>
        public CountryCode? CountryCode;
        /// <summary>
        /// City name
        /// </summary>
        public string City;
        /// <summary>
        /// Latitude coordinate. May be omitted if no information is available for it for a specific player
        /// </summary>
        public double? Latitude;
        /// <summary>
        /// Longitude coordinate. May be omitted if no information is available for it for a specific player
        /// </summary>
        public double? Longitude;
    }

    /// <summary>
    /// Stores a unique name and unique id. The name is the title specified name and the id is the service assigned unique id.
    /// </summary>
    [Serializable]
    public class NameId
    {
        /// <summary>
        /// The title specified name
        /// </summary>
        public string Name;
        /// <summary>
        /// The service specified id
        /// </summary>
        public string Id;
    }

    /// <summary>
    /// Generic information on triggered events - used by PlayStream actions to determine whether actions
    /// have triggered already on other events, to avoid duplicated actions (parent event Id) or repeated actions (parent trigger Id)
    /// </summary>
    [Serializable]
    public class PlayStreamEventHistory
    {
        /// <summary>
        /// Identifies the actionExecution node (trigger) that triggered this event set, if this is a new action - this will be null otherwise
        /// </summary>
        public string ParentTriggerId;
        /// <summary>
        /// Identifies the parent event to this event - will reference one in the TriggeringEvent structure
        /// </summary>
        public string ParentEventId;
        /// <summary>
        /// True if there exists a new action execution node - that triggered new sets of events such as emails, achievements, etc
        /// </summary>
        public bool TriggeredEvents;
    }
}
