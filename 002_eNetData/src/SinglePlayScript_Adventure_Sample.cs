using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Drives the first three adventure dungeons: story dialogue, a short scripted walk-through per
/// dungeon, and auto-battle held back until dungeon 3 is cleared.
/// </summary>
public class SinglePlayScript_Adventure_Sample : SinglePlayScript_Adventure
{
	int step = 0;

	List<DialogueInfo> _DLGList;
	int dungeonIndex = 0;

	GameData_String str = DbManager.Instance._data_String;

    /// <summary>
    /// Area indices and clear flags are read once, when the script object is constructed, so a
    /// dungeon cleared later in the same session is not seen here.
    /// </summary>
    int Dungeon1Index = ns.Single<GameInfo>.Instance.Adventure.GetDungeonData(1).AreaInfo.Index;
    int Dungeon2Index = ns.Single<GameInfo>.Instance.Adventure.GetDungeonData(2).AreaInfo.Index;
    int Dungeon3Index = ns.Single<GameInfo>.Instance.Adventure.GetDungeonData(3).AreaInfo.Index;

    /// <summary>
    /// These cached flags gate every tutorial branch below; only dungeon() rereads the live clear
    /// state for dungeon 3.
    /// </summary>
    bool Dungeon1IsClear = ns.Single<GameInfo>.Instance.Adventure.GetDungeonClearInfo(1);
    bool Dungeon2IsClear = ns.Single<GameInfo>.Instance.Adventure.GetDungeonClearInfo(2);
    bool Dungeon3IsClear = ns.Single<GameInfo>.Instance.Adventure.GetDungeonClearInfo(3);

    /// <summary>
    /// Locks the whole battle screen before any dialogue plays: hides the four HUD groups, disables
    /// control buttons 0 to 4 and locks all tiles.
    /// </summary>
    void common_start()
    {
		int[] UIList = new int[] {
		(int)BattleUI_ID.CHARACTER_UI,//캐릭터 변경(녹색버튼&텍스트) : 참고 - 120606 19시 32분
		(int)BattleUI_ID.MODE_UI,//(모드 이미지) : 참고 - 120606 19시 32분
		(int)BattleUI_ID.TURNINFO_UI,//턴 정보(턴,페이즈 작은버튼) : 참고 - 120606 19시 32분
		(int)BattleUI_ID.AUTO_BUTTON_UI,//자동전투 : 참고 - 120606 19시 32분
		           };

        TOGGLE_UI(false, UIList);

		int[] ControlButtons = new int[] {
		0, //맵뷰
		1, //기권
		2, //턴종료
		3, //유닛정보
		4, //게임스피드
		};
        TOGGLE_CONTROL_BUTTON(false, ControlButtons);
        LOCK_TILE(true);
	}

