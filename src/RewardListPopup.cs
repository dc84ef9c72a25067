/*
 * Popup listing the possible rewards for the current jukebox spin type. Cells are pooled in
 * RewardList: the prefab is instantiated only when more rewards than cells exist, existing cells
 * are reused, and extra cells are hidden.
 */
using System.Collections.Generic;
using System.Linq;
using CalviNor;
using UnityEngine;
using UnityEngine.UI;

public class RewardListPopup : SimplePopup {

    [SerializeField]
    protected Text Title;
    [SerializeField]
    protected ScrollRect rewardList;

    protected List<SpinRewardDisplayCell> RewardList = new List<SpinRewardDisplayCell>();

    public override void Init(PopupParams parameters)
    {
        base.Init(parameters);
        Localization.SetText(parameters.title, ref Title);

        BuildRewardList();
    }

    public void BuildRewardList()
    {
        // Free and Standard share the standard effect list, cast to BasicEffect; Premium uses the
        // premium list; any other type leaves the cells as they were.
        switch (JukeBox.CurrentSpinType)
        {
            case SpinType.Free:
            case SpinType.Standard:
                BuildList(DataCenter.Instance.SpinEffectList.Select(data=> (BasicEffect)data).ToList());
                break;
            case SpinType.Premium:
                BuildList(DataCenter.Instance.PremiumSpinEffectList);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// E.g. with 5 pooled cells and 3 rewards, cells 0–2 are refreshed and shown and cells 3 and 4
    /// hidden. With 7 rewards, two new cells are created. Cells are never destroyed.
    /// </summary>
    protected void BuildList(List<BasicEffect> list)
    {
        int index = 0;
        foreach (var data in list)
        {
            if (RewardList.Count <= index)
            {
                // Parented to the scroll content with unit scale so the list layout positions
                // them.
                GameObject cellObj = Instantiate(Resources.Load("Prefab/SpinRewardDisplayCell"), Vector3.zero, Quaternion.identity) as GameObject;
                cellObj.transform.SetParent(rewardList.content);
                cellObj.transform.localScale = Vector3.one;
                RewardList.Add(cellObj.GetComponent<SpinRewardDisplayCell>());
            }

            RewardList[index].gameObject.SetActive(true);
            RewardList[index].Set(JukeBox.Sprites.GetSpriteByName(data.IconName), Localization.Get(data.Description), data.Rating);

            index++;
        }

        for (; index < RewardList.Count; index++)
        {
            RewardList[index].gameObject.SetActive(false);
        }
    }
}
