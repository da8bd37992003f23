using UnityEngine;

public class UnitState_Idle : UnitState
{
	public UnitState_Idle()
	{}
	
	public override void OnEnter( UnitStateArgs args = null )
	{
		base.OnEnter( args );
	}
}

/// <summary>
/// Options for entering IDLE; all default to false.
/// </summary>
public class UnitStateArgs_Idle : UnitStateArgs
{
	public bool	_controllerInitialized;		// 로비에서 유닛스탯매니저가 인아웃 할 때, 컨트롤러가 처음 설정되는 때만 Idle 스테이트에 들어간다.
	public bool	_endTurn;					// 현재 유닛의 턴을 종료해야하는지. (false = 이미 턴 종료 후)
	public bool	_doNothing;
	
	public UnitStateArgs_Idle( bool controllerInitialized = false, bool endTurn = false, bool doNothing = false )
	{
		_controllerInitialized = controllerInitialized;
		_endTurn = endTurn;
		_doNothing = doNothing;
	}
}
