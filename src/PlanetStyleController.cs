/*
 * Drives the planet's music-reactive visuals. When the music player reports an analyzed song, a
 * coroutine walks the song's timed chord list. At each chord boundary it shrinks the base
 * building's chord label, sets the new abbreviated chord text and grows the label back. Separate
 * coroutines lerp the sky's top and base sprite colors toward palettes keyed by a single letter: a
 * random palette for the gyroscope effect, or "O" for the default. Chord timing is real time since
 * the effect started minus a pause delay. Flags and stored coroutine references let a restart stop
 * the previous run first.
 */
using SimpleJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DalriTra;

public class PlanetStyleController : MonoBehaviour
{
    /// <summary>
    /// Seconds between iterations of the sky-color and chord coroutines; with changedTime at 2 the
    /// default sky fade takes 2 / 0.04 = 50 steps.
    /// </summary>
    private const float changePeriod = 0.04f;
    /// <summary>
    /// Length in seconds of the sky fade in SkyColorEffect.
    /// </summary>
    private const float changedTime = 2f;
    private const int backgroundBuildingCellNumber = 4;

    /// <summary>
    /// Set in Awake, so the most recently awakened controller is the one other code reaches.
    /// </summary>
    public static PlanetStyleController Instance;

    [SerializeField]
    private SpriteRenderer skyBase, skyTop;
    [SerializeField]
    private Transform backgroundContainer;

    private IEnumerator gyroscopeSkyColorEffectThread;
    private IEnumerator chordEffectThread;
    private IEnumerator keyEffectThread;

    /// <summary>
    /// Sky top color for each single-letter tone key. The fades look up the same key here and in
    /// skyBaseColorWithKey, so both tables need matching keys or the lookup throws
    /// KeyNotFoundException.
    /// </summary>
    private Dictionary<string, Color32> skyTopColorWithKey = new Dictionary<string, Color32>()
    {
        { "O", new Color32(98, 179, 222, 255) },
        { "B", new Color32(255, 150, 133, 255) },
        { "C", new Color32(176, 119, 223, 255) },
        { "D", new Color32(115, 222, 187, 255) },
        { "E", new Color32(253, 128, 165, 255) },
        { "F", new Color32(148, 210, 110, 255) },
        { "G", new Color32(99, 124, 212, 255) },
    };
    /// <summary>
    /// StartGyroscopeSkyEffect draws its random key from this table's keys, so every key added here
    /// needs a matching entry in skyTopColorWithKey.
    /// </summary>
    private Dictionary<string, Color32> skyBaseColorWithKey = new Dictionary<string, Color32>()
    {
        { "O", new Color32(119, 207, 230, 255) },
        { "B", new Color32(249, 202, 176, 255) },
        { "C", new Color32(242, 130, 209, 255) },
        { "D", new Color32(147, 226, 188, 255) },
        { "E", new Color32(255, 213, 171, 255) },
        { "F", new Color32(255, 250, 216, 255) },
        { "G", new Color32(134, 202, 219, 255) },
    };
    private Dictionary<string, Color32> backgroundsColorWithKey = new Dictionary<string, Color32>()
    {
        { "O", new Color32(204, 118, 81, 255) },
        {"A", new Color32(141, 143, 151, 255) },
        { "B", new Color32(149, 63, 64, 255) },
        { "C", new Color32(97, 56, 116, 255) },
        { "D", new Color32(187, 163, 99, 255) },
        { "E", new Color32(169, 178, 105, 255) },
        { "F", new Color32(103, 166, 106, 255) },
        { "G", new Color32(69, 124, 123, 255) },
    };
    /// <summary>
    /// Maps a chord root or quality to a one-character code. GetChordName joins the root's code and
    /// the quality's code, so "C#:min" becomes "RN". "C:maj" becomes "C" because "maj" is turned
    /// into the empty-string entry, which maps to nothing.
    /// </summary>
    private Dictionary<string, string> chordDictionary = new Dictionary<string, string>()
    {
        { string.Empty, string.Empty },
        { "A", "A" },
        { "B", "B" },
        { "C", "C" },
        { "D", "D" },
        { "E", "E" },
        { "F", "F" },
        { "G", "G" },
        { "A#", "Q" },
        { "B#", "W" },
        { "C#", "R" },
        { "D#", "T" },
        { "E#", "Y" },
        { "F#", "U" },
        { "G#", "O" },
        { "Ab", "S" },
        { "Bb", "H" },
        { "Cb", "J" },
        { "Db", "K" },
        { "Eb", "L" },
        { "Fb", "Z" },
        { "Gb", "X" },
        { "min", "N" },
        { "dim", "V" },
        { "maj7", "2" },
        { "min7", "3" },
        { "dim7", "4" },
    };
    /// <summary>
    /// Each key is an artist name as normalized by StringFormatter, then a colon, then the first
    /// character of the song key; each value is the building id passed to UpdateBuildingMap.
    /// </summary>
    private Dictionary<string, int> specialCharacterDictionary = new Dictionary<string, int>()
    {
        { "lady_gaga:G", 1 },
        { "kiss:C", 2 },
        { "michael_jackson:D", 3 },
        { "elvis_presley:D", 4 },
        { "madonna:C", 5 },
        { "avril_lavigne:F", 6 },
        { "john_lennon:C", 7 },
        { "phantom:B", 8 },
    };

