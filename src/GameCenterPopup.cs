/*
 * Popup for cloud save and load through Google Play Games. It opens on its first page, its buttons
 * start a login carrying the chosen action, and BonusReward enlarges the popup before revealing
 * its third page.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using CalviNor;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using Prime31;
using GooglePlayGames;

public class GameCenterPopup : SimplePopup
{
    [SerializeField]
    protected Text titleText;

    [SerializeField]
    protected Animator popupAnimator;
       

    [SerializeField]
    protected GameObject[] pages;

    public override void Init(PopupParams parameters)
    {
        base.Init(parameters);

        titleText.text = "Google Play Games";

        // Needs at least one page; every other page is hidden so the popup always opens on the
        // first.
        pages[0].SetActive(true);

        for (int i = 1; i < pages.Length; i++)
        {
            pages[i].SetActive(false);
        }

        
    }

    public void onClickCloudButton(int index)
    {
        SoundManager.Instance.Play("genericClick2", false);
        // Index 0 saves and 1 loads; when offline, or for any other index, the click only plays
        // the sound.
        switch (index)
        {
            // Cloud login and save
            case 0:
                if (AppDataManager.IsNetworkReachable)
                {
                    Singleton<GPGSController>.Instance.LoginInWithAction((int)GPGSAction.SaveGame);
                }

                break;

            // Cloud login and load
            case 1:
                if (AppDataManager.IsNetworkReachable)
                {
                    Singleton<GPGSController>.Instance.LoginInWithAction((int)GPGSAction.LoadSave);
                }

                break;
        }
    }

    public void BonusReward()
    {
        popupAnimator.CrossFade("GameCenterEnlarge", 0f);
        StartCoroutine(DelayShow());
    }

    IEnumerator DelayShow()
    {
        yield return new WaitForSeconds(0.2f);
        // Shown 0.2 s after the enlarge animation starts; needs at least three pages.
        pages[2].SetActive(true);
    }

}
