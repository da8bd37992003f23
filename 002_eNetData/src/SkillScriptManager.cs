/*
 * Runs skill action and condition scripts by looking up a public SkillScript method by name and
 * invoking it with a SkillScriptInfo. Results return through callbacks held in fields: RunScript
 * stores an effect callback that APPLY_EFFECT fires, and CheckSkillCondition stores a condition
 * callback that RETURN_CHECK_RESULT fires. Only one callback of each kind can be pending, so a new
 * run replaces one that never fired. Init must run first.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

public class SkillScriptManager : ScriptManager
{
	/*=============================================================================================*/
	#region static
	[HideInInspector]
	public static SkillScriptManager _instance;
	/// <summary>
	/// Resolves lazily from BattleFacade. If that is unset, it logs and returns null, and it tries
	/// again on the next access.
	/// </summary>
	public static SkillScriptManager Inst
	{
		get
		{
			if (null == _instance)
            {
				_instance = BattleFacade.Inst._SkillScriptManager;
				if (null == _instance)
                {
					NSDebug.DebugLog("Fail to get SkillScriptManager Instance");
                }
            }

			return _instance;
		}
	}
				
	#endregion static
	/*=============================================================================================*/
	#region literals
	#endregion literals
	/*=============================================================================================*/
	#region properties
	public delegate void ScriptRunCallback(SkillEffectType skillEffectType, int resultValue, params object[] paramList);
	private ScriptRunCallback _scriptRunCb;

	public delegate void CheckConditionCallback(bool result);
	private CheckConditionCallback _checkConditionCb;

    SkillScript _scriptInst;
	#endregion properties


	/*=============================================================================================*/
	#region functions
    
    public override void Init()
    {
        NSDebug.Log("SkillScriptManager.Init()", LogCat.SKILL_TEST);

        base.Init();

        _scriptInst = new SkillScript();
    }

    /// <returns>반환값은 무시합니다.</returns>
	public int APPLY_EFFECT(int effectType, int effectValue, params object[] paramList)
    {
        NSDebug.Log("SkillScriptManager APPLY_EFFECT", LogCat.SKILL_TEST);

		SkillEffectType skillEffectType = (SkillEffectType) effectType;
        if (_scriptRunCb != null)
        {
			_scriptRunCb(skillEffectType, effectValue, paramList);
            _scriptRunCb = null;
        }
        return 0;
    }

	/// <summary>
	/// The callback is stored before the script is invoked, so a result reported while the script
	/// runs can be delivered. If the named method does not exist, nothing runs and the callback
	/// stays pending until it is replaced.
	/// </summary>
	public void RunScript(string actionScript, Unit unit, SkillEffectArgs skillEffArg, ScriptRunCallback scriptRunCb)
	{
		int skillSlotIndex = skillEffArg._skillSlotIndex;

        NSDebug.Log("SkillScriptManager RunScript", LogCat.SKILL_TEST);

        // 스킬 스크립트 실행 동안 결과를 얻어내기 위해.
		_scriptRunCb = scriptRunCb;

		SkillScriptInfo info = new SkillScriptInfo(null, skillEffArg._skillOwner, unit, skillSlotIndex);
        NSDebug.Log("SkillScriptManager CallFunc", LogCat.SKILL_TEST);

		MethodInfo methodInfo = _scriptInst.GetType().GetMethod(actionScript);
		NSDebug.Assert(!ReferenceEquals(methodInfo, null), string.Format("methodInfo != null, {0}", actionScript));
		List<object> invokeParamList = new List<object>();
		invokeParamList.Add(info);
        if( methodInfo != null )
        {
            methodInfo.Invoke(_scriptInst, invokeParamList.ToArray());
        }
	}

    /// <summary>
    /// Takes the skill owner from the currently controlled unit and the slot from the control UI's
    /// selection, and passes a null unit to the script info.
    /// </summary>
    public void RunScript(string actionScript, ScriptRunCallback scriptRunCb)
    {
		ControlUI controlUI = BattleUI.Instance.GetUI(BattleUI_ID.CONTROL_UI) as ControlUI;
		BattleObject skillOwner = TurnManager._instance.GetControlledUnit();

		int skillSlotIndex = controlUI.GetSelectedSkillSlotIndex();

        NSDebug.Log("SkillScriptManager RunScript", LogCat.SKILL_TEST);

        // 스킬 스크립트 실행 동안 결과를 얻어내기 위해.
		_scriptRunCb = scriptRunCb;

		SkillScriptInfo info = new SkillScriptInfo(null, skillOwner, null, skillSlotIndex);
        NSDebug.Log("SkillScriptManager CallFunc", LogCat.SKILL_TEST);

		MethodInfo methodInfo = _scriptInst.GetType().GetMethod(actionScript);
		NSDebug.Assert(!ReferenceEquals(methodInfo, null), string.Format("methodInfo != null, {0}", actionScript));
		List<object> invokeParamList = new List<object>();
		invokeParamList.Add(info);
        if( methodInfo != null )
        {
            methodInfo.Invoke(_scriptInst, invokeParamList.ToArray());
        }
    }

    /// <summary>
    /// Fires and clears the pending condition callback. It must follow a CheckSkillCondition,
    /// because with no callback pending the call throws.
    /// </summary>
    public int RETURN_CHECK_RESULT(bool canActivateSkill)
    {
        _checkConditionCb(canActivateSkill);
        _checkConditionCb = null;
        return 0;
    }

    public void CheckSkillCondition(SkillInfo skillInfo, int skillSlotIndex, Unit unit, CheckConditionCallback cb)
    {
        _checkConditionCb = cb;

        // The unit serves as both skill owner and unit, so the skill level comes from its own
        // slot.
        SkillScriptInfo info = new SkillScriptInfo(null, unit, unit, skillSlotIndex);
		MethodInfo methodInfo = _scriptInst.GetType().GetMethod(skillInfo.Condition_Script);
		NSDebug.Assert(!ReferenceEquals(methodInfo, null), "methodInfo != null");
		List<object> invokeParamList = new List<object>();
		invokeParamList.Add(info);
        if( methodInfo != null )
        {
            methodInfo.Invoke(_scriptInst, invokeParamList.ToArray());
        }
    }

	#endregion functions
}
