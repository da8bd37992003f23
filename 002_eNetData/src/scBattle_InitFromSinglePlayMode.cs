/*
 * Finishes single-play initialization in a coroutine on the battle scene. It spawns the
 * single-play manager prefab, registers its script manager and debug setting with BattleFacade,
 * reports that initialization has ended, and then waits each frame until the battle has loaded. In
 * tutorial mode it also shows the prologue popup, hides four battle controls, locks all tiles and
 * waits for the prologue to finish. InitScriptManager runs last, and subclasses extend it.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;


public class scBattle_InitFromSinglePlayMode : scBattle_Initialization
{

	public override void Do()
	{
		_battleScene.StartCoroutine(StartInit());
	}

	IEnumerator StartInit()
	{
		GameObject singlePlayMgrObj = UnityEngine.Object.Instantiate<GameObject>(_battleScene._singlePlayMgrPrefab);
		BattleFacade.Inst._SinglePlayScriptManager = singlePlayMgrObj.GetComponentInChildren<SinglePlayScriptManager>();
		BattleFacade.Inst._SinglePlayDebugSetting = singlePlayMgrObj.GetComponentInChildren<SinglePlayDebugSetting>();

		bool wait = true;
		if (_battleScene._battleSceneInfo._battleMode == BattleMode.SINGLE_PLAY_TUTORIAL)
		{
			UIManager.Instance.OpenPopup(eUI.TutorialPrologue, false);
			BattleUI.Instance._battleSceneLoadingUI.gameObject.SetActive(false);
		}
		else
		{
			wait = false;
		}

		// The end of initialization is reported before loading finishes; the loop below then polls
		// _battleLoaded each frame.
		_battleScene.OnBattleSceneInitEnd();

		while (!GameManager.Instance._battleLoaded)
			yield return null;


		if( _battleScene._battleSceneInfo._battleMode == BattleMode.SINGLE_PLAY_TUTORIAL)
		{
			List<BattleUI_ID> uiList = new List<BattleUI_ID>();
			uiList.Add (BattleUI_ID.CONTROL_UI);
			uiList.Add (BattleUI_ID.AUTO_BUTTON_UI);
			uiList.Add (BattleUI_ID.MENU_BUTTON_UI);
			uiList.Add (BattleUI_ID.GAME_SPEED_BUTTON_UI);
			BattleUI.Instance.SetPermanantHides(true, uiList);

			SinglePlayScriptManager.Inst._allTileLocked = true;
		}

		// 튜토리얼 모드일 경우, 프롤로그가 끝날 때까지 대기한 뒤, 스크립트를 시작해줌
		while( wait )
		{
			TutorialPrologue prologue = UIManager.Instance.FindPopup(eUI.TutorialPrologue) as TutorialPrologue;

			// The wait ends when the prologue popup is gone or its end animation is reported.
			if( prologue == null )
				wait = false;
			else
			{
				if( prologue.GetIsEndAni() )
					wait = false;
			}

			yield return null;
		}

		InitScriptManager();
	}

	protected virtual void InitScriptManager()
	{
		SinglePlayScriptManager.Inst.Init();
	}
}
