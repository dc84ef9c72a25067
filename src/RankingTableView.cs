/*
 * Ranking table built on TableViewBase. The row count is the current length of
 * PlayFabHelper.PlayFabRankingList and is recorded in count. Each friend-list update reloads the
 * table and scrolls back to the top.
 */
using UnityEngine;

public class RankingTableView : TableViewBase
{
    /// <summary>
    /// Stays -1 until the row count is first queried or the friend list first updates; OnEnable
    /// skips its reload while it is -1.
    /// </summary>
    protected int count = -1;

    protected override void OnEnable()
    {
        base.OnEnable();
        if (count != -1 && tableViewScript.dataSource != null)
        {
            tableViewScript.ReloadData();
            // The scroll is reset after the reload so the list reopens at the top.
            tableViewScript.scrollY = 0f;
        }
        PlayFabManager.OnFriendListUpdated += OnFriendListUpdated;
    }

    void OnDisable()
    {
        PlayFabManager.OnFriendListUpdated -= OnFriendListUpdated;
    }

    void OnFriendListUpdated(object result)
    {
        if (tableViewScript.dataSource != null)
        {
            tableViewScript.ReloadData();
            tableViewScript.scrollY = 0f;
        }
        count = PlayFabHelper.PlayFabRankingList.Count;
    }

    public override int GetNumberOfRowsForTableView(Tacticsoft.TableView tableView)
    {
        count = PlayFabHelper.PlayFabRankingList.Count;
        return count;
    }
}
