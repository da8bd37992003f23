using System.Collections.Generic;

/// <summary>
/// First-battle tutorial: a linear state machine where each event handler checks step and calls the
/// next step method, which sets step itself.
/// </summary>
public class SinglePlayScript_TutorialGlobal : SinglePlayScriptBase
{
	int step = 0;

    /// <summary>
    /// Opens the tutorial: locks the UI, keeps the control bar visible, plays the intro and allows
    /// selection only at tile (4,12).
    /// </summary>
    public void step_1(SinglePlayScriptInfo info)
    {
        common_start();
		HideUI();

		List<BattleUI_ID> uiKeys = new List<BattleUI_ID> ();

		uiKeys.Add (BattleUI_ID.CONTROL_UI);
		BattleUI.Instance.SetPermanantHides (false, uiKeys);

		DLG(2, "Gaia_Card", StringUtil.GetString("Tutorial_Battle_01_01"), false);//전투가 시작되었습니다!
		DLG(2, "Gaia_Card", StringUtil.GetString("Tutorial_Battle_01_02"), true);//전투에서 승리하기 위해서는 상대의 모든 유닛을 쓰러뜨리거나, 상대의 마스터를 자신의 마스터가 사정거리 범위 안에 접촉하게 해야합니다.

        //V2.2 수정 
        //전투 가이드 툴팁 UI(오토 가이드 추가
        MESSAGE(StringUtil.GetString("Tutorial_Battle_msg_1"));

        // LOCK_TILE(false) clears the previous lock before the single-tile lock; the same
        // unlock-then-lock pair precedes every highlighted target below.
        LOCK_TILE(false);
        SHOW_FX(true, 0, "fd_indicator", 4, 12);
        LOCK_TILE(true, 4, 12);
        step = 1;
    }

    public void step_2(SinglePlayScriptInfo info)
    {
        SHOW_FX(false, 0);

        // Enables button 4 so the player can press "4_EndTurn", which OnButtonClicked needs to
        // leave step 2.
        int[] ControlButtons2 = new int[] {
			4, //턴 종료
		};
        TOGGLE_CONTROL_BUTTON(true, ControlButtons2);

        //V2.2 수정 
        //전투 가이드 툴팁 UI(오토 가이드 추가
        MESSAGE(StringUtil.GetString("Tutorial_Battle_msg_2"));

        SHOW_UI_FX(true, 0, "ui_indicator", 0.7f, 0.05f);

        step = 2;
    }

	//유닛을 선택해서 플레이어가 이동 시작함
    public void step_3(SinglePlayScriptInfo info)
    {
		// Disables the buttons again so only the highlighted tile at (5,11) can advance the
		// tutorial.
		int[] ControlButtons2 = new int[] {
			0, //맵뷰
			1, //기권
			2, //턴종료
			3, //유닛정보
			4, //게임스피드
			6, //스킬 뷰
		};
		TOGGLE_CONTROL_BUTTON(false, ControlButtons2);

        SHOW_UI_FX(false, 0);

        //V2.2 수정 
        //전투 가이드 툴팁 UI(오토 가이드 추가
        MESSAGE(StringUtil.GetString("Tutorial_Battle_msg_3"));

        //유닛이 목적지까지 이동하면
        //무속성 유닛을 선택해야 합니다.
        LOCK_TILE(false);
        SHOW_FX(true, 0, "fd_indicator", 5, 11);
        LOCK_TILE(true, 5, 11);
        step = 3;
    }

    public void step_4(SinglePlayScriptInfo info)
    {
        SHOW_FX(false, 0);

		int[] ControlButtons2 = new int[] {
			4, //턴 종료
		};
		TOGGLE_CONTROL_BUTTON(true, ControlButtons2);

        SHOW_UI_FX(true, 0, "ui_indicator", 0.7f, 0.05f);

        //V2.2 수정 
        //전투 가이드 툴팁 UI(오토 가이드 추가
        MESSAGE(StringUtil.GetString("Tutorial_Battle_msg_4"));

        step = 4;
    }

