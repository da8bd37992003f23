/*
 * Base camera state component. Init stores the controller, the state id and the transform once.
 * OnEnter enables the component and keeps its args, and OnExit disables it. Subclasses override
 * UpdateState and On_UI_TouchUp to add behaviour.
 */
using UnityEngine;

public class BattleCamStateArgs
{
}

public class BattleCamState : MonoBehaviour
{
	protected BattleCameraController	_camCtrl;
	protected BattleCamStateId			_stateId;
	protected BattleCamStateArgs		_args;

	protected Transform					cachedTransform;

	public void Init(BattleCameraController camCtrl, BattleCamStateId stateId)
	{
		_camCtrl		= camCtrl;
		_stateId		= stateId;
		cachedTransform	= transform;
	}

	public virtual void OnEnter(BattleCamStateArgs args = null)
	{
		this.enabled	= true;
		_args			= args;
	}

	public virtual void On_UI_TouchUp()
	{
	}

	public virtual void OnExit()
	{
		this.enabled	= false;
	}

	public virtual void UpdateState()
	{
	}

	void Update()
	{
	}
}
