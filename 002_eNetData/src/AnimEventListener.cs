/*
 * Turns Unity animation events, which call these methods by name from clip events, into sound and
 * effect playback for a battle object. Sounds and single effects play only while _index is 0;
 * play_fx and play_fx_buff_loop ignore _index. Effect coroutines always run on _battleObject, and
 * nothing plays when it is null or the event string is empty.
 */
using UnityEngine;

public class AnimEventListener : BattleObject
{
	#region Protected Member
	protected int _index = 0;
	public BattleObject _battleObject;
	#endregion

	#region AnimationEvent Method
	public void play_sound(AnimationEvent aniEvent)
	{
		if (_index == 0)
		{
			// Only a null string is skipped here; an empty string still reaches PlayEffectSound.
			if (null != aniEvent.stringParameter)
			{
				SoundManager.Instance.PlayEffectSound(aniEvent.stringParameter);
			}
		}
	}

	// 단일 fx 생성. 
	public void play_fx_single(AnimationEvent aniEvent)
	{ 

		if(_index == 0)
		{
			if(false == string.IsNullOrEmpty(aniEvent.stringParameter))
			{
				if(null != _battleObject)
				{
					// Calls _battleObject's own PlayFX_AnimEvent, whereas play_fx below calls this
					// listener's inherited one and only runs the coroutine on _battleObject.
					_battleObject.StartCoroutine(_battleObject.PlayFX_AnimEvent(aniEvent.stringParameter, aniEvent.intParameter));
				}
			}
		}
	}

	public void play_fx(AnimationEvent aniEvent)
	{
		if (string.IsNullOrEmpty(aniEvent.stringParameter) == false)
		{
			if (null != _battleObject)
			{
				_battleObject.StartCoroutine(PlayFX_AnimEvent(aniEvent.stringParameter, aniEvent.intParameter));
			}
		}
	}

    // buff 대상에게 부착되는 fx가 상대/나 두 유닛 간의 거리에 따라 길어짐을 보자니 참 답답하여 만들었습니다.
    public void play_fx_buff_loop(AnimationEvent aniEvent)
    {
        if (string.IsNullOrEmpty(aniEvent.stringParameter) == false)
        {
            if (null != _battleObject &&
                _battleObject is Unit)
            {
                Unit myUnit = _battleObject as Unit;
                UnitState_Buff myState = myUnit._stageMgr.GetStateComp(UnitStateId.BUFF, true) as UnitState_Buff;
                if (null != myState)
                { 
                    UnitStateArgs_Buff args = myState.GetArgs() as UnitStateArgs_Buff;
                    // Passes the buff state's skill id as a third argument; no coroutine starts
                    // when the unit has no buff state component.
                    _battleObject.StartCoroutine(PlayFX_AnimEvent(aniEvent.stringParameter, aniEvent.intParameter, args._skillInfo.id));
                }
            }
        }
    }
    #endregion
}