    public void step_5(SinglePlayScriptInfo info)
    {
		int[] ControlButtons2 = new int[] {
			0, //맵뷰
			1, //기권
			2, //턴종료
			3, //유닛정보
			4, //게임스피드
			6, //스킬 뷰
		};
		TOGGLE_CONTROL_BUTTON(false, ControlButtons2);

        SHOW_UI_FX(false, 0);

        //V2.2 수정 
        //전투 가이드 툴팁 UI(오토 가이드 추가
        MESSAGE(StringUtil.GetString("Tutorial_Battle_msg_5"));

        //유닛이 목적지까지 이동하면
        //무속성 유닛을 선택해야 합니다.
        LOCK_TILE(false);
        SHOW_FX(true, 0, "fd_indicator", 5, 12);
        LOCK_TILE(true, 5, 12);
        step = 5;
    }

    public void step_6(SinglePlayScriptInfo info)
    {
        SHOW_FX(false, 0);

		int[] ControlButtons2 = new int[] {
			4, //턴 종료
		};
		TOGGLE_CONTROL_BUTTON(true, ControlButtons2);

        SHOW_UI_FX(true, 0, "ui_indicator", 0.7f, 0.05f);

        //V2.2 수정 
        //전투 가이드 툴팁 UI(오토 가이드 추가
        MESSAGE(StringUtil.GetString("Tutorial_Battle_msg_6"));

        step = 6;
    }

    /// <summary>
    /// Step 7 disables end turn; the next two turn entries pass through steps 8 and 9 without
    /// player input.
    /// </summary>
    public void step_7(SinglePlayScriptInfo info)
    {
		int[] ControlButtons3 = new int[] {
			4, //턴 종료
		};
		TOGGLE_CONTROL_BUTTON(false, ControlButtons3);

        SHOW_FX(false, 0);
        SHOW_UI_FX(false, 0);

        //V2.2 수정 
        //전투 가이드 툴팁 UI(오토 가이드 추가
        MESSAGE(StringUtil.GetString("Tutorial_Battle_msg_7"));

        step = 7;
    }

    public void step_8(SinglePlayScriptInfo info)
    {
        SHOW_FX(false, 0);
        SHOW_UI_FX(false, 0);

        step = 8;
    }

    public void step_9(SinglePlayScriptInfo info)
    {
        SHOW_FX(false, 0);
        SHOW_UI_FX(false, 0);

        step = 9;
    }

    /// <summary>
    /// Reached only at the start of a non-enemy turn; waits for the character change button, which
    /// OnClickChangeCharacter maps from 10 to 11.
    /// </summary>
    public void step_10(SinglePlayScriptInfo info)
    {
		int[] ControlButtons2 = new int[] {
			0, //맵뷰
			1, //기권
			2, //턴종료
			3, //유닛정보
			4, //게임스피드
			6, //스킬 뷰
		};
		TOGGLE_CONTROL_BUTTON(false, ControlButtons2);

        //자신의 유닛 선택이 끝나면 플레이어의 유닛이 3명 모두 선택되었음을 알린다.
        SHOW_UI_FX(false, 0);
        SHOW_FX(false, 0);
        DLG(2, "Gaia_Card", StringUtil.GetString("Tutorial_Battle_10_01"), true); //"훌륭해! 이대로 뽀이와 적을 무찔러줘!"

        //V2.2 수정 
        //전투 가이드 툴팁 UI(오토 가이드 추가
        MESSAGE(StringUtil.GetString("Tutorial_Battle_msg_10"));

        LOCK_TILE(false);

        //오핏을 선택하도록 유도한다.
        LOCK_TILE(true, 5, 12);
        SHOW_FX(true, 0, "fd_indicator", 5, 12);
        step = 10;
    }

    /// <summary>
    /// Enables skill view (6) and highlights (5,9); the enemy selection there moves to step 12.
    /// </summary>
    public void step_11(SinglePlayScriptInfo info)
    {
        SHOW_FX(false, 0);

		int[] ControlButtons3 = new int[] {
			6, //스킬 뷰
		};
		TOGGLE_CONTROL_BUTTON(true, ControlButtons3);

        DLG(2, "Gaia_Card", StringUtil.GetString("Tutorial_Battle_11_01"), true);

        LOCK_TILE(false);

        //데몬소드를 선택하도록 유도한다.
        LOCK_TILE(true, 5, 9);
        SHOW_FX(true, 0, "fd_indicator", 5, 9);

        //V2.2 수정 
        //전투 가이드 툴팁 UI(오토 가이드 추가
        MESSAGE(StringUtil.GetString("Tutorial_Battle_msg_11"));

        step = 11;
    }