    /// <summary>
    /// Sets up the HUD for the dungeon in info and either starts a tutorial at step 1 or, outside
    /// the tutorial dungeons, goes straight to the objective and auto setup.
    /// </summary>
    void battle_start(SinglePlayScriptInfo info)
	{
		// info is assumed to be an adventure battle start; any other type makes info_ null and the
		// next line throws.
		SinglePlayScriptInfo_AdventureBattleStart info_ = info as SinglePlayScriptInfo_AdventureBattleStart;
		dungeonIndex = info_._dungeonInfo.Index;

		//전투 준비로 돌아가지 않을 때 오토 전투 사용하기 버튼 on
		if (Dungeon3IsClear == true)
		{
			ShowUI();
			//UI(사용하기 버튼) 부활
			int[] UIList = new int[] {
				(int)BattleUI_ID.CHARACTER_UI,//캐릭터 변경(녹색버튼&텍스트) : 참고 - 120606 19시 32분
				(int)BattleUI_ID.MODE_UI,//(모드 이미지) : 참고 - 120606 19시 32분
				(int)BattleUI_ID.TURNINFO_UI,//턴 정보(턴,페이즈 작은버튼) : 참고 - 120606 19시 32분
			};
			TOGGLE_UI(true, UIList);
		}
		//세 번째 던전 전까지는 자동전투 못 쓰게 하기
		else
		{
            // Turns the saved auto-battle option off so a setting from elsewhere cannot carry auto
            // play into the first dungeons.
            ns.Single<LocalDB>.Instance.Option.BattleAutoButton = false;

			HideUI();
			int[] UIList = new int[] {
				(int)BattleUI_ID.CHARACTER_UI,//캐릭터 변경(녹색버튼&텍스트) : 참고 - 120606 19시 32분
				(int)BattleUI_ID.MODE_UI,//(모드 이미지) : 참고 - 120606 19시 32분
				(int)BattleUI_ID.TURNINFO_UI,//턴 정보(턴,페이즈 작은버튼) : 참고 - 120606 19시 32분
			};
			TOGGLE_UI(true, UIList);
		}

		int[] ControlButtons = new int[] {
			0, //맵뷰
			1, //기권
			2, //턴종료
			3, //유닛정보
			4, //게임스피드
			};
		TOGGLE_CONTROL_BUTTON(true, ControlButtons);

		// Each tutorial branch runs only while its own dungeon is uncleared; replays fall through
		// to the plain battle start in the final else.
		if(dungeonIndex == Dungeon1Index && Dungeon1IsClear == false)
		{
			int[] HideUIList = new int[] {
				(int)BattleUI_ID.AUTO_BUTTON_UI,//자동전투 버튼
			};
			TOGGLE_UI(false, HideUIList);

			// Tiles stay locked while dialogue shows so no move can be made underneath it, then
			// are unlocked once the last line is queued.
			LOCK_TILE(true); //타일을 미리 못 움직이도록                       

			DLG(2, "Gaia_Card", StringUtil.GetString("Tutorial_Battle_Adv_1_1_1"), false);//몬스터가 앞을 막고 있다...!
			DLG(2, "Gaia_Card", StringUtil.GetString("Tutorial_Battle_Adv_1_1_2"), true);//오핏의 역량을 보여줘. 우리가 목표 지점에 도달하지 못하게 몬스터를 처리해!

			LOCK_TILE(false);

			// step must be 1 before OnTurnEnter, which only advances from step 1 and only in the
			// user phase.
			step = 1;
			OnTurnEnter(info_);
		}
		else if(dungeonIndex == Dungeon2Index && Dungeon2IsClear == false)
		{
			int[] HideUIList = new int[] {
				(int)BattleUI_ID.AUTO_BUTTON_UI,//자동전투 버튼
			};
			TOGGLE_UI(false, HideUIList);

			LOCK_TILE(true); //타일을 미리 못 움직이도록  

			DLG(2, "Gaia_Card", StringUtil.GetString("Tutorial_Battle_Adv_1_2_1"), false);
			DLG(2, "Gaia_Card", StringUtil.GetString("Tutorial_Battle_Adv_1_2_2"), true);

			LOCK_TILE(false);

			step = 1;
			OnTurnEnter(info_);
		}
		else if(dungeonIndex == Dungeon3Index && Dungeon3IsClear == false)
		{
			int[] HideUIList = new int[] {
				(int)BattleUI_ID.AUTO_BUTTON_UI,//자동전투 버튼
			};
			TOGGLE_UI(false, HideUIList);

			LOCK_TILE(true); //타일을 미리 못 움직이도록

			DLG(2, "Gaia_Card", StringUtil.GetString("Tutorial_Battle_Adv_1_3_1"), true);

			LOCK_TILE(false);

			step = 1;
			OnTurnEnter(info_);
		}
		else
		{
			// Non-tutorial path: shows the battle objective and applies the auto setting instead
			// of running scripted steps.
			BATTLE_OBJECTIVE(info as SinglePlayScriptInfo_AdventureBattleStart);
            LOCK_TILE(false);
			SET_AUTO();
		}

    }

    // DLG 실행 후 Unit_Select_Arrow 튜토리얼로 넘어감
    public void step_2(SinglePlayScriptInfo info)
    {
		// Step 1 to 2 for dungeons 1 and 2 shows one more line; dungeon 3 only advances the
		// counter so OnTurnEnter can carry it on to step 3.
		if (dungeonIndex == Dungeon1Index && Dungeon1IsClear == false)
		{
			int[] HideUIList = new int[] {
				(int)BattleUI_ID.AUTO_BUTTON_UI,//자동전투 버튼
			};
			TOGGLE_UI(false, HideUIList);

			LOCK_TILE(true); //타일을 미리 못 움직이도록   

			DLG(2, "Gaia_Card", StringUtil.GetString("Tutorial_Battle_Adv_1_1_3"), true);

			LOCK_TILE(false);
			step = 2;
		}
		else if (dungeonIndex == Dungeon2Index && Dungeon2IsClear == false)
		{
			int[] HideUIList = new int[] {
				(int)BattleUI_ID.AUTO_BUTTON_UI,//자동전투 버튼
			};
			TOGGLE_UI(false, HideUIList);

			LOCK_TILE(true); //타일을 미리 못 움직이도록   

			DLG(2, "Gaia_Card", StringUtil.GetString("Tutorial_Battle_Adv_1_2_3"), true);

			LOCK_TILE(false);

			step = 2;
		}
		else if (dungeonIndex == Dungeon3Index && Dungeon3IsClear == false)
		{
			step = 2;
		}
    }

