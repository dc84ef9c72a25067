/*
 * Ranking row bound to a GameData entry from PlayFabHelper.PlayFabRankingList, showing a rank of
 * row plus one, the score, and a name and picture. Facebook profile data is used when the player's
 * id is already in FacebookController's dictionary. Otherwise a placeholder avatar is shown with
 * either the "me" text or the PlayFab id. A later profile-picture event fills in the profile if
 * its id matches the bound data. The player's own row gets an opaque background tint; all other
 * rows get a fully transparent one.
 */
using UnityEngine;
using UnityEngine.UI;
using CalviNor;

public class PlayerRankingCell : GameTableViewCell
{
    [SerializeField]
    private Image picture;
    [SerializeField]
    private Text nameTextField;
    [SerializeField]
    private Text rankTextField;
    [SerializeField]
    private Text scoreTextField;
    [SerializeField]
    private Image bg;

    protected GameData data;

    void OnEnable()
    {
        // On re-enable the cached data is reapplied with rank -1, which leaves the rank text
        // already shown.
        if (data != null)
        {
            SetData(data, -1);
        }
        FacebookController.OnProfilePicDownloaded += SetFBProfile;
    }

    void OnDisable()
    {
        FacebookController.OnProfilePicDownloaded -= SetFBProfile;
    }

    public override void UpdateInformations()
    {
    }

    public override void RefreshInformations()
    {
    }

    public override void SetRowNumber(int rowNumber)
    {
        base.SetRowNumber(rowNumber);
        // Ranks are 1-based: row 0 displays 1.
        SetData(PlayFabHelper.PlayFabRankingList[rowNumber], rowNumber + 1);
    }


    public void SetData(GameData player, int rank)
    {
        data = player;
        FacebookPlayer fbPlayer;
        // An empty Facebook id skips the dictionary lookup.
        if (!string.IsNullOrEmpty(data.FacebookId) && FacebookController.Instance.PlayerDic.TryGetValue(data.FacebookId, out fbPlayer))
        {
            SetFBProfile(fbPlayer);
        }
        else
        {
            // One fixed special id gets a set name and icon instead of the PlayFab id.
            if (data.FacebookId == "HelloKitty")
            {
                nameTextField.text = "Hello Kitty";
                picture.sprite = SpriteDicCenter.Instance.SocialImages.GetSpriteByName("icon_hk");
            }
            else
            {
                nameTextField.text = data.PlayFabId == PlayFabManager.Instance.SelfFriendCode ? Localization.Get("txt_me") : data.PlayFabId;
                picture.sprite = SpriteDicCenter.Instance.SocialImages.GetSpriteByName("icon_avatar_3");
            }
        }

        if (rank != -1)
        {
            rankTextField.text = rank.ToString();
        }
        scoreTextField.text = "x " + player.Score.ToString();
        bg.color = player.PlayFabId == PlayFabManager.Instance.SelfFriendCode ? new Color32(0, 176, 154, 255) : new Color32(255, 255, 255, 0);
    }

    public void SetFBProfile(FacebookPlayer player)
    {
        // The event fires for any downloaded player, so only a match on the bound data's id
        // updates this cell.
        if (data != null && !string.IsNullOrEmpty(data.FacebookId) && data.FacebookId == player.Id)
        {
            nameTextField.text = player.Name;
            if (player.ProfilePic != null)
            {
                picture.sprite = player.ProfilePic;
            }
            else
            {
                picture.sprite = SpriteDicCenter.Instance.SocialImages.GetSpriteByName("icon_avatar_3");
            }
        }
    }
}