    public void step_12(SinglePlayScriptInfo info)
    {
        SHOW_FX(false, 0);

        //V2.2 수정 
        //전투 가이드 툴팁 UI(오토 가이드 추가
        MESSAGE(StringUtil.GetString("Tutorial_Battle_msg_12"));

        SHOW_UI_FX(false, 0);

        LOCK_TILE(false);

        LOCK_TILE(true, 5, 9);
        SHOW_FX(true, 0, "fd_indicator", 5, 9);
        step = 12;
    }

    public void step_13(SinglePlayScriptInfo info)
    {
        SHOW_FX(false, 0);

        //자신의 유닛 선택이 끝나면 플레이어의 유닛이 3명 모두 선택되었음을 알린다.
        DLG(2, "Gaia_Card", StringUtil.GetString("Tutorial_Battle_13_01"), false);//좋아, 이제 남은 두 명을 움직여줘!
        DLG(2, "Gaia_Card", StringUtil.GetString("Tutorial_Battle_13_02"), true);//오른쪽에 보이는 못생긴 뱀 흡혈귀 같은 녀석은 유닛의 체력을 회복시켜줄거야.

        SHOW_UI_FX(false, 0);

        //V2.2 수정 
        //전투 가이드 툴팁 UI(오토 가이드 추가
        MESSAGE(StringUtil.GetString("Tutorial_Battle_msg_13"));

        LOCK_TILE(false);

        //귀뚜라미를 선택하도록 유도한다.
        SHOW_FX(true, 0, "fd_indicator", 6, 11);
        LOCK_TILE(true, 6, 11);
        step = 13;
    }

    public void step_14(SinglePlayScriptInfo info)
    {
		int[] ControlButtons3 = new int[] {
			6, //스킬 뷰
		};
		TOGGLE_CONTROL_BUTTON(true, ControlButtons3);

        SHOW_FX(false, 0);
        SHOW_UI_FX(false, 0);

        //V2.2 수정 
        //전투 가이드 툴팁 UI(오토 가이드 추가
        MESSAGE(StringUtil.GetString("Tutorial_Battle_msg_14"));

        LOCK_TILE(false);

        //유니콘을 선택하도록 유도한다.
        SHOW_FX(true, 0, "fd_indicator", 6, 10);
        LOCK_TILE(true, 6, 10);
        step = 14;
    }

    /// <summary>
    /// Same target (6,10) as step 14; the next turn entry moves on to step 16.
    /// </summary>
    public void step_15(SinglePlayScriptInfo info)
    {
		int[] ControlButtons3 = new int[] {
			6, //스킬 뷰
		};
		TOGGLE_CONTROL_BUTTON(true, ControlButtons3);

        SHOW_FX(false, 0);
        SHOW_UI_FX(false, 0);

        //V2.2 수정 
        //전투 가이드 툴팁 UI(오토 가이드 추가
        MESSAGE(StringUtil.GetString("Tutorial_Battle_msg_15"));

        LOCK_TILE(false);

        //유니콘을 선택하도록 유도한다.
        SHOW_FX(true, 0, "fd_indicator", 6, 10);
        LOCK_TILE(true, 6, 10);
        step = 15;
    }

    public void step_16(SinglePlayScriptInfo info)
    {
        SHOW_FX(false, 0);

        DLG(2, "Gaia_Card", StringUtil.GetString("Tutorial_Battle_16_01"), false);//이제 마지막 남은 헬물소를 제압해줘!
        DLG(2, "Gaia_Card", StringUtil.GetString("Tutorial_Battle_16_02"), true);//오핏을 사용하면 유닛을 기절시킬 수 있어. 하지만 기절 상태에서 받는 피해는 아주 크기 때문에 조심해!

        SHOW_UI_FX(false, 0);

        //V2.2 수정 
        //전투 가이드 툴팁 UI(오토 가이드 추가
        MESSAGE(StringUtil.GetString("Tutorial_Battle_msg_16"));

        LOCK_TILE(false);

        //헬물소를 선택하도록 유도
        SHOW_FX(true, 0, "fd_indicator", 5, 10);
        LOCK_TILE(true, 5, 10);
        step = 16;
    }

