using UnityEngine;
using CalviNor;


public class GameServiceMenu:MonoBehaviour
{
    [SerializeField]
    private Localize SignOutButtonLabel;

    [SerializeField]
    private GameObject SignOutButton;
    [SerializeField]
    private GameObject LeaderBoardButtonIcon;
    [SerializeField]
    private GameObject AchievementButtonIcon;
    [SerializeField]
    private GameObject IOSLeaderBoardButtonIcon;
    [SerializeField]
    private GameObject IOSAchievementButtonIcon;

    
    void Start()
    {
        var isIos = true;
#if UNITY_IPHONE
        isIos = true;
#elif UNITY_ANDROID
        isIos = false;
#endif

        LeaderBoardButtonIcon.SetActive(!isIos);
        AchievementButtonIcon.SetActive(!isIos);
        IOSLeaderBoardButtonIcon.SetActive(isIos);
        IOSAchievementButtonIcon.SetActive(isIos);
    }

    
    void OnEnable() 
    {
        SetLoginButtonText();
        EventManager.StartListening("OnGPGSLoginStatusChanged", OnGPGSLoginStatusChanged); 
    }

    void OnDisable() 
    {
        EventManager.StopListening("OnGPGSLoginStatusChanged", OnGPGSLoginStatusChanged);
    }

    public void OnGPGSLoginStatusChanged(System.Object result)
    {
        bool resultSuccess = (bool)result;
        if(resultSuccess)
        {
            SignOutButtonLabel.LocalizeByKey("txt_logout");
        }
        else
        {
            SignOutButtonLabel.LocalizeByKey("txt_login");
        }
    }

    private void SetLoginButtonText()
    {
        SignOutButton.SetActive(true);

        if(!GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated())
        {
            SignOutButtonLabel.LocalizeByKey("txt_login");
        }
        else
        {
            SignOutButtonLabel.LocalizeByKey("txt_logout");
        }
    }

    public void OnClickGameServiceButton(int index)
    {       
        MenuController.Instance.HideMenu();

        switch(index)
        {
            // show leaderboards
            case 0:
                if (AppDataManager.IsNetworkReachable)
                {
                    Singleton<GPGSController>.Instance.LoginInWithAction((int)GPGSAction.Leaderboard);
                }
                else
                {
                    PopupManager.Instance.showNoInternetWarning();
                }
                break;

                // show achivements
            case 1:
                if (AppDataManager.IsNetworkReachable)
                {
                    Singleton<GPGSController>.Instance.LoginInWithAction((int)GPGSAction.Achievement);
                }
                else
                {
                    PopupManager.Instance.showNoInternetWarning();
                }
                break;

                // login/logout out of game services
            case 2:
                if (AppDataManager.IsNetworkReachable)
                {
                    if (Singleton<GPGSController>.Instance.Authenticated)
                    {
                        Singleton<GPGSController>.Instance.LogoutGameService();
                        
                    }
                    else
                    {
                        Singleton<GPGSController>.Instance.LoginInWithAction(0);
                        
                    }
                }
                else
                {
                    PopupManager.Instance.showNoInternetWarning();
                }
                break;
        }
        
    }
}
