/*
 * Runs the battle script commands that tutorial and scripted sequences issue by name. Each public
 * upper-case method, such as LOCK_TILE or DLG, only forwards its name and arguments to
 * Manage_Command and returns 0 at once. A coroutine then waits while a timed message or dialogue
 * is showing and calls the matching underscore method by reflection. _isDoingMessage is the shared
 * gate: DoMessage and DoDialogue set it for as long as they run, so commands issued meanwhile run
 * in order once they finish. Init must be called first, because every command uses _scriptMgr to
 * start coroutines or reach tile state.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;


public class SinglePlayScript_CommandManager
{
	/// <summary>
	/// Owner of the tile-lock state and host for every coroutine started here.
	/// </summary>
	private SinglePlayScriptManager _scriptMgr;


	
	/// <summary>
	/// True while a timed message or dialogue runs; _manage_command polls it every frame before it
	/// runs any queued command.
	/// </summary>
	private bool _isDoingMessage = false;


	public SinglePlayScript_CommandManager()
	{

	}


	public void Init(SinglePlayScriptManager scriptMgr, object scriptEngine = null)
	{
		this._scriptMgr = scriptMgr;
	}

	/// <summary>
	/// Arguments are (true, row, col) to add one tile to the allowed list, (true) to lock all
	/// tiles, or (false) to unlock everything. A true flag with any other argument count changes
	/// nothing.
	/// </summary>
	public int _LOCK_TILE(params object[] paramList)
	{
		bool isLocked = System.Convert.ToBoolean(paramList[0]);


		if (isLocked == true)
		{
			if (paramList.Length == 3)
			{
				int row = System.Convert.ToInt32(paramList[1]);
				int col = System.Convert.ToInt32(paramList[2]);

				Tile tile = GameManager.Instance.map[row][col];
				_scriptMgr._availableTile.Add(tile);
			}
			else if (paramList.Length == 1)
			{
				_scriptMgr._allTileLocked = true;
			}
		}
		else
		{
			_scriptMgr._allTileLocked = false;
			// Unlocking clears both the global flag and the per-tile list, so a later lock starts
			// from an empty set.
			_scriptMgr._availableTile.Clear();
		}


		return 0;
	}

	public int _SET_PERMANANT_HIDE(params object[] paramList)
	{
		bool isHide = System.Convert.ToBoolean(paramList[0]);

		List<BattleUI_ID> checkList = new List<BattleUI_ID>();
		// The second argument must be an int array of BattleUI_ID values; each one is cast to the
		// enum before the call.
		int[] uiIdList = (int[])paramList[1];
		foreach (int index in uiIdList)
		{
			checkList.Add((BattleUI_ID)index);
		}

		BattleUI.Instance.SetPermanantHides(isHide, checkList);

		return 0;
	}

	public int _TOGGLE_UI(params object[] paramList)
	{
		bool bEnable = System.Convert.ToBoolean(paramList[0]);

		List<BattleUI_ID> checkList = new List<BattleUI_ID>();
		int[] uiIdList = (int[])paramList[1];
		foreach (int index in uiIdList)
		{
			checkList.Add((BattleUI_ID)index);
		}

		BattleUI.Instance.ToggleUIs(bEnable, checkList);

		return 0;
	}

	public int _TOGGLE_CONTROL_BUTTON(params object[] paramList)
	{
		bool bEnable = System.Convert.ToBoolean(paramList[0]);

		List<int> checkList = new List<int>();
		int[] uiIdList = (int[])paramList[1];
		foreach (int index in uiIdList)
		{
			int controlButtonIndex = index;
			// Only indices 0 to 5 are passed on; any others are dropped. For example, [2, 7, -1]
			// sends only [2].
			if (0 <= controlButtonIndex && controlButtonIndex <= 5)
			{
				checkList.Add(controlButtonIndex);
			}
		}

		BattleUI.Instance.ToggleControlButton(bEnable, checkList);

		return 0;
	}

	/// <summary>
	/// Arguments are (show, channel, fxName, x, y, loop). Hiding needs only the first two, and loop
	/// defaults to false when no sixth argument is given.
	/// </summary>
	public int _SHOW_UI_FX(params object[] paramList)
	{
		bool isShow = System.Convert.ToBoolean(paramList[0]);
		int ch = System.Convert.ToInt32(paramList[1]);
		bool enableLoop = false;

		if (paramList.Length > 5)
		{
			enableLoop = System.Convert.ToBoolean(paramList[5]);
		}

		NSDebug.DebugLog(string.Format("SHOW_UI_FX: {0}, ch:{1}", isShow.ToString(), ch));

		if (isShow)
		{
			string fxName = paramList[2].ToString();
			float posX = (float)System.Convert.ToDouble (paramList[3]);
			float posY = (float)System.Convert.ToDouble (paramList[4]);

			Camera uiCam = BattleUI.Instance._uiCamTransform.GetComponent<Camera>();
			// x and y are viewport coordinates, 0 to 1 across the UI camera. For example, (0.5,
			// 0.5) places the effect at the screen centre, converted here to a world position.
			Vector3 worldPos = uiCam.ViewportToWorldPoint(new Vector3(posX, posY, 0));

			_scriptMgr.StartCoroutine(FxManager.Inst.PlayUIEffect(fxName, ch, worldPos, enableLoop, true));
		}
		else
		{
			// Effects are stopped by channel, so the channel must match the one given when the
			// effect was shown.
			FxManager.Inst.StopUIEffect(ch);
		}


		return 0;
	}

	public int _SHOW_FX(params object[] paramList)
	{
		bool isShow = System.Convert.ToBoolean(paramList[0]);
		int ch = System.Convert.ToInt32(paramList[1]);

		NSDebug.DebugLog(string.Format("SHOW_FX: {0}, ch:{1}", isShow.ToString(), ch));

		if (isShow)
		{
			string fxName = paramList[2].ToString();
			int row = System.Convert.ToInt32(paramList[3]);
			int col = System.Convert.ToInt32(paramList[4]);


			Tile tile = GameManager.Instance.map[row][col];
			// The effect is placed at the world position of the tile at map[row][col].
			_scriptMgr.StartCoroutine(FxManager.Inst.PlayEffect(fxName, ch, tile.cachedTransform.position, true, null));
		}
		else
		{
			FxManager.Inst.StopEffect(ch);
		}
		return 0;
	}

	public void _SET_AUTO(params object[] paramList)
	{
		if (BattleUI.Instance != null)
		{
			BattleUI.Instance.PostInit();
		}
	}

	/// <summary>
	/// With one argument the tutorial message stays up until MESSAGE_OFF. With two, it hides itself
	/// after the given number of seconds, and queued commands wait for it to finish.
	/// </summary>
	public int _MESSAGE(params object[] paramList)
	{
		NSDebug.DebugLog(string.Format("message: {0}", paramList[0].ToString()));


		if (paramList.Length == 1)
		{
			BattleShowUI.Instance.ShowUI(BattleShowUI.TUTORIAL, true,
				new BattleShowUI_Tutorial_Args(paramList[0].ToString()));
		}
		else if (paramList.Length == 2)
		{
			string message = paramList[0].ToString();
			float duration = (float)System.Convert.ToDouble(paramList[1]);
			
			_scriptMgr.StartCoroutine(DoMessage(message, duration));
		}

		return 0;
	}

	private IEnumerator DoMessage(string msg, float duration)
	{
		_isDoingMessage = true;

		BattleShowUI.Instance.ShowUI(BattleShowUI.TUTORIAL, true,
			new BattleShowUI_Tutorial_Args(msg));

		yield return new WaitForSeconds(duration);

		BattleShowUI.Instance.ShowUI(BattleShowUI.TUTORIAL, false, null);

		_isDoingMessage = false;
	}

	public int _MESSAGE_OFF(params object[] paramList)
	{
		NSDebug.DebugLog(string.Format("message off"));

		BattleShowUI.Instance.ShowUI(BattleShowUI.TUTORIAL, false, null);



		return 0;
	}

	/// <summary>
	/// Starts a named sequence on the current script instance; empty names are ignored.
	/// </summary>
	public int _PLAY_SEQUENCE(params object[] paramList)
	{
		NSDebug.DebugLog(string.Format("play sequence: {0}", paramList[0].ToString()));

		if (paramList != null)
		{
			if ( paramList.Length > 0 )
			{
				string sequenceName = paramList[0].ToString();
				if (!string.IsNullOrEmpty(sequenceName))
				{
					SinglePlayScriptManager.Inst.scriptInst.PlaySequence(sequenceName);
				}
			}
		}

		return 0;
	}

	public int _FOCUS(params object[] paramList)
	{
		bool isEnemy = System.Convert.ToBoolean(paramList[0]);
		int unitNum = System.Convert.ToInt32(paramList[1]);

		NSDebug.DebugLog(string.Format("focus: isEnemy-{0}, unitNum-{1}", 
			isEnemy, unitNum));

		Unit focusedUnit = null;
		if (isEnemy == true)
		{
			focusedUnit = GameManager.Instance._enemyUnits[unitNum];
		}
		else
		{
			focusedUnit = GameManager.Instance._userUnits[unitNum];
		}

		// The camera jumps to the unit straight away instead of moving there over time. The index
		// is used on the unit list directly.
		GameManager.Instance._battleCamCtrl.SetPositionInstantly(focusedUnit.cachedTransform.position);

		return 0;
	}



	/// <summary>
	/// Sample) - 0/5/Message
	/// </summary>
	/// <param name="paramList">Parameter list.</param>
	public int _DoDialogue(params object[] paramList)
	{
		// paramList[0] picks the side: 0 for user units, 1 for enemy units and 2 for a monster
		// named by paramList[1].
		int unitFlag = System.Convert.ToInt32(paramList[0]);
		int unitNum = 0;

		Unit focusedUnit = null;
		HeroInfo HI = null;
		List<Unit> unitList = null;
		string unitScriptName = string.Empty;
		string message = paramList[2].ToString();

		NSDebug.Log(string.Format("focus: isEnemy-{0}, unitNum-{1}", unitFlag, unitNum), LogCat.SCRIPT_COMMAND_TEST);

		// User Unit
		if (unitFlag == 0)
		{
			unitNum = System.Convert.ToInt32(paramList[1]);
			unitList = GameManager.Instance._userUnits;

			if (0 <= unitNum && unitNum < unitList.Count)
			{
				focusedUnit = unitList[unitNum];
			}
			else
			{
				// When the unit number is outside the list, a random unit is picked instead.
				focusedUnit = unitList[UnityEngine.Random.Range(0, unitList.Count-1)];
			}

			if (focusedUnit != null)
			{
				HI = focusedUnit._unitVars.GetHeroInfo();
			}

			// The camera follows this unit until DoDialogue sets _focusedObject back to null.
			GameManager.Instance._battleCamCtrl._focusedObject = focusedUnit;

			// The message "Temp" plays a random built-in line: Range(0, 3) yields 0, 1 or 2, which
			// select BEGIN, BASE or ATTACK.
			if (message == "Temp")
			{
				int rand = UnityEngine.Random.Range(0, 3);
				if (rand == 0)
				{
					BattleUI.Instance.PlayDialogue(BattleDialogueType.BEGIN, HI, false);
				}
				else if (rand == 1)
				{
					BattleUI.Instance.PlayDialogue(BattleDialogueType.BASE, HI, false);
				}
				else if (rand == 2)
				{
					BattleUI.Instance.PlayDialogue(BattleDialogueType.ATTACK, HI, false);
				}
			}
			else
			{
				BattleUI.Instance.PlayDialogue(message, HI, false);
			}

		}
		// Enemy Unit
		else if (unitFlag == 1)
		{
			unitNum = System.Convert.ToInt32(paramList[1]);
			unitList = GameManager.Instance._enemyUnits;

			if (0 <= unitNum && unitNum < unitList.Count)
			{
				focusedUnit = unitList[unitNum];
			}
			else
			{
				focusedUnit = unitList[UnityEngine.Random.Range(0, unitList.Count-1)];
			}

			if (focusedUnit != null)
			{
				HI = focusedUnit._unitVars.GetHeroInfo();
			}

			GameManager.Instance._battleCamCtrl._focusedObject = focusedUnit;

			if (message == "Temp")
			{
				int rand = UnityEngine.Random.Range(0, 3);
				if (rand == 0)
				{
					BattleUI.Instance.PlayDialogue(BattleDialogueType.BEGIN, HI, false);
				}
				else if (rand == 1)
				{
					BattleUI.Instance.PlayDialogue(BattleDialogueType.BASE, HI, false);
				}
				else if (rand == 2)
				{
					BattleUI.Instance.PlayDialogue(BattleDialogueType.ATTACK, HI, false);
				}
			}
			else
			{
				BattleUI.Instance.PlayDialogue(message, HI, false);
			}
		}
		// Monster Name
		else if (unitFlag == 2)
		{
			unitScriptName = System.Convert.ToString(paramList[1]);

			BattleUI.Instance.PlayDialogue(message, unitScriptName, false);
		}

		return 0;
	}
	
	IEnumerator DoDialogue(params object[] paramList)
	{
		_isDoingMessage = true;

		_DoDialogue(paramList);


		string message = paramList[2].ToString();
		int strLen = message.ToCharArray().Length;
		// Typing time is 30 characters per second, so a 60-character line types for 2 seconds and
		// then stays on screen for 5 more.
		float stringDuration = (float)strLen / 30;


		float elapsed = 0.0f;
		float duration = 5.0f;

		bool bWriteEffect = true;


		while(true)
		{
			elapsed += Time.deltaTime;

			if (elapsed >= stringDuration)
				bWriteEffect = false;

			// A click during typing sets the typing end 0.2 s in the past, so the next frame ends
			// the effect. The same click cannot also close the line, because bWriteEffect stays
			// true for the rest of this frame.
			if (bWriteEffect && Input.GetMouseButtonDown(0))
				stringDuration = elapsed - 0.2f;
			
			if (elapsed >= duration + stringDuration)
				break;

			// Once typing is done, a click closes the line early and plays the select sound.
			// Otherwise the line closes after the full typing time plus 5 seconds.
			if (!bWriteEffect && Input.GetMouseButtonDown(0))
			{
				SoundManager.Instance.PlayEffectSound("SelectButton", false);
				break;
			}
				
			
			yield return null;
		}

		// paramList[3]: LastDialouge
		if (paramList.Length > 3 && paramList[3] != null)
		{
			// paramList[3] = true marks the last line of a conversation and closes the dialogue
			// window.
			bool lastDialogue = System.Convert.ToBoolean(paramList[3]);
			if (lastDialogue == true)
			{
				BattleUI.Instance.StopDialouge();
			}
		}
		


		GameManager.Instance._battleCamCtrl._focusedObject = null;

		// Waits one more frame before clearing the gate, so the click that closed this line is no
		// longer down when the next queued command starts.
		yield return null;

		_isDoingMessage = false;
	}

	/// <summary>
	/// 대사 출력, 캐릭터: 커맨드에서 특정 유닛 지정 가능
	/// </summary>
	/// <param name="paramList">유닛 진영(0:아군 유닛, 1:적군 유닛, 2:몬스터), 유닛 번호(0이 첫번째) 또는 몬스터 이름, 대사, 마지막 대사 여부</param>
	public int _DLG(params object[] paramList)
	{		
		// Called through DLG, so this runs only after any earlier dialogue has cleared
		// _isDoingMessage.
		_scriptMgr.StartCoroutine(DoDialogue(paramList));
		return 0;
	}


	public int LOCK_TILE(params object[] paramList)
	{
		return this.Manage_Command(MethodBase.GetCurrentMethod().Name, paramList);
	}

	public int TOGGLE_UI(params object[] paramList)
	{
		return Manage_Command(MethodBase.GetCurrentMethod().Name, paramList);
	}
	public int TOGGLE_CONTROL_BUTTON(params object[] paramList)
	{
		return Manage_Command(MethodBase.GetCurrentMethod().Name, paramList);
	}

	public int SHOW_UI_FX(params object[] paramList)
	{
		return Manage_Command(MethodBase.GetCurrentMethod().Name, paramList);
	}

	public int SHOW_FX(params object[] paramList)
	{
		return Manage_Command(MethodBase.GetCurrentMethod().Name, paramList);
	}

	public int MESSAGE(params object[] paramList)
	{
		return Manage_Command(MethodBase.GetCurrentMethod().Name, paramList);
	}

	public int MESSAGE_OFF(params object[] paramList)
	{
		return Manage_Command(MethodBase.GetCurrentMethod().Name, paramList);
	}

	public int PLAY_SEQUENCE(params object[] paramList)
	{
		return Manage_Command(MethodBase.GetCurrentMethod().Name, paramList);
	}

	public int FOCUS(params object[] paramList)
	{
		return Manage_Command(MethodBase.GetCurrentMethod().Name, paramList);
	}


	public int DLG(params object[] paramList)
	{
		return Manage_Command(MethodBase.GetCurrentMethod().Name, paramList);
	}

	public int SET_AUTO(params object[] paramList)
	{
		return Manage_Command(MethodBase.GetCurrentMethod().Name, paramList);
	}

	public int SET_PERMANANT_HIDE(params object[] paramList)
	{
		return Manage_Command(MethodBase.GetCurrentMethod().Name, paramList);
	}

	/// <summary>
	/// Returns 0 before the command has run; the command itself may run on a later frame.
	/// </summary>
	private int Manage_Command(string methodName, params object[] paramList)
	{
		_scriptMgr.StartCoroutine( _manage_command(methodName, paramList) );

		return 0;
	}

	IEnumerator _manage_command(string methodName, params object[] paramList)
	{
		while (_isDoingMessage == true)
		{
			yield return null;
		}

		// Names map by a leading underscore, so LOCK_TILE runs _LOCK_TILE.
		MethodInfo methodInfo = GetType().GetMethod("_" + methodName);
		NSDebug.Assert(methodInfo != null, "methodInfo != null");

		List<object> parameters = new List<object>();
		// The argument array is wrapped as the single element of the invoke list, so it arrives
		// whole as the target's params array.
		parameters.Add( paramList );

		methodInfo.Invoke(this, parameters.ToArray() );
	}

}
