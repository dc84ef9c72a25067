/*
 * Holds saved-game metadata for the Google Play Games ISavedGameMetadata interface. The six values
 * are set once in the constructor and exposed only through read-only properties.
 */
using System;
using GooglePlayGames.BasicApi.SavedGame;

/// <summary>
/// Implementation of <see cref="ISavedGameMetadata"/>.
/// </summary>
public class CloudSaveMeta : ISavedGameMetadata {
    private bool isOpen;
    private string filename;
    private string description;
    private string coverImageURL;
    private TimeSpan totalTimePlayed;
    private DateTime lastModifiedTimestamp;

    /// <summary>
    /// Arguments are stored as given with no checks, so null strings come back out of the getters
    /// unchanged.
    /// </summary>
    public CloudSaveMeta(bool isOpen, string filename, string description, string coverImageURL, TimeSpan totalTimePlayed, DateTime lastModifiedTimestamp) {
        this.isOpen = isOpen;
        this.filename = filename;
        this.description = description;
        this.coverImageURL = coverImageURL;
        this.totalTimePlayed = totalTimePlayed;
        this.lastModifiedTimestamp = lastModifiedTimestamp;
    }

    public bool IsOpen {
        get { return isOpen; }
    }

    public string Filename {
        get { return filename; }
    }

    public string Description {
        get { return description; }
    }

    public string CoverImageURL {
        get { return coverImageURL; }
    }

    public TimeSpan TotalTimePlayed {
        get { return totalTimePlayed; }
    }

    public DateTime LastModifiedTimestamp {
        get { return lastModifiedTimestamp; }
    }
}
