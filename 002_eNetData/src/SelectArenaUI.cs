/*
 * Popup for choosing an arena type. Two buttons open the territory arena UI in ranked or
 * fair-ranked mode, and the close button hands the popup back to UIManager for closing. OpenUI
 * opens the dialog without using its mode argument.
 */
using UnityEngine;

public class SelectArenaUI : wUIDialog
{
    public SelectArenaUI() : base(eUI.SelectArena) { }

    public override void OnRefreshUI()
    {
        base.OnRefreshUI();

    }

    public override void OnOpen(params object[] parameters)
    {
        base.OnOpen();

      

    }
    public void OpenUI(eArenaMode type)
    {
        base.Open();
    }

    public void OnClick_Close()
    {
        UIManager.Instance.ClosePopup(this);
    }

    public void OnClick_OpenArenaRankUI()
    {
        TerritoryUIManager.Instance.arenaUI.OpenUI(eArenaMode.ARENA_RANK);
    }

    public void OnClick_OpenArenaFairRankUI()
    {
        TerritoryUIManager.Instance.arenaUI.OpenUI(eArenaMode.ARENA_FAIR_RANK);
    }
}
