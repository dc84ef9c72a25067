/*
 * Runs a scripted tutorial as a state machine. The state indexes messageKey; ShowMessage sets it
 * and plays the message animation, and SetText, EndOfMessage and EndOfDissolve choose the next
 * step from it. The steps highlight the music player button, then the first song cell's play
 * button, show a sky-colour message, run a tap-on-the-beat exercise tracked by markers, and end
 * with a note before starting the game. A highlight rectangle and an arrow sit over each target,
 * and the overlay button passes the click on to it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DalriTra;
using CalviNor;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TapWithBeatTutorial : SimpleTutorialEntry
{
    /// <summary>
    /// Holds the most recently awakened instance.
    /// </summary>
    public static TapWithBeatTutorial Instance;

    [SerializeField]
    protected RectTransform highlightTransform;
    [SerializeField]
    protected Vector2 highlightTransformSizeOffset;

    [SerializeField]
    protected RectTransform arrow;
    [SerializeField]
    protected MoveAnimation arrowAnimation;

    [SerializeField]
    Button myHighlightButton;

    RectTransform musicPlayerButton;
    ImageDissolve musicPlayerButtonAnimation;

    [SerializeField]
    Localize localizeText;
    [SerializeField]
    Image lockScreen;

    [SerializeField]
    GameObject tapCountObject;
    [SerializeField]
    TapCountAnimation[] tapCountImages;
    [SerializeField]
    Localize tapCountHits;

    int state;
    Button playButton;

    bool isCompleted;
    readonly string[] messageKey = new[] { "txt_tutor_open_player", "txt_tutor_choose_song", "txt_tutor_skycolor", "txt_tutor_tap_hint_1", "txt_tutor_tap_hint_2", "txt_tutor_congrat", "txt_tutor_note" };

    /// <summary>
    /// Added to every highlight size on top of the target's own size.
    /// </summary>
    Vector2 buttonOffset = new Vector2(10f, 10f);




    /// <summary>
    /// Read only by the RectTransform overload of SetButton. DelayToGetCell zeroes both, so the
    /// music player's offsets do not carry over.
    /// </summary>
    public Vector2 HighlightCenterOffset { get; set; }
    public Vector2 HighlightSizeOffset { get; set; }


    void SetButton(RectTransform buttonTransform, UnityAction callback)
    {
        highlightTransform.gameObject.SetActive(true);
        highlightTransform.position = buttonTransform.position;
        highlightTransform.anchoredPosition += HighlightCenterOffset;
        // For the music player, buttonOffset (10, 10) plus HighlightSizeOffset (-12, -12) makes
        // the highlight 2 units smaller than the button on each axis.
        highlightTransform.SetSize(buttonTransform.GetSize() + buttonOffset + HighlightSizeOffset);
        // Listeners are replaced, so the overlay button only runs the latest step's callback.
        myHighlightButton.onClick.RemoveAllListeners();
        myHighlightButton.onClick.AddListener(callback);

        arrow.gameObject.SetActive(true);
        arrowAnimation.Reset();
        arrow.position = buttonTransform.position;
        // Raises the arrow by half the target's height from its centre.
        arrow.localPosition += new Vector3(0, buttonTransform.GetHeight() / 2);
        arrowAnimation.Play();

    }

    void SetButton(Button button)
    {
        RectTransform buttonTransform = button.GetComponent<RectTransform>();
        highlightTransform.gameObject.SetActive(true);
        highlightTransform.position = buttonTransform.position;
        highlightTransform.SetSize(buttonTransform.GetSize() + buttonOffset);
        myHighlightButton.onClick.RemoveAllListeners();
        // This overload uses no offsets and simply forwards the click to the real button.
        myHighlightButton.onClick.AddListener(() =>
        {
            button.onClick.Invoke();
        });

        arrow.gameObject.SetActive(true);
        arrowAnimation.Reset();
        arrow.position = buttonTransform.position;
        arrow.localPosition += new Vector3(0, buttonTransform.GetHeight() / 2);
        arrowAnimation.Play();
    }

    void HideArrow()
    {
        highlightTransform.gameObject.SetActive(false);
        arrow.gameObject.SetActive(false);
    }

    void Awake()
    {
        Instance = this;

        // Looked up by object name, so a GameObject named MusicPlayer with both a RectTransform
        // and an ImageDissolve must exist when this awakes.
        musicPlayerButton = GameObject.Find("MusicPlayer").GetComponent<RectTransform>();
        musicPlayerButtonAnimation = GameObject.Find("MusicPlayer").GetComponent<ImageDissolve>();
    }


    void OnEnable()
    {
        GameSave.IsTutorialStarted = true;

        // Plays the music player's dissolve. Its one-shot callback then places the highlight while
        // message 0 runs.
        ShowButton();

        lockScreen.enabled = true;


        ShowMessage(0);
    }


    void ShowMessage(int i)
    {
        // Set before the crossfade so that SetText reads the new key.
        state = i;
        tutorialAnimator.CrossFade("ShowMessage", 0);
    }

    public void SetText()
    {
        localizeText.key = messageKey[state];
        localizeText.OnLocalize();
    }

    public void EndOfMessage()
    {

        // States 2, 3, 4 and 6 dissolve on their own. States 0 and 1 wait for a click on the
        // highlighted button to start the dissolve. State 5 does neither here.
        switch (state)
        {
            case 2:
                tutorialAnimator.CrossFade("MessageDissolve", 0);
                break;
            case 3:
                tutorialAnimator.CrossFade("MessageDissolve", 0);
                break;
            case 4:
                tutorialAnimator.CrossFade("MessageDissolve", 0);
                break;
            case 6:
                tutorialAnimator.CrossFade("MessageDissolve", 0);
                break;
        }
    }

    public void EndOfDissolve()
    {
        switch (state)
        {
            case 0:
                MethodVoid callback = () =>
                {
                    MusicPlayerNew.Instance.RefreshSongList();
                    TopPanelController.Instance.ClickEventForPopUp(4);
                    ShowPlayButton();
                    ShowMessage(1);
                };

                // Versions 23 and up go through the permission popup, which is given the same
                // callback; lower versions continue at once.
                if ((PluginWrapper.getAndroidOSVersion() >= 23))
                    PopupManager.Instance.ShowMusicLibraryPermissionPopup(callback, false);
                else
                    callback();
                break;
            case 1:
                ShowMessage(2);
                break;
            case 2:
                // Starts the beat exercise with a combo of zero. The state stays 2 until
                // ChangeTapCountHits moves it on.
                tutorialAnimator.CrossFade("TapCountMessage", 0);
                TapWithBeat.instance.Combo = 0;
                TapWithBeat.instance.StartTutorial();
                break;
            case 6:
                ShowUI();
                break;
        }
    }

    public void ChangeTapCountHits()
    {
        // Moves the state from 2 to 3, 4 and then 5, which show the two tap hints and then the
        // congratulation.
        state++;
        tapCountHits.key = messageKey[state];
        tapCountHits.OnLocalize();
    }

    public void UnlockInput()
    {
        lockScreen.enabled = false;
    }






    public void ShowButton()
    {
        musicPlayerButtonAnimation.callback = SetMusicPlayerButton;
        musicPlayerButtonAnimation.Play();
    }

    public void SetMusicPlayerButton()
    {
        HighlightCenterOffset = new Vector2(-2.7f, 7.5f);
        HighlightSizeOffset = new Vector2(-12f, -12);
        SetButton(musicPlayerButton, () =>
        {
            HideArrow();
            // Hides the button fully; the dissolve then leads to EndOfDissolve in state 0.
            musicPlayerButtonAnimation.SetAlpha(0);
            musicPlayerButton.gameObject.SetActive(false);
            tutorialAnimator.CrossFade("MessageDissolve", 0);
        });
    }

    public void ShowPlayButton()
    {
        StartCoroutine(DelayToGetCell());

    }


    /// <summary>
    /// Waits 1.8 s before each lookup, and looks again until the cell named MusicPlayerViewCell_0
    /// exists.
    /// </summary>
    IEnumerator DelayToGetCell()
    {
        playButton = null;
        while (playButton == null)
        {
            yield return new WaitForSeconds(1.8f);
            playButton = GameObject.Find("MusicPlayerViewCell_0")?.GetComponentInChildren<Button>();
        }
        if (playButton)
        {
            HighlightCenterOffset = Vector2.zero;
            HighlightSizeOffset = Vector2.zero;

            SetButton(playButton.GetComponent<RectTransform>(), () =>
            {
                // Presses the real play button, then dissolves message 1 and stops the sound
                // manager's audio.
                playButton.onClick.Invoke();
                HideArrow();
                tutorialAnimator.CrossFade("MessageDissolve", 0);
                SoundManager.Instance.Stop();
            });
        }
    }





    public void SetTapCount(int count)
    {
        if (isCompleted)
            return;
        // Ignored while the tap-count panel is hidden.
        if (!tapCountObject.activeSelf)
            return;

        // With 5 markers, a count of 3 lights markers 0 to 2 and turns off 3 and 4. A count of 5
        // or more lights all of them, marks completion and ends the exercise; later calls are
        // ignored.
        if (count >= tapCountImages.Length)
            isCompleted = true;

        count = Mathf.Min(count, tapCountImages.Length);
        
        int i = 0;
        for (; i < count; ++i)
        {
            tapCountImages[i].TurnOn();
        }

        for (; i < tapCountImages.Length; ++i) 
        {
            tapCountImages[i].TurnOff();
        }

        if (isCompleted)
            CompletedTutorial();
    }

    public void CompletedTutorial()
    {
        TapWithBeat.instance.StopTutorial();

        lockScreen.enabled = true;
        tutorialAnimator.CrossFade("TapCountMessageDissolve", 0);

        // TurnOff comes before Flash because TurnOff stops the fade-in and puts back the marker's
        // off colour and scale, which the flash then replaces.
        for (int i = 0; i < tapCountImages.Length; ++i)
        {
            tapCountImages[i].TurnOff();
            tapCountImages[i].Flash();
        }
    }

    public void EndOfTutorial()
    {

        for (int i = 0; i < tapCountImages.Length; ++i)
        {
            tapCountImages[i].StopFlash();
        }

        // Message 6 dissolves by itself in EndOfMessage, and its EndOfDissolve calls ShowUI.
        ShowMessage(6);
    }


    void ShowUI()
    {
        GameStartController.Instance.StartGame();
        GameStartController.Instance.ShowTopPanel();

        // Hides this entry one second after the game starts.
        StartCoroutine(NextTutorial());
    }


    IEnumerator NextTutorial()
    {
        yield return new WaitForSeconds(1);

        Hide();

    }


    void SetKey()
    {
        PlanetStyleController.Instance.StartEffect("B", new List<Chord>());
    }
}