    public void step_17(SinglePlayScriptInfo info)
    {
		int[] ControlButtons3 = new int[] {
			6, //스킬 뷰
		};
		TOGGLE_CONTROL_BUTTON(true, ControlButtons3);

        SHOW_FX(false, 0);
        SHOW_UI_FX(false, 0);

        //V2.2 수정 
        //전투 가이드 툴팁 UI(오토 가이드 추가
        MESSAGE(StringUtil.GetString("Tutorial_Battle_msg_17"));

        LOCK_TILE(false);

        //타일을 선택하여 유닛을 움직이도록 유도
        SHOW_FX(true, 0, "fd_indicator", 6, 10);
        LOCK_TILE(true, 6, 10);
        step = 17;
    }

    public void step_18(SinglePlayScriptInfo info)
    {
        SHOW_FX(false, 0);
        SHOW_UI_FX(false, 0);

        //V2.2 수정 
        //전투 가이드 툴팁 UI(오토 가이드 추가
        MESSAGE(StringUtil.GetString("Tutorial_Battle_msg_18"));

        LOCK_TILE(false);

        //유니콘을 선택하도록 유도
        SHOW_FX(true, 0, "fd_indicator", 6, 10);
        LOCK_TILE(true, 6, 10);
        step = 18;
    }

    /// <summary>
    /// Steps 19 to 21 only clear effects and count turn entries until a non-enemy turn reaches step
    /// 22.
    /// </summary>
    public void step_19(SinglePlayScriptInfo info)
    {
        SHOW_FX(false, 0);
        SHOW_UI_FX(false, 0);
        step = 19;
    }

    public void step_20(SinglePlayScriptInfo info)
    {
        SHOW_FX(false, 0);
        SHOW_UI_FX(false, 0);
        step = 20;
    }

    public void step_21(SinglePlayScriptInfo info)
    {
        SHOW_FX(false, 0);
        SHOW_UI_FX(false, 0);
        step = 21;
    }

    public void step_22(SinglePlayScriptInfo info)
    {
        SHOW_FX(false, 0);

        DLG(2, "Gaia_Card", StringUtil.GetString("Tutorial_Battle_22_01"), true);//헬물소 제압에 성공했어! 그렇지만 아직 마지막 마스터 흡혈귀가 남았어! 마무리까지 전력을 다해줘!

        SHOW_FX(false, 0);
        SHOW_UI_FX(false, 0);

        LOCK_TILE(false);

        //흡혈귀를 선택하도록 유도
        SHOW_FX(true, 0, "fd_indicator", 5, 10);
        LOCK_TILE(true, 5, 10);

        //V2.2 수정 
        //전투 가이드 툴팁 UI(오토 가이드 추가
        MESSAGE(StringUtil.GetString("Tutorial_Battle_msg_22"));

        step = 22;
    }

    /// <summary>
    /// Locks every tile and enables only map view (0); the player must press "0_Skill1" to reach
    /// step 24.
    /// </summary>
    public void step_23(SinglePlayScriptInfo info)
    {
		List<BattleUI_ID> uiKeys = new List<BattleUI_ID> ();

		uiKeys.Add (BattleUI_ID.CONTROL_UI);
		BattleUI.Instance.SetPermanantHides (false, uiKeys);

        SHOW_FX(false, 0);
        SHOW_UI_FX(false, 0);

        LOCK_TILE(false);
        // The plain lock after the unlock blocks all tiles so only the skill button is usable.
        LOCK_TILE(true);

        SHOW_UI_FX(true, 0, "ui_indicator", 0.43f, 0.05f);

		int[] ControlButtons3 = new int[] {
			0, //맵뷰
		};
		TOGGLE_CONTROL_BUTTON(true, ControlButtons3);

        //V2.2 수정 
        //전투 가이드 툴팁 UI(오토 가이드 추가
        MESSAGE(StringUtil.GetString("Tutorial_Battle_msg_23"));

        //스킬을 사용하도록 유도
        step = 23;
    }

    public void step_24(SinglePlayScriptInfo info)
    {
        SHOW_FX(false, 0);
        SHOW_FX(false, 0);
        SHOW_UI_FX(false, 0);

        LOCK_TILE(false);
        SHOW_FX(true, 0, "fd_indicator", 5, 9);
        LOCK_TILE(true, 5, 9);

		int[] ControlButtons3 = new int[] {
			0, //맵뷰
		};
		TOGGLE_CONTROL_BUTTON(false, ControlButtons3);

        //V2.2 수정 
        //전투 가이드 툴팁 UI(오토 가이드 추가
        MESSAGE(StringUtil.GetString("Tutorial_Battle_msg_24"));

        step = 24;
    }

