/*
 * Fills the ranking page's friend count, population and friend-bonus percentage from DataCenter
 * each time the page is enabled, and passes the invite and page buttons to their controllers.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class RankingPage : MonoBehaviour
{
    [SerializeField]
    protected Text peopleCount;
    [SerializeField]
    protected Text friendCount;
    [SerializeField]
    protected Text formular;

    void OnEnable()
    {
        // The texts change only here or through an outside RefreshData call; they do not follow
        // later data changes by themselves.
        RefreshData();
    }

    public void RefreshData()
    {
        friendCount.text = DataCenter.Instance.FriendCount.ToString();
        peopleCount.text = DataCenter.Instance.Population.ToString();
        // A bonus of 0.125 gives 12.5, which Math.Round rounds to even as 12, so the text shows
        // "12%".
        formular.text = string.Format("{0}%", (int)Math.Round(DataCenter.Instance.FriendBonus * 100d));
    }

    public void InviteFriend()
    {
        FacebookController.Instance.InviteFriends();
    }

    public void ShowFanPage()
    {
        PluginWrapper.Instance.ShowFacebookPage();
    }
}
