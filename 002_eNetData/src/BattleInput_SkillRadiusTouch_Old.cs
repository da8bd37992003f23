/*
 * Handles a three-step mouse drag of a skill radius: pressing on a skill-radius tile starts it,
 * holding moves the radius across map tiles, and releasing drops it onto the battle tile under the
 * cursor. The _doingTouch flag links the three calls, so hold and release act only after a
 * successful press.
 */
using UnityEngine.EventSystems;
using System.Runtime.CompilerServices;
using JsonFx.Json;
using System.IO.Compression;
using UnityEngine;



public class BattleInput_SkillRadiusTouch_Old : BattleInput_Base
{
	[HideInInspector]
	public bool _doingTouch;

	public BattleInput_SkillRadiusTouch_Old()
	{
	}

	public bool ProcessMouseButtonDown()
	{
		if (Input.GetMouseButtonDown(0) && !_inputMgr._ui_hit_down)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			// Only the skill-radius layer is tested, so a press elsewhere never starts a drag.
			int mask = 1 << LayerMask.NameToLayer("SkillRadiusTile");
			if (Physics.Raycast(ray, out RaycastHit hitInfo, float.PositiveInfinity, mask))
			{
				NSDebug.Log("SkillRadiusTouch, RAYCAST HIT", LogCat.RAYCAST_HIT_TEST);
				NSDebug.Log("--------------", LogCat.RAYCAST_HIT_TEST);
				SkillRadiusTile component = hitInfo.collider.GetComponent<SkillRadiusTile>();
				if (component != null)
				{
					_doingTouch = true;
					return true;
				}
			}
		}
		return false;
	}

	public bool ProcessMouseButton()
	{
		if (Input.GetMouseButton(0) && !_inputMgr._ui_hit && _doingTouch)
		{
			Camera battleMainCam = GameManager.Instance._battleMainCam;
			Ray ray = battleMainCam.ScreenPointToRay(Input.mousePosition);
			int mask = 1 << LayerMask.NameToLayer("MapTile");
			// On a miss the radius stays where it was, yet the method still returns true.
			if (Physics.Raycast(ray, out RaycastHit hitInfo, float.PositiveInfinity, mask))
			{
				GameManager.Instance._skillRadius.SetPosition(hitInfo.point);
			}
			return true;
		}
		return false;
	}

	public bool ProcessMouseButtonUp()
	{
		if (Input.GetMouseButtonUp(0) && _doingTouch)
		{
			_doingTouch = false;
			Tile tile = null;
			// A release over UI drops with a null tile; the flag is cleared in either case.
			if (!_inputMgr._ui_hit_up)
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				int mask = 1 << LayerMask.NameToLayer("BattleTile");
				if (Physics.Raycast(ray, out RaycastHit hitInfo, float.PositiveInfinity, mask))
				{
					tile = hitInfo.collider.GetComponent<Tile>();
				}
			}
			GameManager.Instance._skillRadius.OnDrop(tile);
		}
		return false;
	}
}
