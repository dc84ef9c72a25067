/*
 * Drives a settings popup. It has a main page and subpages held in Page, switches for music, sound
 * effects and notifications stored through GameSave, and a language picker. Other buttons hand off
 * to sign-in, purchase restore, social and cloud services. Opening a subpage registers a back
 * action with BackController and keeps the returned index. BackToMainMenu or BackToHelpInfoMenu
 * later removes that entry and resets the index to -1. Two levels are tracked: menuBackIndex for
 * main page to subpage, and helpInfoMenuBackIndex for help list to guide page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DalriTra;
using CalviNor;

public class SettingMenu : SimplePopup {
    /// <summary>
    /// Set in Awake, so the most recently awakened menu is the one referenced.
    /// </summary>
    public static SettingMenu instance = null;
    /// <summary>
    /// Page[0] is the main page. Pages 1 to 4 are opened by bottom buttons 1, 2, 8 and 10, and
    /// Page[5] is the guide page reached from Page[4].
    /// </summary>
    public GameObject[] Page;
    public GameObject SupportBackButton;
    public GameObject[] MenuButtonGlowEffect;
    public Image Music, Sfx,Noticfication;
    public Sprite[] MusicSprite;
    public Toggle MusicToggle;
    public Sprite[] SfxSprite;
    public Toggle SfxToggle;
    public Sprite[] NoticficationSprite;
    public Toggle NoticficationToggle;
    public Image[] LanguageBg;
    public Sprite[] LanguageBgSprite;
    /// <summary>
    /// Order must match LanguageBg: button i selects entry i here and highlights background i.
    /// </summary>
    private string[] LanguageArray = new string[] { "English", "French", "German", "Italian", "Portuguese", "Japanese", "Spanish", "Korean", "TraditionalChinese", "SimplifiedChinese", "BrazillianPortuguese" };
    /// <summary>
    /// -1 means no back entry is registered; otherwise the value is the index returned by
    /// BackController.AddWithHash.
    /// </summary>
    private int menuBackIndex = -1;
    private int helpInfoMenuBackIndex = -1;
    #region Setting Option
    /// <summary>
    /// Set when a restore is requested; nothing in this class clears it.
    /// </summary>
    public static bool restorePurchaseButtonClicked = false;
    #endregion
    [SerializeField]
    private Text cloudUpdateText;

    protected override void Awake() {
        base.Awake();
        instance = this;
    }

    void Start() {
        UpdateLanguageOnStart();
        // Stored values are used directly as sprite indexes, so each must be 0 or 1 to stay within
        // the two-sprite arrays.
        Music.sprite = MusicSprite[GameSave.Music];
        Music.SetNativeSize();
        Sfx.sprite = SfxSprite[GameSave.Sfx];
        Sfx.SetNativeSize();
        Noticfication.sprite = NoticficationSprite[GameSave.Noticfication];
        Noticfication.SetNativeSize();
        // The toggles mirror the same stored values, with 1 meaning on.
        MusicToggle.isOn = GameSave.Music == 1;
        SfxToggle.isOn = GameSave.Sfx == 1;
        NoticficationToggle.isOn = GameSave.Noticfication == 1;
    }

    public override void Init(PopupParams parameter) {
        base.Init(parameter);
        // Reopening always returns to page 0 and clears any back entry left from a subpage or a guide.
        BackToMainMenu();
        BackController.Remove(helpInfoMenuBackIndex);
        helpInfoMenuBackIndex = -1;
        Music.sprite = MusicSprite[GameSave.Music];
        Music.SetNativeSize();
        // The main menu is hidden while the settings popup is open.
        MenuController.Instance.HideMenu();
    }

    /// <summary>
    /// 0 stops the music; any other value starts the last song if nothing is playing. The value
    /// also indexes MusicSprite, so only 0 and 1 fit.
    /// </summary>
    public void ToggleMusic(int enable = 1) {
        Music.sprite = MusicSprite[enable];
        Music.SetNativeSize();
        GameSave.Music = enable;
        if (enable == 0) {
            MusicPlayerNew.Instance.Stop();
        } else {
            if (!MusicPlayerNew.Instance.audioIsPlaying()) {
                // A last-song index of zero or below falls back to the first song; for example, -1
                // plays 0.
                MusicPlayerNew.Instance.Play(MusicPlayerNew.Instance.LastSongIndex > 0 ? MusicPlayerNew.Instance.LastSongIndex : 0);
            }
        }
    }

    #region OnClickTopButton
    public void onClickTopButton(int index) {
        switch (index) {
            case 0:
                // Flips the stored value: 0 becomes 1 and anything else becomes 0. This local
                // shadows the field, hence this.MusicToggle below.
                int MusicToggle = GameSave.Music == 0 ? 1 : 0;
                ToggleMusic(MusicToggle);
                this.MusicToggle.isOn = GameSave.Music == 1;
                break;
            case 1:
                int SfxToggle = GameSave.Sfx == 0 ? 1 : 0;
                Sfx.sprite = SfxSprite[SfxToggle];
                Sfx.SetNativeSize();
                GameSave.Sfx = SfxToggle;
                this.SfxToggle.isOn = GameSave.Sfx == 1;
                break;
            case 2:
                int NoticficationToggle = GameSave.Noticfication == 0 ? 1 : 0;
                Noticfication.sprite = NoticficationSprite[NoticficationToggle];
                Noticfication.SetNativeSize();
                GameSave.Noticfication = NoticficationToggle;
                this.NoticficationToggle.isOn = GameSave.Noticfication == 1;
                break;
        }
        // The click sound plays for every index, including ones that match no case.
        SoundManager.Instance.Play("genericClick0", false);
    }
    #endregion

    #region Language
    public void onClickLanguageButton(int index) {
        SoundManager.Instance.Play("genericClick4", false);
        UpdateLanguageSprite(index);
        string language = LanguageArray[index];
        StartCoroutine(ChangeLanguage(language));
    }
    /// <summary>
    /// Shows a loading popup, switches and saves the language, then waits out the rest of one
    /// second measured with realtimeSinceStartup. For example, if switching took 0.3 s it waits 0.7
    /// s; if it took over a second it does not wait.
    /// </summary>
    IEnumerator ChangeLanguage(string language) {
        float time = Time.realtimeSinceStartup;
        PopupManager.Instance.ShowLoadingPopup(false, null, false, 10);
        Localization.language = language;
        GameSave.Language = language;
        yield return new WaitForSeconds(Mathf.Max(0, 1.0f - (Time.realtimeSinceStartup - time)));
        PopupManager.CloseLoadingPopup(true);
    }
    public void UpdateLanguageOnStart() {
        string lan = GameSave.Language;
        int index = 0;
        // If the saved language is not in the array, index ends at the array's length. No
        // background then gets the selected sprite, as long as LanguageBg is no longer than
        // LanguageArray.
        for (; index < LanguageArray.Length; index++) {
            if (lan.Equals(LanguageArray[index])) {
                break;
            }
        }
        UpdateLanguageSprite(index);
    }
    public void UpdateLanguageSprite(int index) {
        int spriteIndex = 0;
        for (int i = 0; i < LanguageBg.Length; i++) {
            // The selected index gets sprite 1; every other background gets sprite 0.
            spriteIndex = index == i ? 1 : 0;
            LanguageBg[i].sprite = LanguageBgSprite[spriteIndex];
        }
    }
    #endregion

    #region Page Navigation
    public void onClickBottomButton(int index) {
        SoundManager.Instance.Play("genericClick1", false);
        switch (index) {
            case 0:
                // Cases 0, 7 and 9 need a network connection. They close the popup and hand off to
                // GPGSController with actions 1, 2 and 0; case 9 signs out instead when already
                // authenticated.
                if (AppDataManager.IsNetworkReachable) {
                    CloseThisPopup();
                    CalviNor.Singleton<GPGSController>.Instance.LoginInWithAction(1);
                } else {
                    PopupManager.Instance.showNoInternetWarning();
                }
                break;
            case 1:
                Page[0].SetActive(false);
                Page[1].SetActive(true);
                SupportBackButton.SetActive(true);
                // The index is kept so that BackToMainMenu can remove this entry when returning.
                menuBackIndex = BackController.AddWithHash(BackToMainMenu);
                break;
            case 2:
                Page[0].SetActive(false);
                Page[2].SetActive(true);
                SupportBackButton.SetActive(true);
                menuBackIndex = BackController.AddWithHash(BackToMainMenu);
                break;
            case 3:
                restorePurchaseButtonClicked = true;
                // The loading popup opened here is not closed in this class.
                PopupManager.Instance.ShowLoadingPopup(false, null, true, 10);
                PluginWrapper.Instance.PurchaseRestore();
                break;
            case 4:
                PluginWrapper.Instance.ShowMoreApps();
                break;
            case 5:
                PluginWrapper.Instance.ShowPrivacyPolicy();
                break;
            case 6:
                PluginWrapper.Instance.ShowCustomerSupport();
                break;
            case 7:
                if (AppDataManager.IsNetworkReachable) {
                    CloseThisPopup();
                    CalviNor.Singleton<GPGSController>.Instance.LoginInWithAction(2);
                } else {
                    PopupManager.Instance.showNoInternetWarning();
                }
                break;
            case 8:
                Page[0].SetActive(false);
                Page[3].SetActive(true);
                SupportBackButton.SetActive(true);
                menuBackIndex = BackController.AddWithHash(BackToMainMenu);
                break;
            case 9:
                if (AppDataManager.IsNetworkReachable) {
                    CloseThisPopup();
                    if (CalviNor.Singleton<GPGSController>.Instance.Authenticated) {
                        CalviNor.Singleton<GPGSController>.Instance.LogoutGameService();
                    } else {
                        CalviNor.Singleton<GPGSController>.Instance.LoginInWithAction(0);
                    }
                } else {
                    PopupManager.Instance.showNoInternetWarning();
                }
                break;
            case 10:
                Page[0].SetActive(false);
                Page[4].SetActive(true);
                SupportBackButton.SetActive(true);
                menuBackIndex = BackController.AddWithHash(BackToMainMenu);
                break;
        }
    }

    [SerializeField]
    private Text GuideInfo;
    [SerializeField]
    private GameObject[] GuideButtons;

    public void BackToHelpInfoMenu() {
        SoundManager.Instance.Play("genericClick3", false);
        Page[4].SetActive(true);
        Page[5].SetActive(false);
        BackController.Remove(helpInfoMenuBackIndex);
        helpInfoMenuBackIndex = -1;
    }
    public void OnClickHelpInfoButton(int index) {
        // The back entry of a guide tapped before gives way to this one's.
        BackController.Remove(helpInfoMenuBackIndex);
        switch (index) {
            case 0:
                Page[4].SetActive(false);
                Page[5].SetActive(true);
                // The text is fetched from Localization by key when the guide is tapped, so it
                // follows the current language.
                GuideInfo.text = Localization.Get("txt_guides_song_android_mac");
                helpInfoMenuBackIndex = BackController.AddWithHash(BackToHelpInfoMenu);
                break;
            case 1:
                // For indexes 1, 2, 4 and 5 only the back entry is registered, and Page[4] stays
                // visible.
                helpInfoMenuBackIndex = BackController.AddWithHash(BackToHelpInfoMenu);
                break;
            case 2:
                helpInfoMenuBackIndex = BackController.AddWithHash(BackToHelpInfoMenu);
                break;
            case 3:
                Page[4].SetActive(false);
                Page[5].SetActive(true);
                GuideInfo.text = Localization.Get("txt_guides_song_android_window");
                helpInfoMenuBackIndex = BackController.AddWithHash(BackToHelpInfoMenu);
                break;
            case 4:
                helpInfoMenuBackIndex = BackController.AddWithHash(BackToHelpInfoMenu);
                break;
            case 5:
                helpInfoMenuBackIndex = BackController.AddWithHash(BackToHelpInfoMenu);
                break;
            case 6:
                PluginWrapper.Instance.ShowAppleMusicHelpInfo();
                helpInfoMenuBackIndex = BackController.AddWithHash(BackToHelpInfoMenu);
                break;
        }
    }

    #region Social
    public void onClickSocialButton(int index) {
        SoundManager.Instance.Play("genericClick2", false);
        //FB Calls
        switch (index) {
            case 0:
                // Publishing a screenshot and inviting friends close the popup first; opening the
                // page link leaves it open.
                CloseThisPopup();
                FacebookController.Instance.PublishScreenshot();
                break;
            case 1:
                CloseThisPopup();
                FacebookController.Instance.InviteFriends();
                break;
            case 2:
                SocialNetworkWrapper.Instance.RedirectPlayerToFacebookPage();
                break;
        }
    }
    #endregion

    #region Cloud
    public void onClickCloudButton(int index) {
        SoundManager.Instance.Play("genericClick2", false);
        switch (index) {
            case 0:
                // Cloud actions 3 and 4 go through the same sign-in entry point. Without a network
                // nothing happens and no warning is shown.
                if (AppDataManager.IsNetworkReachable) {
                    CalviNor.Singleton<GPGSController>.Instance.LoginInWithAction(3);
                }

                break;
            case 1:
                if (AppDataManager.IsNetworkReachable) {
                    CalviNor.Singleton<GPGSController>.Instance.LoginInWithAction(4);
                }
                break;
        }
    }
    #endregion

    #region Return Navigation
    public void BackToMainMenu() {
        SoundManager.Instance.Play("genericClick3", false);
        // Activates Page[0] and deactivates every other page, whichever subpage was open.
        for (int i = 0; i < Page.Length; i++) {
            bool enable = i == 0 ? true : false;
            Page[i].SetActive(enable);
        }
        SupportBackButton.SetActive(false);
        // Drops the subpage's back entry, so it cannot fire after returning through the on-screen
        // button.
        BackController.Remove(menuBackIndex);
        menuBackIndex = -1;
    }

    public void Close() {
        SoundManager.Instance.Play("genericClick4", false);
        CloseThisPopup();
    }
    public void Back() {
        SoundManager.Instance.Play("genericClick4", false);
        // An open guide page is marked by a registered help-info back entry. Both return paths
        // also play genericClick3, so two click sounds play here.
        if (helpInfoMenuBackIndex == -1) {
            BackToMainMenu();
            SupportBackButton.SetActive(false);
        } else {
            BackToHelpInfoMenu();
        }
    }
    #endregion
    #endregion
}
