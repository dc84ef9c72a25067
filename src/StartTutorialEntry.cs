/*
 * Runs the opening tutorial step. It shows a welcome text chosen by GameSave.IsTutorial, filters
 * the planet-name field as the player types, and saves the name when the OK button is pressed.
 * Show plays movement and random fly-by sounds on the first tutorial index, and can start the game
 * straight away when the tutorial data asks for it. The public Set methods run game actions on
 * animation events.
 */
using System.Collections;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using CalviNor;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class StartTutorialEntry : SimpleTutorialEntry
{
    [SerializeField] private SkeletonGraphic mainCharacter;

    [SerializeField] private InputField nameInputField;
    [SerializeField] private Text nameMesh;
    [SerializeField] private GameObject blackScreen;

    [SerializeField] private Localize welcomeText;

    public static string KEY_START_GAME = "StartGame";

    void Start()
    {
        nameInputField.onValueChanged.AddListener((string value) =>
        {
            VerifyInput();
        });

        welcomeText.LocalizeByKey(GameSave.IsTutorial ? "txt_tutor_intro_0" : "txt_tutor_intro_0_reset");

    }

    void VerifyInput()
    {
        // Runs on each change. It removes every surrogate code unit, which covers all characters
        // outside the Basic Multilingual Plane, plus the symbols from U+2600 to U+27BF.
        nameInputField.text = Regex.Replace(nameInputField.text,
                @"\p{Cs}|\uD83C[\uDF00-\uDFFF]|\uD83D[\uDC00-\uDEFF]|\uD83E[\uDD10-\uDDC0]|[\u2600-\u27BF]", string.Empty);
    }

    public override void Show()
    {
        base.Show();
        if (TutorialManager.Instance.CurrentTutorialIndex == 0)
        {
            StartCoroutine(flyBySounds(Random.Range(4f, 7f)));
            SoundManager.Instance.Play("MovementSound", false);
        }

        string start = (string)tutorialData[KEY_START_GAME];
        if (!string.IsNullOrEmpty(start))
        {
            GameStartController.Instance.StartGame();
            GameStartController.Instance.ShowTopPanel();
        }
    }

    IEnumerator flyBySounds(float randTime)
    {
        // The wait is drawn once per Show, so every fly-by in a run uses the same 4 to 7 second
        // gap. The loop stops once GameSave.IsTutorial is false at its check.
        while (GameSave.IsTutorial)
        {
            // The integer Range excludes its max, so the sounds are FlyBy1 to FlyBy5.
            int random = UnityEngine.Random.Range(1, 6);
            yield return new WaitForSeconds(randTime);
            SoundManager.Instance.Play("FlyBy" + random, false);
        }
    }

    public override void ButtonOnClick()
    {
        if (targetButton.name == "InputFieldOKButton")
        {
            // An empty name returns here, so base.ButtonOnClick is not called.
            if (string.IsNullOrEmpty(nameInputField.text)) return;

            GameSave.PlanetName = nameInputField.text;
            blackScreen.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
        }

        base.ButtonOnClick();
    }

    void SetMainCharAnimation(string state)
    {
        mainCharacter.AnimationState.SetAnimation(0, state, true);
    }



    // Animation Event
    public void SetPlanetInit()
    {
        SpineAnimationController.Instance.SetMainCharacterDance();
    }


    // Animation Event : Set the planet start
    public void SetPlanetStart()
    {
        PlanetController.Instance.OpenMainBuilding();
    }


    // Animation Event
    public void SetShowUI()
    {
        GameStartController.Instance.ShowMainUI();
    }

    // Animation Event
    public void SetName()
    {
        nameMesh.text = string.Format("\"{0}\"", GameSave.PlanetName);
        SoundManager.Instance.Play("GolfClap", false);
    }
}