    /// <summary>
    /// Index in currentChordList of the chord whose end time is being waited on; -1 until a chord
    /// effect first runs.
    /// </summary>
    private int currentChordIndex = -1;
    private float startTime = -1;

    /// <summary>
    /// Building ids already placed by StartCharacterEffect, so each special building is added at
    /// most once while this controller lives.
    /// </summary>
    private List<int> existSpecialCharacters = new List<int>();
    private string currentChord = string.Empty,
                   currentKey;
    private string currentGyroscopeKey;
    private string currentColorTone = "O";

    /// <summary>
    /// Playback time in seconds computed on the last chord step; OnApplicationPause compares
    /// against it to measure time lost while paused.
    /// </summary>
    private float currentTime;
    /// <summary>
    /// Seconds subtracted from elapsed real time so chord timing stays aligned after pauses; reset
    /// to 0 whenever a chord effect starts.
    /// </summary>
    private float delay;

    private float chordChangeInterval = 0.02f;
    /// <summary>
    /// Total seconds for the label's shrink and grow; with the 0.02 interval each half takes 0.2 *
    /// 0.5 / 0.02 = 5 steps.
    /// </summary>
    private float chordChangeDuration = 0.2f;

    private bool isPlayChordEffecy,
                 isPlayKeyEffect,
                 isChordChanging;

    private List<Chord> currentChordList;

    private Stack<Transform> bgs = new Stack<Transform>();
    private string[] backgroundNames = new string[] { "BGBuildingCell01", "BGBuildingCell02", "BGBuildingCell03" };
    private string[] stickerNames = new string[] { "image_planet_sticker_1", "image_planet_sticker_2", "image_planet_sticker_3", "image_planet_sticker_4", "image_planet_sticker_5" };

    /// <summary>
    /// Handlers are removed again in OnDisable, so a disabled controller ignores song analyzed and
    /// stop events.
    /// </summary>
    private void OnEnable()
    {
        MusicPlayerNew.OnSongAnalyzed += StartPlanetEffect;
        MusicPlayerNew.OnSongStop += StopEffect;
    }

    private void OnDisable()
    {
        MusicPlayerNew.OnSongAnalyzed -= StartPlanetEffect;
        MusicPlayerNew.OnSongStop -= StopEffect;
    }

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Stops any running chord effect first, then restarts from the music player's current song;
    /// with no current song the effect simply stays stopped.
    /// </summary>
    public void StartPlanetEffect()
    {
        StopEffect();
        DalriTra.Song songInfo = MusicPlayerNew.Instance.CurrentSong;
        if (songInfo == null)
        {
            return;
        }
        StartEffect(songInfo);
    }

    void Start()
    {

    }

    public void PlayMusic(string name, string artist, string album)
    {
        // The request completes later; GetResult receives the reply and starts the effect from it.
        MusicIdentify.SendMusicIdentifyRequest(name, artist, album, new FunctionResult(GetResult));
    }