    /// <summary>
    /// Last step: returns the turn info panel and all control buttons, since the tutorial no longer
    /// limits play.
    /// </summary>
    public void step_25(SinglePlayScriptInfo info)
    {
        SHOW_FX(false, 0);

        //흡혈귀에게 체력을 피해를 주면
        //튜토리얼이 완료됨을 알림
        DLG(2, "Gaia_Card", StringUtil.GetString("Tutorial_Battle_25_01"), true);//좋아! 전투에서 승리하면 잊지 않고 사무실로 돌아와줘.

        //V2.2 수정 
        //전투 가이드 툴팁 UI(오토 가이드 추가
        MESSAGE(StringUtil.GetString("Tutorial_Battle_msg_25"));

        SHOW_FX(false, 0);
        SHOW_UI_FX(false, 0);
        LOCK_TILE(false);

        //turninfo 켜기
        int[] UIList = new int[] {
			(int)BattleUI_ID.TURNINFO_UI,//턴 정보(턴,페이즈 작은버튼) : 참고 - 120606 19시 32분
		};
        // The permanent hide must be lifted before toggling, or TURNINFO_UI stays hidden.
        SET_PERMANANT_HIDE(false, UIList);
        TOGGLE_UI(true, UIList);

        //fold, unfold 기능제한 버튼 켜기
        int[] ControlButtons2 = new int[] {
			0, //맵뷰
			1, //기권
			2, //턴종료
			3, //유닛정보
			4, //게임스피드
			6, //스킬 뷰
		};
        TOGGLE_CONTROL_BUTTON(true, ControlButtons2);

        step = 25;
    }

    //HIDE UI - TURNINFO_UI(턴 정보), AUTO_BUTTON_UI(전투, 오토전투, 스킬 조합 버튼 등)
    void HideUI()
    {
        int[] HideUIList = new int[] {
            (int)BattleUI_ID.TURNINFO_UI,//턴 정보(턴,페이즈 작은버튼) : 참고 - 120606 19시 32분
			(int)BattleUI_ID.AUTO_BUTTON_UI,//자동전투 버튼
		};

        SET_PERMANANT_HIDE(true, HideUIList);
    }

    //Show UI - TURNINFO_UI(턴 정보), AUTO_BUTTON_UI(전투, 오토전투, 스킬 조합 버튼 등)
    void ShowUI()
    {
        int[] HideUIList = new int[] {
            (int)BattleUI_ID.TURNINFO_UI,//턴 정보(턴,페이즈 작은버튼) : 참고 - 120606 19시 32분
			(int)BattleUI_ID.AUTO_BUTTON_UI,//자동전투 버튼
		};

        SET_PERMANANT_HIDE(false, HideUIList);
    }

    /// <summary>
    /// Clears permanent hides on auto, menu and speed buttons but then hides turn info and auto for
    /// this run, and locks all tiles.
    /// </summary>
    void common_start()
    {
		List<BattleUI_ID> uiKeys = new List<BattleUI_ID> ();
		uiKeys.Add (BattleUI_ID.AUTO_BUTTON_UI);
		uiKeys.Add (BattleUI_ID.MENU_BUTTON_UI);
		uiKeys.Add (BattleUI_ID.GAME_SPEED_BUTTON_UI);

		BattleUI.Instance.SetPermanantHides (false, uiKeys);

        MESSAGE_OFF();

        int[] UIList = new int[] {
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
		6, //스킬 뷰
		};
        TOGGLE_CONTROL_BUTTON(false, ControlButtons);

        LOCK_TILE(true);

    }

    void common_end()
    {
        //모두 잠금을 풀어준다.
        LOCK_TILE(false);
        int[] UIList = new int[] {
		(int)BattleUI_ID.TURNINFO_UI,//턴 정보(턴,페이즈 작은버튼) : 참고 - 120606 19시 32분
		(int)BattleUI_ID.AUTO_BUTTON_UI,//자동전투 : 참고 - 120606 19시 32분
		           };

        TOGGLE_UI(true, UIList);

        int[] ControlButtons = new int[] {
		0, //맵뷰
		1, //기권
		2, //턴종료
		3, //유닛정보
		4, //게임스피드
		6, //스킬 뷰
		};
        TOGGLE_CONTROL_BUTTON(true, ControlButtons);
    }

