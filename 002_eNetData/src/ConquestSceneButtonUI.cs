/*
 * Runs the conquest scene's button bar. Each click handler opens a popup or screen through
 * UIManager, or changes scene. OnUpdate calls some of the same handlers when the matching tutorial
 * touch action reports finished. While the dialog is open, a coroutine calls RefreshUI every half
 * second: OnOpen sets the _refreshInfo flag and starts the loop, and OnClose clears the flag so
 * the loop ends at its next check. Hero persuasion is gated on the user's level against a
 * territory structure's required level.
 */
using System.Collections;
using UnityEngine;

public class ConquestSceneButtonUI : wUIDialog
{
    public UIButton _territoryButton	= null;		// 보물창고 

    public UILabel	_freeHpResetCount	= null;		// 무료 일반공격 HP회복 회수 (모바일 버전)

    private bool	_refreshInfo		= true;


    public ConquestSceneButtonUI() 
        : base(eUI.ConquestSceneButtonUI)
    {
    }

    public override void OnOpen(params object[] parameters)
    {
        base.OnOpen();

        // The flag must be set before the coroutine starts, since RefreshInfo exits as soon as it
        // reads false; after a close and reopen the loop would otherwise end at once.
        _refreshInfo = true;
        StartCoroutine(RefreshInfo());
    }

    public override void OnClose()
    {
        base.OnClose();
        // Clearing the flag makes the RefreshInfo loop stop after its current half-second wait.
        _refreshInfo = false;

        StopCoroutine("RefreshInfo");
    }

    public override void OnRefreshUI()
    {
        base.OnRefreshUI();

    }

    public override void OnUpdate()
    {
		// Each frame, a finished tutorial touch action fires the same handler as the real button,
		// so the tutorial can drive the territory, defense-deck and attack-deck buttons.
		base.OnUpdate();
		
		// 보물창고로 가기 (모바일버전)
		if( Tutorial.IsTouchActionFinished(TutorialAction.eEventTouchType.Conquest_TerritoryBtnClose) )
		{
			OnClick_Territory();
		}
		
		// 방어타겟 선택 (모바일버전)
		if( Tutorial.IsTouchActionFinished(TutorialAction.eEventTouchType.Conquest_DefenseDeckBtnTouch) ) 
		{
			OnClick_DefenseDeck();
		}

		// 공격타겟 선택 (모바일버전)
		if( Tutorial.IsTouchActionFinished(TutorialAction.eEventTouchType.Conquest_AttackDeckBtnTouch) ) 
		{
			OnClick_AttackDeck();
		}

    }

    public IEnumerator RefreshInfo()
    {
        while (_refreshInfo)
        {
            RefreshUI();

            yield return new WaitForSeconds(0.5f);
        }
    }

    public void OnClick_ConquestRank()
    {
        UIManager.Instance.OpenConquestRankUI();
    }

    public void OnClick_ConquestShop()
    {
        UIManager.Instance.OpenContentShopUI(eNetData.Common.eContentsType.ConquestShop);
    }

    public void OnClick_BattleLog()
    {
        UIManager.Instance.OpenConquestWarLogUI();
    }

    public void OnClick_Reward()
    {
        UIManager.Instance.OpenPopup(eUI.ConquestReward);
    }

	// 공격 전용 덱 바꾸기
	public void OnClick_AttackDeck()
	{
		UIManager.Instance.OpenPopup(eUI.ConquestAttackDeck);
	}

    // 방어 덱 바꾸기
    public void OnClick_DefenseDeck()
    {
        UIManager.Instance.OpenPopup(eUI.ConquestDefenseDeck);
    }
	
	// 보유 영웅
	public void OnClick_Herobutton()
	{
		UIManager.Instance.OpenPopup(eUI.HeroInventory);
	}

    public void OnClick_HeroPersuade()
    {
		StructureInfo info = null;
		info = DbManager.Instance._data_TerritoryG.GetStructureInfo( (int)StruntureType.BD_APPOINT );

		bool isOpenLvCheck = false;
		// If the user level is at or above info.UserLevel, the popup opens; a lower level shows an
		// error naming the required level; missing structure info does nothing.
		if(info != null)
		{
			isOpenLvCheck = info.UserLevel <= ns.Single<GameInfo>.Instance.User.Level;
			if(isOpenLvCheck == true)
			{
		        UIManager.Instance.OpenPopup(eUI.HeroPersuade);
			}
			else
			{
				UIManager.Instance.OpenMessageBox1( StringUtil.GetString("Error"),
												 StringUtil.GetString("Mission_UnlockUserLevel", info.UserLevel.ToString()), null);									 
			}
		}
    }
	
	public void OnClick_Territory()
	{
		SceneBase scene = ns.Single<SceneManager>.Instance.CurrScene;
		// With no current scene nothing happens; otherwise the territory button is disabled so it
		// can't be pressed again, and then the scene is switched.
		if ( scene != null )
		{
			if ( _territoryButton != null )
				_territoryButton.isEnabled = false;
			scene.ChangeScene( eScene.Territory, null );
		}
	}


}