    // DLG 실행 후 튜토리얼 목표 대사로 넘어감
    public void step_3(SinglePlayScriptInfo info)
    {
		// Dungeons 1 and 2 end their scripted part here; only dungeon 3 has the auto-battle
		// lesson.
		if (dungeonIndex == Dungeon1Index && Dungeon1IsClear == false)
		{
			step = 3;
		}
		else if (dungeonIndex == Dungeon2Index && Dungeon2IsClear == false)
		{
			step = 3;
		}
		else if (dungeonIndex == Dungeon3Index && Dungeon3IsClear == false)
		{
			int[] HideUIList = new int[] {
				(int)BattleUI_ID.AUTO_BUTTON_UI,//자동전투 버튼
			};
			TOGGLE_UI(false, HideUIList);

			LOCK_TILE(true); //타일을 미리 못 움직이도록       

			DLG(2, "Gaia_Card", StringUtil.GetString("Tutorial_Battle_Adv_1_3_2"), false);
			DLG(2, "Gaia_Card", StringUtil.GetString("Tutorial_Battle_Adv_1_3_3"), true);

			//자동전투 버튼 다시 보이게 하기
			TOGGLE_UI(true, HideUIList);
			ShowUI();

			// Points the indicator at the auto button and waits in step 3 for OnButtonClicked to
			// see "11_AutoButton".
			SHOW_UI_FX(true, 0, "ui_indicator", 1, 0.90f, true);

			//V2.2 수정 
			//전투 가이드 툴팁 UI(오토 가이드 추가
			MESSAGE(StringUtil.GetString("Tutorial_Battle_Adv_msg_3_3"));

			step = 3;
		}

    }

	// 자동전투 버튼 클릭 후 다음 스텝으로 넘어감.
	public void step_4(SinglePlayScriptInfo info)
	{
		// Called with null, so the body must not read info.
		if (dungeonIndex == Dungeon3Index && Dungeon3IsClear == false)
		{
			LOCK_TILE(false);
            MESSAGE_OFF();
            SHOW_UI_FX(false, 0);
			step = 4;
		}
    }

    public void step_5(SinglePlayScriptInfo info)
    {
        step = 5;
    }

	/// <summary>
	/// Entry reached by reflection from OnAdvBattleStart; plays the stage dialogue, if any, and
	/// then always ends in battle_start.
	/// </summary>
	public void dungeon(SinglePlayScriptInfo info)
	{
		SinglePlayScriptInfo_AdventureBattleStart info_ = info as SinglePlayScriptInfo_AdventureBattleStart;
		dungeonIndex = info_._dungeonInfo.Index;

        // Unlike the cached flags, this reads the live clear state of dungeon 3.
        if(ns.Single<GameInfo>.Instance.Adventure.GetDungeonClearInfo(3) == false)
        {
            ns.Single<LocalDB>.Instance.Option.BattleAutoButton = false;
        }

		common_start();
        int listCnt = 0;

        // No dialogue list for this stage: skip the story and start the battle.
        if (_DLGList == null)
        {
            battle_start(info);
            return;
        }

		if (dungeonIndex == Dungeon1Index && Dungeon1IsClear == false)
		{
			battle_start(info);
		}
		else if (dungeonIndex == Dungeon2Index && Dungeon2IsClear == false)
		{
			battle_start(info);
		}
		else if (dungeonIndex == Dungeon3Index && Dungeon3IsClear == false)
		{
			battle_start(info);
		}
		else
		{
			// Only the last entry is flagged as the end, so the dialogue box closes once after the
			// whole sequence. An empty list plays nothing.
			foreach (var item in _DLGList)
			{
				listCnt++;
				bool bEnd = false;

                if (listCnt == _DLGList.Count)
                {
                    bEnd = true;
                }

				OutputDLGformInfo(item, bEnd);
			}

			//전투 첫 초기화
			battle_start(info);
		}
    }

