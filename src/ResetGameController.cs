/*
 * Runs the game-reset sequence as a queued item. ResetGame sets the save flags and enqueues the
 * scene's instance. When the queue starts it, a coroutine hides the menu and main UI, returns
 * planet and character to the base, optionally shows a congratulation, then brings in a rocket.
 * The rocket's callback shows the newspaper UI, whose confirm button completes the queue item and
 * loads the reset scene. An instance must have run Awake before ResetGame is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CalviNor;
using Spine.Unity;
using UnityEngine.SceneManagement;

public class ResetGameController : QueueObject
{
    [SerializeField]
    private Animation resetAnimation;

    [SerializeField]
    private Image imageBlock;

    /// <summary>
    /// Static so the choice made in ResetGame is still visible when the queue later runs the
    /// coroutine.
    /// </summary>
    public static bool IsEffectiveResetGame = false;

    private static ResetGameController instance;
    private RocketController rocketController;
    private ResetGameNews news;

    /// <summary>
    /// Called by the queue system: marks the item executing and enables imageBlock before the
    /// sequence starts.
    /// </summary>
    public override void QueueStart()
    {
        status = QueueStatus.Executing;
        imageBlock.enabled = true;
        StartCoroutine(ResetAnimation());
    }

    public override void QueueCompleted()
    {
        status = QueueStatus.Completed;
    }

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Entry point for other code; it uses the instance set in Awake.
    /// </summary>
    public static void ResetGame(bool isEffectiveReset)
    {
        GameSave.IsResetGame = true;

        IsEffectiveResetGame = isEffectiveReset;

        instance.StartAnimation();
    }

    void StartAnimation()
    {
        // Any UFO encounter is ended before the reset is queued.
        EncounterController.Instance.EndUFO();
        QueueSystem.AddQueueWithExecution(this);
    }

    /// <summary>
    /// Timing: return to base, wait 1 s, congratulation (effective reset only), wait 0.5 s, rocket.
    /// The banner stretches along the bottom edge with zero offsets, is raised 259 units and 150
    /// tall, and starts at zero scale for ScaleAnimation to grow.
    /// </summary>
    IEnumerator ResetAnimation()
    {
        MenuController.Instance.HideMenu();

        GameStartController.Instance.HideMainUI();

        PlanetController.Instance.SetBackToBaseBuilding();

        yield return new WaitForSeconds(1.0f);

        SpineAnimationController.Instance.SetBackToBase();

        if (IsEffectiveResetGame)
        {
            SpineAnimationController.Instance.Dance(2);
            ResetGameContentController.Instance.ShowOpenDeco();

            GameObject congretText = Instantiate(Resources.Load("Prefab/ResetGame/Congret")) as GameObject;
            RectTransform congretTran = congretText.GetComponent<RectTransform>();
            congretTran.SetParent(transform);
            congretTran.localScale = new Vector3(0f, 0f, 1f);
            congretTran.anchorMax = new Vector2(1f, 0f);
            congretTran.anchorMin = new Vector2(0f, 0f);
            congretTran.offsetMin = new Vector2(0f, 0f);
            congretTran.offsetMax = new Vector2(0f, 0f);
            congretTran.anchoredPosition3D = new Vector3(0f,259,0f);
            RectTransformUtil.SetHeight(congretTran, 150f);
            congretText.SetActive(true);
            congretText.GetComponent<ScaleAnimation>().Play();
        }
        yield return new WaitForSeconds(0.5f);

        GameObject rocket = Instantiate(Resources.Load("Prefab/ResetGame/RocketPrefab")) as GameObject;
        RectTransform rock = rocket.GetComponent<RectTransform>();
        rock.SetParent(transform);
        rock.anchoredPosition3D = Vector3.zero;
        rock.localScale = Vector3.one;
        rock.localEulerAngles = Vector3.zero;

        rocketController = rock.GetComponentInChildren<RocketController>();
        rocketController.Init();
        // The newspaper UI appears only through this callback, so the sequence continues only when
        // the rocket invokes it.
        rocketController.SetCallback(null, ShowUI);
        rocketController.GetIn();

    }

    /// <summary>
    /// Once the newspaper's dissolve finishes, the callback prepares a share screenshot and only
    /// then wires the confirm button, so confirm has no effect before that.
    /// </summary>
    void ShowUI()
    {
        GameObject newsObject = Instantiate(Resources.Load("Prefab/ResetGame/ResetGameUI")) as GameObject;
        newsObject.transform.SetParent(transform);
        newsObject.transform.localPosition = Vector3.zero;
        newsObject.transform.localScale = Vector3.one;

        ResetGameNews news = newsObject.GetComponent<ResetGameNews>();
        news.SetInformation(() =>
        {
            SocialNetworkWrapper.Instance.PrepareScreenShotForSharing(string.Empty, Localization.Get("txt_moment_new_branch"));
            news.ComfirmBtn.onClick.AddListener(OnResetGameButtonClicked);
        });

        resetAnimation.Play();
    }

    /// <summary>
    /// Completes the queue item before loading the scene and marks the game as not started.
    /// </summary>
    public void OnResetGameButtonClicked()
    {
        QueueCompleted();
        GameController.IsGameStart = false;

        SceneManager.LoadScene("ResetScene");
    }


}
