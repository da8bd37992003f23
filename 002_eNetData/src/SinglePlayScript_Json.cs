/*
 * Loads a script of named command sequences from a JSON text asset and plays them. Each sequence
 * is a list of commands; the deserialized block holds every sequence, and PlaySequence finds one
 * by name and starts it. A sequence is played as a coroutine on the script manager. WAIT pauses
 * inside the sequence, and every other command is looked up by name on the command manager and
 * invoked. Also holds an NPC stat record and a skill component that sends a skill's action scripts
 * to an effect trigger.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;


#region SinglePlayScript_Json_Command
public class SinglePlayScript_Json_Command
{
	/// <summary>
	/// Name of a public method on SinglePlayScript_CommandManager, or "WAIT".
	/// </summary>
	public string _command;
	public List<object> _args;
}

public class SinglePlayScript_Json_Sequence
{
	public string _sequence;
	public List<SinglePlayScript_Json_Command> _commandList;


	public void Play()
	{
		SinglePlayScriptManager mgr = SinglePlayScriptManager.Inst;
		mgr.StartCoroutine(_Play());
	}
	IEnumerator _Play()
	{
		SinglePlayScript_CommandManager commandmgr = SinglePlayScriptManager.Inst._commandMgr;

		foreach(SinglePlayScript_Json_Command command in _commandList)
		{
			// WAIT is handled here and not by the command manager. It needs seconds as its first
			// argument; with no arguments it does not pause.
			if (command._command == "WAIT")
			{
				if (command._args != null && command._args.Count > 0)
				{
					float waitSeconds = (float)System.Convert.ToDouble(command._args[0]);
					yield return new WaitForSeconds(waitSeconds);
				}
			}
			else
			{
				// Looks up the upper-case public name, so each command is queued through
				// Manage_Command. The sequence moves to its next entry without waiting for the
				// command to finish.
				MethodInfo methodInfo = commandmgr.GetType().GetMethod(command._command);
				NSDebug.Assert(methodInfo != null, "methodInfo != null");

				// The argument list is wrapped as one element, so it reaches the method as its
				// whole params array.
				object[] paramList = {command._args.ToArray()};

				if (methodInfo != null)
				{
					methodInfo.Invoke(commandmgr, paramList );
				}
			}

			
		}
	}


}

public class SinglePlayScript_Json_Block
{
	public List<SinglePlayScript_Json_Sequence> _sequenceList;

	/// <summary>
	/// Linear search that returns the first sequence whose name matches, or null if none does.
	/// </summary>
	public SinglePlayScript_Json_Sequence FindSequecne(string seqName)
	{
		SinglePlayScript_Json_Sequence seq = null;

		foreach(SinglePlayScript_Json_Sequence check in _sequenceList)
		{
			if (check._sequence == seqName)
			{
				seq = check;
				break;
			}
		}

		return seq;
	}

}


#endregion


public class SinglePlayScript_Json : SinglePlayScriptBase
{
	private TextAsset _jsonAsset;
	private SinglePlayScript_Json_Block _scriptBlock;

	public SinglePlayScript_Json(string jsonFilename)
	{
		_jsonAsset = BundleManager.Inst.Load( jsonFilename, typeof(TextAsset)) as TextAsset;


		// The text asset must load from the bundle before the JSON can be parsed into sequences.
		_scriptBlock = NSJson.Deserialize<SinglePlayScript_Json_Block>(_jsonAsset.text);
	}
		


	public override int PlaySequence(string sequenceName)
	{
		SinglePlayScript_Json_Sequence seq = _scriptBlock.FindSequecne(sequenceName);

		// An unknown sequence name does nothing, and the method still returns 0.
		if (seq != null)
			seq.Play();

		return 0;
	}
}


#region Test_NPC
[System.Serializable]
public class SinglePlay_NPCStat
{
	public int _level;
	public int _grade;

	public int _baseStrength;
	public int _baseCarisma;

	public string _strengthType;
	public string _carismaType;

	public int STAT_Physical_DMG;
	public int STAT_Magical_DMG;

	public int STAT_Physical_DEF;
	public int STAT_Magical_DEF;
	public int STAT_HP;

	public int STAT_Critical;
	public int STAT_Avoid;

	public int STAT_Critical_DMG;


	public SinglePlay_NPCStat()
	{

	}

	public int Strength
	{
		get
		{
			return _baseStrength; }
	}

	public int Carisma
	{
		get
		{
			return _baseCarisma;
		}
	}

	
}


#endregion

[Serializable]
public class SkillComponent : MonoBehaviour
{
	public SkillStateManager _stateMgr;
	public SkillInfo _skillInfo;
	public int _skillSlotIndex;        // 스킬 슬롯 인덱스입니다.
	public SkillEffectTrigger _effTrigger;
	[HideInInspector] public Unit _unit;       // 스킬을 사용중인 유닛입니다.

	public void Init(SkillInfo skillInfo, int skillSlotIndex, Unit unit)
	{
		_skillInfo = skillInfo;
		_skillSlotIndex = skillSlotIndex;

		_unit = unit;

		// Adds a new SkillStateManager to this GameObject on each call, so Init is meant to run
		// once per component.
		_stateMgr = gameObject.AddComponent<SkillStateManager>();
		_stateMgr.Init(this, unit);

		_effTrigger = new SkillEffectTrigger();
		_effTrigger.Init();
	}

	/// <summary>
	/// 스킬의 실제 효과를 액티베이트 합니다.
	/// 미사일 등 시간차를 두고 적용할 경우 <paramref name="effectDelay"/>을 전달해 줍니다.
	/// </summary>
	/// <param name="targetList">Target list.</param>
	/// <param name="effectDelay">Effect delay.</param>
	public void ActivateSkillEffect(List<Unit> targetList, float effectDelay = 0)
	{
		// The skill's main action script is triggered with the flag false; each extra script in
		// scriptList follows with the flag true, all with the same targets and delay.
		_effTrigger.Trigger(targetList, _unit, _skillInfo, _skillInfo.ActionScript_TargetFaction, 
			_skillSlotIndex, false, null, effectDelay);

		// 스킬에 복수개의 액션 스크립트가 있을 경우를 대비..
		// Multiple Effect
		foreach (var effectTriggerInfo in _skillInfo.scriptList)
		{
			_effTrigger.Trigger(targetList, _unit, _skillInfo, effectTriggerInfo, _skillSlotIndex, true, null, effectDelay);
		}
	}

	/// <summary>
	/// 추가 스킬 효과를 발동시킵니다.
	/// </summary>
	/// <param name="targetList">Target list.</param>
	/// <param name="linkedSkillId">Linked skill identifier.</param>
	/// <param name="effectDelayTime">Effect delay time.</param>
	public void Activate_Linked_Skill(List<Unit> targetList, int linkedSkillId, float effectDelayTime = 0)
	{
		SkillInfo linkedSkillInfo = DbManager.Instance._data_skill.GetData(linkedSkillId);
		if (linkedSkillInfo != null)
		{
			NSDebug.Assert(linkedSkillInfo.type == SkillType.ACTIVE_BUFF, "linkedSkillInfo.type == SkillType.ACTIVE_BUFF");

			// 버프 스킬만 추가로 발동시킬 수 있습니다.
			if (linkedSkillInfo.type == SkillType.ACTIVE_BUFF)
			{
				// 연계스킬의 액션스크립트
				_effTrigger.Trigger(targetList, _unit, linkedSkillInfo, linkedSkillInfo.ActionScript_TargetFaction, 
					_skillSlotIndex, false, null, effectDelayTime);

				// 스킬에 복수개의 액션 스크립트가 있을 경우를 대비..
				// Multiple Effect
				foreach (var effectTriggerInfo in linkedSkillInfo.scriptList)
				{
					_effTrigger.Trigger(targetList, _unit, linkedSkillInfo, effectTriggerInfo, _skillSlotIndex, true, null, effectDelayTime);
				}
			}
		}
	}
}
