/*
 * Table cell that shows one song row of the music player. SetRowNumber binds the cell to a row
 * index, fills title, artist, time and key, highlights the playing row, and shows cached or
 * default album art. For device songs it asks PGMPPlayerBridge for album art, and GetAlbumArtwork
 * decodes the returned packet and caches the sprite on the Song. A coroutine fills a circular
 * progress bar once a second while the current song plays. It starts on enable for the current row
 * and stops on disable or when a song stops. Buttons select the song or open its cross-promotion
 * link.
 */
using DalriTra;
using CalviNor;
using System;
using System.Collections;
using System.Collections.Generic;
using Tacticsoft;
using UnityEngine;
using UnityEngine.UI;

public class MusicPlayerViewCell : TableViewCell
{

    public Text txtTitle;
    public Text txtArtist;
    public Text txtTime;
    public Text txtKeyOf;
    public Text txtKey;
    public Button btnCell;
    public Image imgCell;
    public Image circleProgressBar;
    public Image imgPlaying;
    public Image imgAlbumArt;
    public Button CrossPromotionButton;

    /// <summary>
    /// Handle to the running progress coroutine so it can be stopped before a restart.
    /// </summary>
    IEnumerator progressThread;

    /// <summary>
    /// -1 until SetRowNumber binds a row that has a song.
    /// </summary>
    int _rowNumber = -1;
    /// <summary>
    /// True when the bound row is the player's current index, whether or not audio is playing.
    /// OnEnable reads it.
    /// </summary>
    bool willShowProgressBar;
    protected string crossPromotionPath = string.Empty;

    bool isLoadingAlbumArt;

    #region MonoBehaviour functions

    void Start()
    {
        // Unsubscribed in OnDestroy so destroyed cells stop receiving song-stop events.
        MusicPlayerNew.OnSongStop += StopUpdateProgressBar;
    }

    void OnDestroy()
    {
        MusicPlayerNew.OnSongStop -= StopUpdateProgressBar;
    }

    void OnEnable()
    {
        if (!MusicPlayerNew.Instance)
        {
            return;
        }

        // The progress bar starts only when GameSave.Music is 1, the value SelectSong sets.
        if (willShowProgressBar && GameSave.Music == 1)
        {
            StartUpdateProgressBar();
        }
    }

    void OnDisable()
    {
        StopUpdateProgressBar();
    }

    #endregion

    #region DalriTra functions

    /// <summary>
    /// The song is looked up again on each access, so it follows the current list.
    /// </summary>
    public Song song
    {
        get { return MusicPlayerNew.Instance.GetSongAtIndex(_rowNumber); }
    }

    #endregion


    #region Table view

    public override void SetRowNumber(int rowNumber)
    {
        // When the player is unavailable or the index has no song, the cell keeps its previous
        // content and row number.
        if (!MusicPlayerNew.Instance || !MusicPlayerNew.Instance.enabled)
        {
            return;  
        }

        Song song = MusicPlayerNew.Instance.GetSongAtIndex(rowNumber);
        if (song == null)
        {
            return;
        }

        _rowNumber = rowNumber;
        txtTitle.text = song.name;
        txtArtist.text = song.artist;
        txtTime.text = song.displayDuration;
        string key = song.key;
        // Song constructors start key as "Unknown", so songs never given a key hide the key label.
        if (string.IsNullOrEmpty(key) || key == "NA" || key == "Unknown")
        {
            txtKeyOf.gameObject.SetActive(false);
        }
        else
        {
            txtKeyOf.gameObject.SetActive(true);
            txtKey.text = key;
        }

        willShowProgressBar = (MusicPlayerNew.Instance.SongIndex == rowNumber);

        if (MusicPlayerNew.Instance.SongIndex == rowNumber && MusicPlayerNew.Instance.audioIsPlaying())
        {
            imgCell.sprite = MusicPlayerPopUp.instance.SongBgSprite[1];
            imgPlaying.gameObject.SetActive(true);
        }
        else
        {
            imgCell.sprite = MusicPlayerPopUp.instance.SongBgSprite[0];
            imgPlaying.gameObject.SetActive(false);
        }

        if (song.albumArt != null)
        {
            imgAlbumArt.sprite = song.albumArt;
        }
        else
        {
            imgAlbumArt.sprite = MusicPlayerPopUp.instance.defaultAlbumArt;
        }

        // Art is requested only for rows past the built-in default songs, with none cached, while
        // the popup allows loading and no memory warning has been received.
        if (MusicPlayerPopUp.instance.ShouldLoadAlbumArt && _rowNumber >= MusicPlayerNew.Instance.DefaultSongs.Length && song.albumArt == null && !AppDataManager.DidReceieveMemoryWaring)
        {
            RequestForAlbumArt();
        }

        // An empty path or the marker "na" hides the button.
        bool activeCrossPromotion = !string.IsNullOrEmpty(song.crossPromotionPath) && song.crossPromotionPath != "na";
        CrossPromotionButton.gameObject.SetActive(activeCrossPromotion);
        if (activeCrossPromotion)
        {
            crossPromotionPath = song.crossPromotionPath;

            CrossPromotionButton.image.sprite = SpriteDicCenter.Instance.AlbumArt.GetSpriteByName("btn_musicplayer_Android");
            CrossPromotionButton.image.SetNativeSize();
        }
    }

