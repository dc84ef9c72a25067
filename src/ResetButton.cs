/*
 * A table cell whose reset button is enabled only once the highest investment level reaches the
 * effective reset level. The check is repeated whenever an investment is bought and when the table
 * assigns the cell a row. Clicking opens a confirmation popup whose confirm action resets the
 * game.
 */
using UnityEngine;
using Tacticsoft;
using UnityEngine.UI;
using CalviNor;

public class ResetButton : TableViewCell
{

    [SerializeField]
    protected Button resetButton;
    public override void SetRowNumber(int rowNumber)
    {
        // The row number is not used; assigning a row just refreshes the button state.
        InvestmentBought(0);
    }

    private void OnEnable()
    {
        ActionController.InvestmentBought += InvestmentBought;
    }

    private void OnDisable()
    {
        ActionController.InvestmentBought -= InvestmentBought;
    }

    void InvestmentBought(int n)
    {
        resetButton.interactable = GameSave.HighestInvestmentLevel >= GameSetting.EffectiveResetGameLevel;
    }

    public void OnClick()
    {
        // Checks the level again, so a click cannot open the popup while the condition is unmet.
        if (GameSave.HighestInvestmentLevel >= GameSetting.EffectiveResetGameLevel)
        {
            ShowConfirmResetPopup();
        }
    }

    public void ShowConfirmResetPopup()
    {
        PopupParams pms = new PopupParams(PopupManager.GetPopupPrefab(PopupManager.PopupPrefab.ResetConfirmPopup));
        pms.title = "txt_reset";
        pms.height = 575;
        // Fills the description with two amounts from the reset count, e.g. after 2 resets it gets
        // 300 and 400.
        pms.description = string.Format(Localization.Get("txt_reset_desc"), (GameSave.GameResetNumber + 1) * 100, (GameSave.GameResetNumber + 2) * 100);

        MethodVoid action = delegate {
            ActionController.Instance.ResetGame();
        };
        pms.simpleConfirmAction = action;
        PopupManager.Instance.showPopup(pms);
    }
}
