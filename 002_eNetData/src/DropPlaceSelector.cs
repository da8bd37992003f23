using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 큐브를 드랍할 Tile을 처리한다. 
/// </summary>
public class DropPlaceSelector : BaseTileSelector
{
    /// <summary>
    /// Holds one reusable selection fx, shown on the chosen drop tile and hidden otherwise.
    /// </summary>
    [HideInInspector]
    public static DropPlaceSelector _instance;

    public GameObject _select_fx_prefab;

    [HideInInspector]
    public Tile _selectedTile;

    ParticleSystem _selected_fx;
    

    /////////////////////////////////////////////////////
    // property : begine
    /////////////////////////////////////////////////////
    public static DropPlaceSelector Inst
    {
        get
        {
            if (null == _instance)
            {
                _instance = BattleFacade.Inst._DropPlaceSelector;
                if (null == _instance)
                    NSDebug.DebugLog("Fail to get DropPlaceSelector Instance");
            }
            return _instance;
        }
    }
    /////////////////////////////////////////////////////
    // property : end
    /////////////////////////////////////////////////////


    public void Init()
    {
        // Must run before Select or Unselect, which use the fx without a null check.
        GameObject selectFxObj = GameObject.Instantiate(_select_fx_prefab);
        _selected_fx = selectFxObj.GetComponent<ParticleSystem>();
        _selected_fx.gameObject.SetActive(false);
    }

    /// <summary>
    /// 타일 선택
    /// </summary>
    /// <param name="t"></param>
    public void Select(Tile t)
    {
        // Only a player-controlled unit may pick a drop tile; the assert catches an AI unit.
        Unit conUnit = TurnManager.Instance.GetControlledUnit();
        NSDebug.Assert(conUnit._unitVars._isAI == false, "conUnit._unitVars._isAI == false");


        // 같은 타일을 두번 선택했을 경우 이미 선택된 타일에 대한 것으로 처리한다
        if (_selectedTile != null && _selectedTile.Equals(t))
        {
            // A second tap on the same tile clears the selection and passes the tap on to the tile
            // itself.
            Unselect();

            bool hasUnit = false;
            // hasUnit is only needed as the ref argument; its result is ignored here.
            t.OnMouseDownFromManager(ref hasUnit);
        }
        else
        {
            // 같은 타일을 두번 선택하는 제스쳐가 아닌, 타일을 선택했을 때 적용

            Unselect();

            _selected_fx.gameObject.SetActive(true);
            _selected_fx.gameObject.transform.position = t.cachedTransform.position;
            _selectedTile = t;

            OnTileSelected(t);
        }
    }

    /// <summary>
    /// 선택된 타일/이펙트를 취소한다
    /// </summary>
    public void Unselect(bool isSetNull_SelectedTitle = true)
    {
        _selected_fx.gameObject.SetActive(false);

        // 스킬사용에 성공해서 선택취소를 하는 것이 아니면 유저 유닛의 위치를 강제로 타일로 설정해준다
        // 선택취소 된 타일에 Unit이 있다고 하더라도 Unit.OnMouseEnter() / OnMouseOver() 를 태우지는 않도록 한다.

        if (isSetNull_SelectedTitle)
        {
            _selectedTile = null;
        }
        else
        {
            Unit conUnit = TurnManager.Instance.GetControlledUnit();
            // Uses the current grid position when it is real, otherwise the origin position, so
            // the tile always matches where the unit stands.
            if (conUnit._isRealGridPosition)
            {
                _selectedTile = GameManager.Instance.map[(int)conUnit.gridPosition.x][(int)conUnit.gridPosition.y];
            }
            else
            {
                _selectedTile = GameManager.Instance.map[(int)conUnit.originGridPosition.x][(int)conUnit.originGridPosition.y];
            }
        }
    }

    protected override void OnTileSelected(Tile selectedTile)
    {
        base.OnTileSelected(selectedTile);
    }

    /// <summary>
    /// 지정된 스킬이 Drop 스킬인지, 아닌지 검사.
    /// </summary>
    /// <returns></returns>
    public bool SelectedSkill_Is_DropType()
    {
        Unit conUnit = TurnManager.Instance.GetControlledUnit();
        if (conUnit._unitVars._isAI)
            return false;

        ControlUI conUI = BattleUI.Instance.GetUI(BattleUI_ID.CONTROL_UI) as ControlUI;
        int selectedSkillIdx = conUI.GetSelectedSkillSlotIndex();
        // Only skill slots 0 and 1 can hold a drop skill; any other selection counts as not a
        // drop.
        if (selectedSkillIdx == BattleCommonDefine.SKILL_SLOT_0 || selectedSkillIdx == BattleCommonDefine.SKILL_SLOT_1)
        {
            SkillInfo selectedSkillInfo = conUnit._unitVars.GetSkillInfo(selectedSkillIdx);

            NSDebug.Assert(selectedSkillInfo != null, "selectedSkillInfo != null");
            if (selectedSkillInfo.IsDrop_BuffObject())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A tile passes only for a player unit, on a spawnable position, with a drop skill selected,
    /// and inside that skill's range.
    /// </summary>
    public bool Check(Tile t)
    {
        Unit conUnit = TurnManager.Instance.GetControlledUnit();
        if (conUnit._unitVars._isAI)
            return false;

        // 스킬 사용전에 투척 지점이 스폰 가능한 곳인지 검사!
        if (!GameManager.Instance.IsSpawnAvaliablePosition(t.gridPosition, true))
            return false;

        // 배틀 UI 상에서 드랍 경우에만 문제 없다.
        if (SelectedSkill_Is_DropType())
        {
            ControlUI conUI = BattleUI.Instance.GetUI(BattleUI_ID.CONTROL_UI) as ControlUI;
            int selectedSkillIdx = conUI.GetSelectedSkillSlotIndex();
            int[][] dropRangeArray = conUnit._controller.GetRangeArray(selectedSkillIdx);
                                    
            // Range is measured from the unit's current grid position, so it follows the unit if
            // it has moved.
            List<Tile> filteredRange_Drop = TileHighlight.FindHighlight(conUnit.gridPosition, dropRangeArray, dropRangeArray.Length);
            if (filteredRange_Drop.Contains(t))
            {
                return true;
            }
        }

        return false;
    }
}
