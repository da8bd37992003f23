/*
 * Base behaviour every battle UI element shares with BattleUI, plus an empty argument type for
 * per-element data. BattleUI calls PreInit, which leaves the element inactive, then Init, which
 * activates it unless _showOnlyIfNeeded and stores the args. Visibility rests on two flags:
 * _toggled, set by Toggle and checked by SetActive and BattleUI's update, and _permanantHide,
 * which blocks both until SetPermanantHide clears it.
 */
using UnityEngine;

public class BUIElementArgs
{
	public BUIElementArgs()
	{
	}
}
public class BattleUI_Element : MonoBehaviour 
{
	[HideInInspector]
	public BattleUI_ID		_uiId				= BattleUI_ID.INDEX_START;
	public bool				_showOnlyIfNeeded;
	public bool				_receiveMouseOverOut;
	protected Transform		_cachedTransform	= null;
	
	protected BattleUI		_battleUI 			= null;
	protected GameManager	_gameMgr			= null;
	protected BUIElementArgs	_args			= null;
	public	bool			_toggled			= false;				// set false to ignore Update()

	public	bool			_permanantHide		= false;

	virtual public void PreInit(BattleUI battleUI, BattleUI_ID uiId, BUIElementArgs args = null)
	{
		_uiId 				= uiId;
		_cachedTransform 	= transform;
		_battleUI 			= battleUI;

		// Set first because SetActive ignores elements whose _toggled is false; otherwise the
		// deactivation below would be skipped.
		_toggled = true;

		SetActive(false);
	}
	virtual public void Init(BattleUI battleUI, BUIElementArgs args = null)
	{
		_cachedTransform 	= transform;
		_battleUI 			= battleUI;
		_gameMgr			= _battleUI._gameMgr;

		_toggled 			= true;
		// Clears any permanent hide left from an earlier SetPermanantHide.
		_permanantHide 		= false;

		if (_showOnlyIfNeeded == false)
		{
			SetActive(true);
		}
		else
		{
			// do nothing
		}

		if (_receiveMouseOverOut == true)
		{
			EnableMouseOverOutEvent();
		}

		_args = args;
	}

	virtual public void PostInit()
	{
	}
	/// <summary>
	/// Adds a UIEventTrigger: press calls BattleUI.OnMouseOver_BattleUI and release calls
	/// OnMouseOut_BattleUI, both with this GameObject as sender. Methods are bound by name string,
	/// so renaming them breaks the link.
	/// </summary>
	protected void EnableMouseOverOutEvent()
	{
		UIEventTrigger	trigger = gameObject.AddComponent<UIEventTrigger>();
				
		EventDelegate ev;
		
		ev = new EventDelegate();
		ev.target = _battleUI;
		ev.methodName = "OnMouseOver_BattleUI";
		ev.parameters[0] = new EventDelegate.Parameter(gameObject, string.Empty);
		
		trigger.onPress.Add(ev);
		
		ev = new EventDelegate();
		ev.target = _battleUI;
		ev.methodName = "OnMouseOut_BattleUI";
		ev.parameters[0] = new EventDelegate.Parameter(gameObject, string.Empty);
		
		trigger.onRelease.Add(ev);

		trigger.CheckClickTime(false);	
	}
	/// <summary>
	/// Same wiring, plus drag over and drag out.
	/// </summary>
	protected void EnableMouseOverOutEvent_WithDrag()
	{
		UIEventTrigger	trigger = gameObject.AddComponent<UIEventTrigger>();

		EventDelegate ev;

		ev = new EventDelegate();
		ev.target = _battleUI;
		ev.methodName = "OnMouseOver_BattleUI";
		ev.parameters[0] = new EventDelegate.Parameter(gameObject, string.Empty);
		
		trigger.onDragOver.Add(ev);
		trigger.onPress.Add(ev);
		
		ev = new EventDelegate();
		ev.target = _battleUI;
		ev.methodName = "OnMouseOut_BattleUI";
		ev.parameters[0] = new EventDelegate.Parameter(gameObject, string.Empty);

		trigger.onDragOut.Add(ev);
		trigger.onRelease.Add(ev);
	}
	virtual public void UpdateUI_Pre()
	{
	}
	virtual public void UpdateUI()
	{	
	}
	/// <summary>
	/// Keeps _toggled opposite the hide flag and sets activity directly, bypassing the guards in
	/// Toggle and SetActive.
	/// </summary>
	virtual public void SetPermanantHide(bool permanantHide)
	{
		_permanantHide       = permanantHide;
		_toggled 			 = !permanantHide;
		gameObject.SetActive(!permanantHide);
	}
	virtual public void Toggle(bool on)
	{
		if (_permanantHide)
		{
			return;
		}
		_toggled			= on;
		gameObject.SetActive(on);
	}
	/// <summary>
	/// Changes activity only when toggled and not permanently hidden; only Toggle changes _toggled.
	/// </summary>
	virtual public void SetActive(bool active)
	{
		if (_permanantHide)
		{
			return;
		}
		if (_toggled == false)
		{
			return;
		}
		gameObject.SetActive(active);
	}
	virtual public void OnTurnExit()
	{
	}
	virtual public void OnTurnEnter()
	{
	}
	virtual public void OnBattlePause()
	{
	}
	virtual public void OnBattleResume()
	{
	}
	virtual public void OnClick_BattleUI(object sender)
	{
	}
	virtual public void OnMouseOver_BattleUI(object sender)
	{
		// carmera 방향을 잠시 멈춤
		BattleCameraController		camCtrl = GameManager.Instance._battleCamCtrl;
		if (camCtrl.state != BattleCamStateId.IDLE)
		{
			camCtrl.ChangeState(BattleCamStateId.IDLE);
		}
	}
	virtual public void OnMouseOut_BattleUI(object sender)
	{
	}
}