    /// <summary>
    /// Expects the table's "result" entry to hold JSON with a "chord" text and a "key" string, and
    /// passes the parsed chords on to StartEffect.
    /// </summary>
    private void GetResult(Hashtable table)
    {
        string result = table["result"].ToString();
        JSONNode data = JSON.Parse(result);

        string chordText = (string)data["chord"];
        // Splits on both Windows and Unix line endings; blank lines survive the split and are
        // dropped by the field-count check below.
        string[] chordGroup = chordText.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);
        List<Chord> chordsList = new List<Chord>();
        for (int i = 0; i < chordGroup.Length; i++)
        {
            // Each line is semicolon-separated. Lines with fewer than four fields are skipped.
            // Otherwise the first field is parsed as a byte (above 255 throws), the second is the
            // chord name and the third and fourth are floats. The floats are parsed with the
            // invariant culture, so "1.5" reads the same on every device locale.
            string[] pitch = chordGroup[i].Split(';');
            if (pitch.Length >= 4)
            {
                chordsList.Add(new Chord(Byte.Parse(pitch[0]), pitch[1], float.Parse(pitch[2], CultureInfo.InvariantCulture), float.Parse(pitch[3], CultureInfo.InvariantCulture)));
            }
        }


        // 2. key
        string key = (string)data["key"];
        StartEffect(key, chordsList);
    }

    /// <summary>
    /// Looks up the normalized artist plus the key's first character, e.g. artist "Jo's Band" with
    /// key "Cm" gives "jos_band:C"; an empty key throws. On a match that building is added once.
    /// Otherwise there is a 1 in 250 chance of adding building 9, or building 10 with a further 1
    /// in 4 chance, each at most once.
    /// </summary>
    public void StartCharacterEffect(string artistName, string key)
    {
        string characterKey = StringFormatter(artistName) + ":" + key[0];
        if (specialCharacterDictionary.ContainsKey(characterKey))
        {
            int buildingId = specialCharacterDictionary[characterKey];
            if (!existSpecialCharacters.Contains(buildingId))
            {
                PlanetController.Instance.UpdateBuildingMap(0, false, buildingId);
                existSpecialCharacters.Add(buildingId);
            }
        }
        else
        {
            if (UnityEngine.Random.Range(0, 250) == 0)
            {
                int buildingId = 9;
                if (UnityEngine.Random.Range(0, 4) == 0)
                    buildingId = 10;

                if (!existSpecialCharacters.Contains(buildingId))
                {
                    PlanetController.Instance.UpdateBuildingMap(0, false, buildingId);
                    existSpecialCharacters.Add(buildingId);
                }
            }

        }
    }

    private string StringFormatter(string s)
    {
        // Spaces become underscores, apostrophes are removed, then the result is lowercased.
        return s.Replace(" ", "_").Replace("'", string.Empty).ToLower();
    }

    /// <summary>
    /// Besides starting the chords, shows "artist - name" in the information bar only when both are
    /// non-empty and the timer is in sleeping mode. Duration is divided by 1000 and truncated, e.g.
    /// 215000 gives 215.
    /// </summary>
    public void StartEffect(Song songInfo)
    {
        StartEffect(songInfo.key, songInfo.chords);

        if (!string.IsNullOrEmpty(songInfo.name) &&
            !string.IsNullOrEmpty(songInfo.artist) &&
            Timer.Instance.IsSleepingMode )
        {
            DisplayInformation(songInfo.artist + " - " + songInfo.name, (int) (songInfo.duration / 1000f));
        }
    }

    /// <summary>
    /// Does nothing when the chord list is null or empty or there is no current base building.
    /// </summary>
    public void StartEffect(string key, List<Chord> chordList)
    {
        if (chordList != null && chordList.Count > 0 && PlanetController.Instance.CurrentBaseBuilding != null)
        {
            PlanetController.Instance.CurrentBaseBuilding.SetMusicOn();

            // Stops the previous chord coroutine, so two runs never advance the shared chord index
            // together.
            if (isPlayChordEffecy)
            {
                StopCoroutine(chordEffectThread);
            }
            currentChordList = chordList;
            isPlayChordEffecy = true;
            // Chord end times are measured from this moment, so they are relative to the start of
            // the effect.
            startTime = Time.realtimeSinceStartup;
            delay = 0;
            currentChord = string.Empty;
            chordEffectThread = ChordEffect();
            StartCoroutine(chordEffectThread);
        }
    }

    /// <summary>
    /// Chooses a random key other than the current gyroscope key, so with more than one palette
    /// every call changes the sky. It then restarts the fade from the sprites' current colors.
    /// </summary>
    public void StartGyroscopeSkyEffect()
    {
        if (gyroscopeSkyColorEffectThread != null)
        {
            StopCoroutine(gyroscopeSkyColorEffectThread);
        }
        var keys = skyBaseColorWithKey.Keys.Select(x => x).Where(x => x != currentGyroscopeKey).ToArray();
        gyroscopeSkyColorEffectThread = GyroscopeSkyColorEffect(keys[UnityEngine.Random.Range(0, keys.Length)]);
        StartCoroutine(gyroscopeSkyColorEffectThread);
    }
    /// <summary>
    /// Records the chosen key before fading. With changedDuration at 0 the loop body never runs, so
    /// StopGyroscopeSkyColorEffect sets the target colors at once.
    /// </summary>
    private IEnumerator GyroscopeSkyColorEffect(string key)
    {
        float countTime = 0;
        Color32 topFrom = skyTop.color;
        Color32 topTo = skyTopColorWithKey[key];
        Color32 baseFrom = skyBase.color;
        Color32 baseTo = skyBaseColorWithKey[key];

        Debug.Log(baseFrom + " to " + baseTo);
        currentGyroscopeKey = key;

        float progress = 0;

        float changedDuration = 0;

        while (countTime < changedDuration)
        {
            countTime += changePeriod;
            yield return new WaitForSeconds(changePeriod);
            progress = countTime / changedDuration;

            skyTop.color = Color32.Lerp(topFrom, topTo, progress);
            skyBase.color = Color32.Lerp(baseFrom, baseTo, progress);
        }
        StopGyroscopeSkyColorEffect(key);
    }
    /// <summary>
    /// Clears the field before stopping, so StartGyroscopeSkyEffect sees no running coroutine next
    /// time.
    /// </summary>
    private void StopGyroscopeSkyColorEffect(string key)
    {
        skyTop.color = skyTopColorWithKey[key];
        skyBase.color = skyBaseColorWithKey[key];
        var temp = gyroscopeSkyColorEffectThread;
        gyroscopeSkyColorEffectThread = null;
        StopCoroutine(temp);
    }

    /// <summary>
    /// Skipped in sleeping mode; otherwise shows the localized planet-key text for 30. The key must
    /// exist in KeyLocalizationPair or the lookup throws.
    /// </summary>
    public void GenerateInformation(string key)
    {
        if (Timer.Instance.IsSleepingMode)
        {
            return;
        }
        InformationBarController.Instance.Play(DataCenter.Instance.KeyLocalizationPair[key].PlanetKey, 30);
    }

    public void DisplayInformation(string info, int length)
    {
        InformationBarController.Instance.Play(info, length);
    }

    /// <summary>
    /// Acts only while a chord effect runs: stops it, clears the flag and switches the base
    /// building's music state off.
    /// </summary>
    public void StopEffect()
    {
        if (isPlayChordEffecy)
        {
            StopCoroutine(chordEffectThread);
            isPlayChordEffecy = false;
            PlanetController.Instance.CurrentBaseBuilding.SetMusicOff();
        }
    }

    /// <summary>
    /// Returns the first character as a string, e.g. "C#" gives "C"; an empty string throws
    /// IndexOutOfRangeException.
    /// </summary>
    public static string KeyConvertor(string key)
    {
        key.Replace(" ", string.Empty);
        return key[0].ToString();
    }

    /// <summary>
    /// Fades both sky sprites from their current colors to the key's palette. Progress is countTime
    /// / changedTime, reaching 1 after about 50 steps of 0.04 s. StopKeyEffect then snaps to the
    /// exact target colors.
    /// </summary>
    private IEnumerator SkyColorEffect(string key)
    {
        float countTime = 0;
        Color32 topFrom = skyTop.color;
        Color32 topTo = skyTopColorWithKey[key];
        Color32 baseFrom = skyBase.color;
        Color32 baseTo = skyBaseColorWithKey[key];

        currentColorTone = key;
        float progress = 0;

        while (countTime < changedTime)
        {
            countTime += changePeriod;
            yield return new WaitForSeconds(changePeriod);
            progress = countTime / changedTime;

            skyTop.color = Color32.Lerp(topFrom, topTo, progress);
            skyBase.color = Color32.Lerp(baseFrom, baseTo, progress);
        }
        StopKeyEffect(key);
    }
    /// <summary>
    /// Assigns the exact palette colors so the last lerp step's rounding does not remain, and marks
    /// the key effect finished.
    /// </summary>
    private void StopKeyEffect(string key)
    {
        skyTop.color = skyTopColorWithKey[key];
        skyBase.color = skyBaseColorWithKey[key];
        isPlayKeyEffect = false;
        StopCoroutine(keyEffectThread);
    }

    /// <summary>
    /// Polls every changePeriod. When playback time passes the current chord's toTime, it advances
    /// one chord and, if the name differs, animates the label to the new abbreviation. E.g. chord 0
    /// ends at 1.2 s; at 1.24 s the index becomes 1. It advances at most one chord per poll and
    /// ends when the index reaches the last chord.
    /// </summary>
    private IEnumerator ChordEffect()
    {
        currentChordIndex = 0;
        while (currentChordIndex < currentChordList.Count - 1)
        {
            yield return new WaitForSeconds(changePeriod);
            // E.g. 10 s since start with a 1.5 s pause delay gives 8.5 s of playback.
            currentTime = Time.realtimeSinceStartup - startTime - delay;
            if (currentTime > currentChordList[currentChordIndex].toTime)
            {
                currentChordIndex++;


                string chord = currentChordList[currentChordIndex].name;

                // Consecutive identical chord names leave the label untouched.
                if (chord != currentChord)
                {
                    currentChord = chord;
                    chordChangeThread = ChangeChord(GetChordName(chord));
                    isChordChanging = true;

                    StartCoroutine(chordChangeThread);

                }
            }

        }

        // Music state is switched off only when the base building level is above 0.
        if (GameSave.BaseBuildingLevel > 0)
        {
            PlanetController.Instance.CurrentBaseBuilding.SetMusicOff();
        }
        isPlayChordEffecy = false;
        StopCoroutine(chordEffectThread);
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            // On resume, adds the time spent paused (since the last chord step) to the delay, so
            // chord timing does not jump ahead.
            delay = Time.realtimeSinceStartup - startTime - currentTime;
        }
    }

    /// <summary>
    /// Latest ChangeChord coroutine started by ChordEffect.
    /// </summary>
    private IEnumerator chordChangeThread;

    /// <summary>
    /// Shrinks the label from (step-1)/step down to 0, sets the text, then grows it from 1/step up
    /// to 1. With defaults that is 5 steps each way at 0.02 s, about 0.2 s in total. Scaling goes
    /// through BaseBuilding.Instance and is skipped when there is none. The text is set through
    /// PlanetController's current base building.
    /// </summary>
    private IEnumerator ChangeChord(string text)
    {
        Transform chordTransform = PlanetController.Instance.CurrentBaseBuilding.chordTextObject.transform;
        var step = (int)(chordChangeDuration * 0.5f / chordChangeInterval);

        for (var i = 1; i <= step; ++i)
        {
            yield return new WaitForSeconds(chordChangeInterval);
            if (BaseBuilding.Instance)
            {
                BaseBuilding.Instance.chordTextObject.transform.localScale = Vector3.one * (step - i) / step;
            }
        }

        PlanetController.Instance.CurrentBaseBuilding.chordText.text = text;

        for (var i = 1; i <= step; ++i)
        {
            yield return new WaitForSeconds(chordChangeInterval);
            if (BaseBuilding.Instance)
            {
                BaseBuilding.Instance.chordTextObject.transform.localScale = Vector3.one * i / step;
            }
        }

        StopCoroutine(chordChangeThread);
        isChordChanging = false;
    }

    /// <summary>
    /// Expects "root:quality". A name without exactly one colon, or with an unknown root or
    /// quality, yields an empty string. "maj" counts as no quality.
    /// </summary>
    private string GetChordName(string name)
    {
        string[] chordFeatures = name.Split(':');
        if (chordFeatures.Length != 2)
        {
            return string.Empty;
        }

        string second = (chordFeatures[1].Equals("maj")) ? string.Empty : chordFeatures[1];

        if (chordDictionary.ContainsKey(chordFeatures[0]) && chordDictionary.ContainsKey(second))
        {
            return chordDictionary[chordFeatures[0]] + chordDictionary[second];
        }
        else
        {
            Debug.Log("No related data");
        }
        return string.Empty;
    }

    /// <summary>
    /// Clears currentKey and fades the sky to the "O" palette over changedTime, replacing any key
    /// fade still running.
    /// </summary>
    public void SetSkyColorToDefault()
    {
        currentKey = string.Empty;
        isPlayKeyEffect = true;
        if (keyEffectThread != null)
        {
            StopCoroutine(keyEffectThread);
        }
        keyEffectThread = SkyColorEffect("O");
        StartCoroutine(keyEffectThread);
    }
}