    private void RequestForAlbumArt()
    {
        // Skips the request if one is in flight or the shown sprite is already named after this
        // row, which GetAlbumArtwork does.
        if (this.isLoadingAlbumArt || this.imgAlbumArt.sprite.name == this._rowNumber.ToString())
        {
            return;
        }

        isLoadingAlbumArt = true;

        PGMPPlayerBridge.Instance.GetAlbumArtByID(song.id, this.gameObject.name);
    }

    public void GetAlbumArtwork(string resultPacket)
    {
        try
        {
            // Expects "width|||height|||base64 image", e.g. "128|||128|||…". Any parse or decode
            // error falls to the catch below.
            string[] resultVariables = resultPacket.Split(new string[]{"|||"}, System.StringSplitOptions.None);
            int width = int.Parse(resultVariables[0]);
            int height = int.Parse(resultVariables[1]);
            string texture2DString = resultVariables[2];

            byte[] imageBytes = Convert.FromBase64String(texture2DString);

            // LoadImage replaces the 128x128 placeholder size with the decoded image's size. The
            // sprite then uses the packet's width and height with a bottom-left pivot.
            Texture2D texture = new Texture2D(128, 128, Tools.GetSupportedTextureFormat(), false);
            texture.LoadImage(imageBytes);
            imgAlbumArt.sprite = Sprite.Create(texture, new Rect(0, 0, width, height), Vector2.zero);
            imgAlbumArt.sprite.name = _rowNumber.ToString();
            isLoadingAlbumArt = false;
            // Caching on the Song lets SetRowNumber reuse the art when the row is bound again.
            song.albumArt = this.imgAlbumArt.sprite;
        }
        catch(System.Exception exception)
        {
            Debug.LogError(exception.GetType().ToString() + "\n" + exception.Message);
            // Clearing the flag on failure lets a later bind request the art again.
            isLoadingAlbumArt = false;
        }
    }
    #endregion

    #region Progress Bar
    void StartUpdateProgressBar()
    {
        circleProgressBar.gameObject.SetActive(true);
        try
        {
            // Stopping the previous coroutine keeps at most one running per cell.
            if (progressThread != null)
            {
                StopCoroutine(progressThread);
            }
            progressThread = updateProgressBarByTime();
            StartCoroutine(progressThread);
        }
        catch (Exception exception)
        {
            Debug.Log(exception.GetType() + ": " + exception.ToString());
        }
    }

    void StopUpdateProgressBar()
    {
        // The bar is emptied but its GameObject stays active.
        circleProgressBar.fillAmount = 0;
        if (progressThread != null)
        {
            StopCoroutine(progressThread);
        }
    }

    IEnumerator updateProgressBarByTime()
    {
        // The duration is read once. The loop runs at least once, then repeats each second while
        // audio plays, with fill set to audio time divided by that duration.
        Song currentSong = MusicPlayerNew.Instance.CurrentSong;
        if (currentSong == null)
        {
            yield break;
        }
        var songDuration = currentSong.duration;

        do
        {
            if (MusicPlayerNew.Instance.audioIsPlaying())
            {
                circleProgressBar.fillAmount = MusicPlayerNew.Instance.getAudioTime() / songDuration;
            }
            yield return new WaitForSeconds(1);
        }
        while(MusicPlayerNew.Instance.audioIsPlaying());
    }

    #endregion

    public void SelectSong()
    {
        // The music flag is set before the popup selects the row and closes.
        GameSave.Music = 1;
        MusicPlayerPopUp.instance.SelectSong(_rowNumber);
        MusicPlayerPopUp.instance.CloseThisPopup();
    }

    public void GoToStore()
    {
        // Opens the path stored by SetRowNumber when the cross-promotion button was shown.
        Application.OpenURL(crossPromotionPath);
    }
}