	public void end_tutorial(SinglePlayScriptInfo info)
	{
		SHOW_FX (false, 0); //strange 138에서 사출구를 켜면 튜토리얼이 꼬여서 이부분 추가 : 참고 - 120929
		MESSAGE_OFF (); //튜토리얼용 메시지 끄기
	}

    public int getStep(SinglePlayScriptInfo info)
    {
		return step;
    }

    public void setStep(int newStep)
    {
        step = newStep;
    }

	/// <summary>
	/// Tile selection advances from steps 1, 3, 5, 13 and 16; every other step ignores it.
	/// </summary>
	public override void OnTileSelected(SinglePlayScriptInfo info)
	{
        //타일 선택 처리
        if (step == 1)
        {
            //플레이어 유닛이 선택가능
            step_2(null);
        }
        else if (step == 3)
        {
            //무속성 유닛을 선택하면
            step_4(null);
        }
        else if (step == 5)
        {
            //유닛을 선택하면
            step_6(null);
        }
        else if (step == 13)
        {
            //무속성 유닛을 선택하면
            step_14(null);
        }
        else if (step == 16)
        {
            //무속성 유닛을 선택하면
            step_17(null);
        }
	}

	public override void OnUnitMoveExit(SinglePlayScriptInfo info)
	{
		//step2 튜토리얼인 경우 유닛이 이동 완료되면
		if (step == 2)
		{
			step_3(null);
		}
	}

	/// <summary>
	/// Step 3 can be left by either a tile or an enemy selection; whichever comes first wins.
	/// </summary>
	public override void OnEnemySelected(SinglePlayScriptInfo info)
	{
        //적 선택 처리
        if (step == 3)
        {
            step_4(null);
        }
        else if (step == 11)
        {
            //무속성 유닛을 선택하면
            step_12(null);

        }
        else if (step == 14)
        {
            //무속성 유닛을 선택하면
            step_15(null);

        }
        else if (step == 17)
        {
            //무속성 유닛을 선택하면
            step_18(null);
        }
	}
    
	/// <summary>
	/// Clears the guide message and highlight as soon as an attack starts.
	/// </summary>
	public override void OnUnitAttackEnter (SinglePlayScriptInfo info)
    {
		MESSAGE_OFF ();
		SHOW_FX (false, 0);

    }

	/// <summary>
	/// Both step 9 and step 21 wait for the player's turn; enemy turns leave step unchanged.
	/// </summary>
	public override void OnTurnEnter(SinglePlayScriptInfo info)
	{
        if (step == 7)
        {
            step_8(null);
        }
        else if (step == 8)
        {
            step_9(null);
        }
        else if (step == 9 && info.jsUnit.isEnemy == false)
        {
            step_10(null);

        }
        else if (step == 12)
        {
            step_13(null);
        }
        else if (step == 15)
        {
            step_16(null);
        }
        else if (step == 17)
        {
            step_18(null);
        }
        else if (step == 18)
        {
            step_19(null);
        }
        else if (step == 19)
        {
            step_20(null);
        }
        else if (step == 20)
        {
            step_21(null);
        }
        else if (step == 21 && info.jsUnit.isEnemy == false)
        {
            step_22(null);
        }
        else if (step == 24)
        {
            step_25(null);
        }
	}

    public override void OnButtonClicked(SinglePlayScriptInfo_OnButtonClicked info)
    {
        if (step == 2 && info.uiObjectName == "4_EndTurn")
        {
            //턴 종료 버튼을 클릭하면 다음 step으로 넘어감
            step_3(null);
        }
        else if (step == 4 && info.uiObjectName == "4_EndTurn")
        {
            //턴 종료 버튼을 클릭하면 다음 step으로 넘어감
            step_5(null);
        }
        else if (step == 6 && info.uiObjectName == "4_EndTurn")
        {
            //턴 종료 버튼을 클릭하면 다음 step으로 넘어감
            step_7(null);
        }
        else if (step == 23 && info.uiObjectName == "0_Skill1")
        {
            //스킬 1을 사용
            step_24(null);
        }
    }

    //캐릭터 변경 버튼 : 참고 - 0917
    public override void OnClickChangeCharacter(SinglePlayScriptInfo info)
    {
        if(step == 10)
        {
            step_11(null);
        }
        else if (step == 22)
        {
            step_23(null);
        }
    }
}