    public int getStep(SinglePlayScriptInfo info)
    {
        return step;
    }

    public void setStep(int newStep)
    {
        step = newStep;
    }

	public void OnAdvBattleStart(SinglePlayScriptInfo info)
	{
		SinglePlayScriptInfo_AdventureBattleStart info_ = info as SinglePlayScriptInfo_AdventureBattleStart;
		dungeonIndex = info_._dungeonInfo.Index;

        SetDungeonDLGList(dungeonIndex);
        // dungeon is found by name; renaming it makes mi null and the battle silently never
        // starts.
        System.Reflection.MethodInfo mi = GetType().GetMethod("dungeon");
        if (mi != null)
        {
            List<object> arguments = new List<object>();
            arguments.Add(info);
            mi.Invoke(this, arguments.ToArray());
        }
	}

	/// <summary>
	/// Keeps the previous list when the stage has none, so a list from an earlier stage can remain
	/// in use.
	/// </summary>
	public void SetDungeonDLGList(int dungeonIndex)
	{
		if (DbManager.Instance._data_SingleStory.GetStageDialogueList(dungeonIndex) != null)
		{
			_DLGList = DbManager.Instance._data_SingleStory.GetStageDialogueList(dungeonIndex);
		}
	}

	public void OutputDLGformInfo(DialogueInfo info, bool end = false)
	{
		//NPC 대사 일 때 : 참고 - 120608 15시 14분
		if (info.Dialogue_Type == 0 || info.Dialogue_Type == 1)
		{
			// The key "Temp" is shown as the raw key instead of being looked up.
			if (info.Dialogue_StringKey == "Temp")
			{
				DLG(info.Dialogue_Type, info.Slot_Number, info.Dialogue_StringKey, end);
			}
			else
			{
				DLG(info.Dialogue_Type, info.Slot_Number, str.GetString(info.Dialogue_StringKey, string.Empty, string.Empty, string.Empty, string.Empty), end);
			}
		}
		//일반 대사 일 때 : 참고 - 120608 15시 14분
		else if (info.Dialogue_Type == 2)
		{
			if (info.Dialogue_StringKey == "Temp")
			{
				DLG(info.Dialogue_Type, info.Image_Name, str.GetString(info.Dialogue_StringKey, string.Empty, string.Empty, string.Empty, string.Empty), end);
			}
			else
			{
				DLG(info.Dialogue_Type, info.Image_Name, str.GetString(info.Dialogue_StringKey, string.Empty, string.Empty, string.Empty, string.Empty), end);
			}
		}
        
	}

    /// <summary>
    /// Two checks run in sequence, so in dungeon 3 a single user-phase turn entry goes from step 1
    /// through step_2 to step_3.
    /// </summary>
    public override void OnTurnEnter(SinglePlayScriptInfo info)
    {
        //유저 턴이 시작되면
        if (TurnManager.Instance.GetControlledUnit().GetIsEnemy() == false && step == 1)
        {
            //튜토리얼 타일 선택으로 넘어감
            step_2(info as SinglePlayScriptInfo_AdventureBattleStart);
        }

        if (step == 2 && dungeonIndex == Dungeon3Index)
        {
            step_3(info as SinglePlayScriptInfo_AdventureBattleStart);
        }
    }

    public override void OnButtonClicked(SinglePlayScriptInfo_OnButtonClicked info)
    {
		//자동전투 버튼을 클릭하면 다음 step으로 넘어감
		if (step == 3 && info.uiObjectName == "11_AutoButton" && dungeonIndex == Dungeon3Index)
		{
            step_4(null);
		}
    }


	//HIDE UI - AUTO_BUTTON_UI(전투, 오토전투, 스킬 조합 버튼 등)
	void HideUI()
	{
		int[] HideUIList = new int[] {
			(int)BattleUI_ID.AUTO_BUTTON_UI,//자동전투 버튼
		};

		SET_PERMANANT_HIDE(true, HideUIList);
    }

	//Show UI - AUTO_BUTTON_UI(전투, 오토전투, 스킬 조합 버튼 등)
	void ShowUI()
	{
		int[] HideUIList = new int[] {
			(int)BattleUI_ID.AUTO_BUTTON_UI,//자동전투 버튼
		};

		SET_PERMANANT_HIDE(false, HideUIList);
    }
}
