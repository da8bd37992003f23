/*
 * Keeps one UnitInfoUI label per unit in _gameMgr.Units, created during Init. It forwards toggle,
 * turn-enter, target and per-frame update calls to every label. Labels of dead units get
 * Deactivate in UpdateUI instead of UpdateUI, and are not re-activated on turn enter.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//
// 유닛 인포메이션 UI (전체 유닛)
//

public class UnitUI : BattleUI_Element
{
    public GameObject         _unitInfoUIPrefabs;
    public List<UnitInfoUI>   _unitInfoUIList = new List<UnitInfoUI>(); // 컨트롤 개체 라벨
    
	public override void Init(BattleUI battleUI, BUIElementArgs args = null)
	{
		base.Init(battleUI, null);

		foreach (Unit unit in _gameMgr.Units)
		{
			AddUnitInfoUI(unit);
		}
	}

    public override void Toggle(bool on)
    {
        base.Toggle(on);

        foreach (UnitInfoUI unitInfoUI in _unitInfoUIList)
        {
            unitInfoUI.Toggle(on);
        }
    }

    //
    // 유닛라벨 프리팹을 추가하고 설정 한다.
    public void AddUnitInfoUI(Unit unit)
    {
        // The prefab must carry a UnitInfoUI component. The unit must have a child named UIPos,
        // because FindChild returns null otherwise and reading .transform then throws.
        GameObject goPrefab = GameObject.Instantiate(_unitInfoUIPrefabs) as GameObject;
        UnitInfoUI infoUI = goPrefab.GetComponent<UnitInfoUI>();

        infoUI.Init(_battleUI);
        infoUI._target = unit.gameObject.transform.FindChild("UIPos").transform;
        infoUI.SetTargetInfo(unit);

        infoUI.PostInit();

        // Setting transform.parent keeps the world scale by changing localScale, so the local
        // scale is set back to 1 after the label is parented.
        goPrefab.transform.parent = this.transform;
        infoUI.SetPosition();
        goPrefab.transform.localScale = new Vector3(1, 1, 1);

        _unitInfoUIList.Add(infoUI);
    }

    public override void OnTurnExit()
    {
    }

    public override void OnTurnEnter()
    {
        // Only living units are re-activated, but every label gets OnTurnEnter so its HP preview
        // is cleared.
        foreach (UnitInfoUI unitInfoUI in _unitInfoUIList)
        {
            if ((unitInfoUI.targetUnit._stageMgr.state != UnitStateId.DEAD))
            {
                unitInfoUI.Activate();
            }
            unitInfoUI.OnTurnEnter();
        }

    }

    // 타겟유닛 설정
    public void SetTarget(Unit target)
    {
        // Activates only the first label whose target matches and then stops looking.
        foreach (UnitInfoUI unitInfoUI in _unitInfoUIList)
        {
            if (unitInfoUI.targetObject.Equals(target))
            {
                unitInfoUI.Activate();
                break;
            }
        }
    }

    // 유닛 라벨 업데이트
    public override void UpdateUI()
    {
        foreach (UnitInfoUI unitInfoUI in _unitInfoUIList)
        {
            // Labels with no target are skipped; dead units' labels are deactivated instead of
            // updated.
            if (unitInfoUI.targetObject != null)
            {
                if (unitInfoUI.targetUnit._stageMgr.state == UnitStateId.DEAD)
                {
                    if (unitInfoUI.gameObject.activeSelf)
                    {
                        unitInfoUI.Deactivate();
                    }
                }
                else
                {
                    unitInfoUI.UpdateUI();
                }
            }
        }
    }
}
