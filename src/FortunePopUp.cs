/*
 * Runs a fortune-drawing popup. The player presses one of several disks and drags it upward;
 * releasing it high enough reveals that disk's effect. A good effect is then offered as a double
 * and a bad one as a skip, either free after a rewarded video or for two gems.
 * FortunePopUpEventListener forwards pointer down to OnDownCD, which records the start point, and
 * pointer up to OnClickCD, which judges the drag; Update moves the pressed disk in between. Disk
 * input is ignored until PlaySymbolAnimation has run, and the buttons, logging and GetDoubleOrSkip
 * all read chooseNum, which is set only by a successful draw.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using CalviNor;

public class FortunePopUp : SimplePopup
{
    /// <summary>
    /// Set in Awake; the event listeners reach the popup only through this field.
    /// </summary>
    public static FortunePopUp instance;

    [HideInInspector]
    public int[] DiskIconNumebr = new int[]{ 1,1,1};//訂順序
    /// <summary>
    /// Index of the disk last pressed; Update, the release handling and the success animation all
    /// use it.
    /// </summary>
    int MainIndex;
    public CanvasGroup[] LuckyCookie;
    public GameObject[] LuckyCookie_Symbol;
    public Image[] FortuneSymbol1;
    public Image[] FortuneSymbol2;
    public Image[] FortuneSymbol3;
    public RectTransform[] CD_Trans;
    public RectTransform doubleOrSkipForFreeTransform;
    public RectTransform payForDoubleOrSkipTransform;
    public RectTransform titleTransform;
    public RectTransform contentTransform;
    private IEnumerator coroutine;
    bool onDrag;
    /// <summary>
    /// Disk's anchored y when pressed: the lower limit while dragging and where the disk snaps back
    /// after a failed draw.
    /// </summary>
    float startPosition;
    /// <summary>
    /// Pointer's canvas-local y at the press, so the drag distance is measured from there.
    /// </summary>
    float clickStartPosition;
    /// <summary>
    /// A release counts as a draw once startingPoint plus the drag distance reaches this value,
    /// which means dragging at least 55 units.
    /// </summary>
    const float maxYLocation = 105f;
    const float startingPoint = 50f;

    public Canvas myCanvas;
    Vector2 pos;
    /// <summary>
    /// Pointer's vertical distance from the press point, updated each dragging frame and read again
    /// on release.
    /// </summary>
    float LocationYDif;

    public AnimationClip[] SuccesClick;

    public Image[] DiskIconImage;
    public Sprite[] DiskIconSprite;

    public Fortune fortune;

    public Image DiskGlow;
    public GameObject DoubleForFree;

    PopupParams doubleOrSkipPopupParam;

    List<int> ImageIndex;

    public static bool IsShowing
    {
        get { return instance != null && instance.gameObject.activeSelf; }
    }


    protected override void Awake()
    {
        instance = this;
    }



    void Start()
    {

        
        // Built once and reused for every video-result popup; its fields are overwritten for each
        // result.
        doubleOrSkipPopupParam = new PopupParams(PopupManager.GetPopupPrefab(PopupManager.PopupPrefab.SimplePopup));

        myCanvas = MainUIController.instance.MainCanvas;
    }

    void Update()
    {
        if (onDrag)
        {
            
            // Converts the screen mouse position into canvas-local coordinates so the drag
            // distance matches anchored positions.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(myCanvas.transform as RectTransform, Input.mousePosition, myCanvas.worldCamera, out pos);
            
            LocationYDif = pos.y - clickStartPosition;
            // The new y is startingPoint plus the drag distance, not the disk's own start:
            // dragging 30 up gives y = 80, and dragging 60 up gives 110, which is clamped to 105.
            CD_Trans[MainIndex].anchoredPosition3D = new Vector3(CD_Trans[MainIndex].anchoredPosition3D.x, LocationYDif + startingPoint, CD_Trans[MainIndex].anchoredPosition3D.z);
            if (CD_Trans[MainIndex].anchoredPosition3D.y >= maxYLocation)
                CD_Trans[MainIndex].anchoredPosition3D = new Vector3(CD_Trans[MainIndex].anchoredPosition3D.x, maxYLocation, CD_Trans[MainIndex].anchoredPosition3D.z);
            // The disk never goes below where it rested when pressed (startPosition, from OnDownCD).
            if (CD_Trans[MainIndex].anchoredPosition3D.y <= startPosition)
                CD_Trans[MainIndex].anchoredPosition3D = new Vector3(CD_Trans[MainIndex].anchoredPosition3D.x, startPosition, CD_Trans[MainIndex].anchoredPosition3D.z);

        }
    }

    /// <summary>
    /// Gates disk input: FadeIn clears it and PlaySymbolAnimation sets it.
    /// </summary>
    bool isFadedIn = false;
    public void FadeIn()
    {
        isFadedIn = false;
    }

    public void PlaySymbolAnimation()
    {
        isFadedIn = true;
        // Stops any earlier symbol loop so only one loop runs at a time.
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
            coroutine = null;
        }

        coroutine = UpdateSymbol();
        StartCoroutine(coroutine);
    }

    public override void Init(PopupParams parameters)
    {       
        DiskGlow.enabled = false;
    }

    public void CheckVideoAvail()
    {
        // The free button is shown only while the plugin reports a rewarded video as available.
        DoubleForFree.SetActive(PluginWrapper.Instance.IsVideoAvailable);
    }

    #region 與龍有關
    public void OnClickCD(int index)
    {
        if(!isFadedIn)
        {
            return;
        }
        // Dragging stops only when the release is reported for the same disk that was pressed.
        if (index == MainIndex)
            onDrag = false;

        // Press at canvas y 200 and release at 260: 60 + 50 = 110 >= 105, so it is a draw. A
        // 40-unit drag gives 90, and the disk snaps back.
        if (LocationYDif + startingPoint >= maxYLocation)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("Drawing index", index.ToString());
            PluginWrapper.Instance.LogFlurryEvent("fortune_drawing", param);

            DiskGlow.enabled = true;
            Debug.Log("Succes OnClickCD");
            
            // Sprite IDs are 1-based: disk ID 3 sets effect ID 3 and chooseNum 2.
            fortune.AssignedEffectId = DiskIconNumebr[index];
            chooseNum = DiskIconNumebr[index] - 1;
            
            GetComponent<Animation>().Play(SuccesClick[MainIndex].name);
            
            // The localized description is a format string, filled with the effect's value and the
            // localized name of the highest investment level.
            contentTransform.GetComponent<Text>().text =
                String.Format(Localization.Get(DataCenter.Instance.EventCardEffectList[chooseNum].Description),
                    DataCenter.Instance.EffectDictionary[fortune.AssignedEffectId].EffectValue,
                    Localization.Get("txt_investment_name_" + GameSave.HighestInvestmentLevel));

            if (DataCenter.Instance.EventCardEffectList[chooseNum].IsPositive)
            {
                titleTransform.GetComponent<Text>().text = Localization.Get("txt_congrat");
                doubleOrSkipForFreeTransform.GetComponent<Text>().text = Localization.Get("txt_double") + " " + Localization.Get("txt_forFree");
                payForDoubleOrSkipTransform.GetComponent<Text>().text = Localization.Get("txt_double");
            }
            else
            {
                titleTransform.GetComponent<Text>().text = Localization.Get("txt_oops");
                doubleOrSkipForFreeTransform.gameObject.GetComponent<Text>().text = Localization.Get("txt_skip") + " " + Localization.Get("txt_forFree");
                payForDoubleOrSkipTransform.gameObject.GetComponent<Text>().text = Localization.Get("txt_skip");
            }
        }
        else
        {

            // On a failed draw the disk returns to where it was pressed.
            CD_Trans[MainIndex].anchoredPosition3D = new Vector3(CD_Trans[MainIndex].anchoredPosition3D.x, startPosition, CD_Trans[MainIndex].anchoredPosition3D.z);

        }

    }

    public void OnDownCD(int index)
    {
        if (!isFadedIn)
        {
            return;
        }
        MainIndex = index;
        onDrag = true;
        startPosition = CD_Trans[MainIndex].anchoredPosition.y;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(myCanvas.transform as RectTransform, Input.mousePosition, myCanvas.worldCamera, out pos);
        clickStartPosition = pos.y;

    }

    public void AssignDiskIcon(int index, int SpriteID)
    {
        // SpriteID is 1-based, so ID 1 maps to DiskIconSprite[0].
        DiskIconImage[index].sprite = DiskIconSprite[SpriteID - 1];
        DiskIconNumebr[index] = SpriteID;
    }

    public void isDiskPositive()
    {
    }
    #endregion

    #region 按鈕
    public void Okay()
    {
        logFlurryEvent("fortune_accept_good", "fortune_accept_bad");
        fortune.GetReward(false);
        fortune.End();
    }
    public void Free()
    {
        Debug.Log("Doubling for free " + (EffectType)DataCenter.Instance.EffectDictionary[fortune.AssignedEffectId].EffectType);
        logFlurryEvent("fortune_double_free, " + (EffectType)DataCenter.Instance.EffectDictionary[fortune.AssignedEffectId].EffectType, "fortune_skip_free, " + (EffectType)DataCenter.Instance.EffectDictionary[fortune.AssignedEffectId].EffectType);

        // The result arrives later through the static rewardVideoCallback, which this popup claims
        // for rewardVideoResultCallback.
        PluginWrapper.Instance.ShowVideoAd();
        PluginWrapper.rewardVideoCallback = this.rewardVideoResultCallback;
    }

    /// <summary>
    /// On success, dismissing the info popup runs GetDoubleOrSkip, so the bonus comes only after
    /// the player closes it. On failure, dismissing does nothing further and dismissText keeps its
    /// last value.
    /// </summary>
    void rewardVideoResultCallback(bool success)
    {
        if (success)
        {
            doubleOrSkipPopupParam.title = "txt_reward";
            doubleOrSkipPopupParam.description = "txt_video_reward";
            doubleOrSkipPopupParam.dismissText = "txt_ok";
            doubleOrSkipPopupParam.simpleDismissAction = this.GetDoubleOrSkip;

            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("source", "fortune");
            PluginWrapper.Instance.LogFlurryEvent("rewardedFromVideo", param);
        }
        else
        {
            doubleOrSkipPopupParam.title = "txt_oops";
            doubleOrSkipPopupParam.description = "txt_no_video";
            doubleOrSkipPopupParam.simpleDismissAction = null;
        }

        PopupManager.Instance.showPopup(doubleOrSkipPopupParam);
    }

    public void Money()
    {
        if (GameSave.Gem >= 2)
        {
            logFlurryEvent("fortune_double_gems", "fortune_skip_gems");
            // Two gems pay for the double or skip; they are deducted before the effect is applied.
            ActionController.Instance.GainPremiumCurrency(-2, ActionSource.EventCard);
            GetDoubleOrSkip();
        }        
        else
            PopupManager.Instance.ShowNotEnoughGemsPopup(null);
    }

    /// <summary>
    /// A good effect plays the particle effect and calls GetReward(true) then End; a bad one calls
    /// fortune.Skip instead.
    /// </summary>
    public void GetDoubleOrSkip()
    {
        if (DataCenter.Instance.EventCardEffectList[chooseNum].IsPositive)
        {
            GeneralEffectWithParticle.Instance.Play();
            fortune.GetReward(true);
            fortune.End();
        }
        else
        {
            fortune.Skip();
        }
    }
    #endregion

    int chooseNum;
    /// <summary>
    /// Loops forever, stepping every 0.1 s and lighting one symbol at a time with a fading trail
    /// across all three symbol rows. FortuneSymbol2 and FortuneSymbol3 must be at least as long as
    /// FortuneSymbol1.
    /// </summary>
    IEnumerator UpdateSymbol()
    {
        int index = 0;

        for (int i = 0; i < FortuneSymbol1.Length; i++)
        {
            Color asignColor;
            if (i == 0)
                asignColor = new Color(1, 1, 1, 1);
            else
                asignColor = new Color(1, 1, 1, 0);

            FortuneSymbol1[i].color = asignColor;
            FortuneSymbol2[i].color = asignColor;
            FortuneSymbol3[i].color = asignColor;
        }

        while (true)
        {
            if (index >= FortuneSymbol1.Length)
                index = 0;
            for (int i = 0; i < FortuneSymbol1.Length; i++)
            {
                Color asignColor = new Color(1, 1, 1, 0);
                // With index 2, symbol 0 gets alpha 1 - 2*0.33 = 0.34, symbol 1 gets 0.67, symbol
                // 2 is opaque and later symbols stay hidden.
                if (i < index)
                    asignColor = new Color(1, 1, 1, 1 - (index - i) * .33f);
                if (i == index)
                    asignColor = new Color(1, 1, 1, 1);
                if (i > index)
                    asignColor = new Color(1, 1, 1, 0);

                FortuneSymbol1[i].color = asignColor;
                FortuneSymbol2[i].color = asignColor;
                FortuneSymbol3[i].color = asignColor;
            }

            yield return new WaitForSeconds(.1f);
            index++;
        }
    }

    /// <summary>
    /// Sends one of two event names according to whether the chosen effect is good or bad, with the
    /// effect index and current gem count as parameters.
    /// </summary>
    void logFlurryEvent(string eventNamePositive, string eventNameNegetive)
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("Event index", chooseNum.ToString());
        param.Add("Current gems", GameSave.Gem.ToString());
        if (DataCenter.Instance.EventCardEffectList[chooseNum].IsPositive)
        {
            PluginWrapper.Instance.LogFlurryEvent(eventNamePositive, param);
        }
        else
        {
            PluginWrapper.Instance.LogFlurryEvent(eventNameNegetive, param);
        }
    }

}
