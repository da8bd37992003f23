/*
 * Presents one skill slot, or the normal attack when _slotIndex is -1, as a clickable button. Init
 * spawns its glow effects, SetSkillInfo binds a skill and slot each turn, and OnTurnExit drops the
 * skill. Clicks pass to the base handler unless cooldown or phase lock blocks them. Instant buffs
 * open a target display whose confirmation runs the buff, and UpdateUI switches the glow effects
 * from ControlUI's selection state.
 */
using UnityEngine;
using System;

public class SkillButtonUI : ControlButtonUI
{
    public SkillStatusIcon _statusIcon;

    public GameObject _skillButtonFxObj;
    private GameObject _fxObj;

    public GameObject _skillButtonFxObjForNormalAttack;
    private GameObject _fxObjForNormalAttack;

    /// <summary>
    /// Stays -1 until SetSkillInfo binds a slot. ControlUI binds only slots 0 and 1, so the
    /// normal-attack button keeps -1.
    /// </summary>
    private int _slotIndex;

    [NonSerialized]
    public SkillInfo _skillInfo;
    /// <summary>
    /// Action button that ControlUI shows when a target is ready and hides on cancel or confirm.
    /// </summary>
    public GameObject _btSkillAction;

    public override void Init(BattleUI battleUI, BUIElementArgs args = null)
    {
        _slotIndex = -1;
        base.Init(battleUI, args);
        _statusIcon.Init(battleUI);
        _skillInfo = null;

        // Both effect copies are parented at the button's origin with render queue 4000, so they
        // draw after the standard queues. Renderer.material gives each renderer its own material
        // copy, so the shared asset keeps its queue. The normal-attack effect exists only when its
        // prefab is assigned.
        _fxObj = GameObject.Instantiate(_skillButtonFxObj) as GameObject;
        _fxObj.transform.parent = transform;
        _fxObj.transform.localPosition = new Vector3(0,0,0);
        Renderer[] skills = _fxObj.GetComponentsInChildren<Renderer>();
        foreach(Renderer skill in skills)
        {
            skill.material.renderQueue = 4000;
        }

        if(_skillButtonFxObjForNormalAttack != null)
        {
            _fxObjForNormalAttack = GameObject.Instantiate(_skillButtonFxObjForNormalAttack) as GameObject;
            _fxObjForNormalAttack.transform.parent = transform;
            _fxObjForNormalAttack.transform.localPosition = new Vector3(0,0,0);
            skills = _fxObjForNormalAttack.GetComponentsInChildren<Renderer>();
            foreach(Renderer skill in skills)
            {
                skill.material.renderQueue = 4000;
            }            
        }
    }

    /// <summary>
    /// A null skill hides the button and leaves the previous slot and skill fields untouched.
    /// Otherwise the button shows and its icon receives the skill.
    /// </summary>
    public void SetSkillInfo(Unit conUnit, SkillInfo skillInfo, int slotIndex)
    {
        if (skillInfo == null)
        {
            SetActive(false);
            return;
        }
        else
        {
            SetActive(true);
        }

        _slotIndex = slotIndex;
        _skillInfo = skillInfo;
        _statusIcon.SetSkillInfo(conUnit, skillInfo, slotIndex);        
    }

    public override void OnTurnExit()
    {
        _skillInfo = null;
    }

    /// <summary>
    /// The normal-attack button passes clicks straight on. Slot buttons ignore clicks while the
    /// cooldown effect plays or the phase lock is on, and forward only ACTIVE_BUFF and ATTACK
    /// skills, so other types are swallowed; _skillInfo must be set.
    /// </summary>
    public override void OnClick_BattleUI(object sender)
    {
        if(_slotIndex == -1)
        {
            base.OnClick_BattleUI(sender);
            return;
        }

        if (_statusIcon._coolTimeUI._updatingCooltimeEff ||
            _statusIcon._phaseLockUI._locked)
            return;

        switch (_skillInfo.type)
        {
            case SkillType.ACTIVE_BUFF:

                base.OnClick_BattleUI(sender);

                break;

            case SkillType.ATTACK:
               
                base.OnClick_BattleUI(sender);             

                break;
        }
    }

    /// <summary>
    /// Picks the buff target by faction: the unit itself for ALL_ALLIES or SELF, and its leader
    /// enemy for ALL_ENEMIES. Other factions hit the assert with a null target. The display runs
    /// the BUFF action with the same args once its callback fires.
    /// </summary>
    public void DoInstantBuff()
    {
        Unit conUnit = TurnManager.Instance.GetControlledUnit();

        Unit target = null;
        if (_skillInfo.TargetFaction == SkillTargetType.ALL_ALLIES ||
            _skillInfo.TargetFaction == SkillTargetType.SELF)
        {
            target = conUnit;
        }
        else if (_skillInfo.TargetFaction == SkillTargetType.ALL_ENEMIES)
        {
            target = conUnit.GetLeaderEnemy();
        }
        else 
        {
            NSDebug.Assert(false, string.Empty);
        }

        UnitActionArgs_Default actionArgs = new UnitActionArgs_Default(
            null,
            target,
            true,
            _slotIndex,
            _skillInfo,
            false);

        BattleObjectSelector_InstantBuff.Inst.DisplayTargets(
            actionArgs,
            delegate()
            {
                conUnit._actionSelector.DoAction(
                    UnitActionType.BUFF,
                    actionArgs);
            });
    }

    public override void OnMouseOver_BattleUI(object sender)
    {
        base.OnMouseOver_BattleUI(sender);
        BattleUI.Instance.ShowSkillInfoPanel(sender as GameObject);
    }

    /// <summary>
    /// Unlike mouse-over, this does not call the base handler.
    /// </summary>
    public override void OnMouseOut_BattleUI(object sender)
    {
        BattleUI.Instance.HideSkillInfoPanel();
    }

    public override void UpdateUI()
    {
        base.UpdateUI();

        if (gameObject.activeSelf)
        {
            _statusIcon.UpdateUI();
        }

        // A shown slot button without a skill hides itself, while the normal-attack button only
        // hides its phase lock.
        if (gameObject.activeSelf == true && _skillInfo == null)
        {
            if (_slotIndex != -1)
            {
                SetActive(false);
            }
            else
            {
                _statusIcon._phaseLockUI.SetActive(false);
            }
            
        }


        // Ready means no cooldown effect, no lock, no selection fx in ControlUI, and a battle not
        // in END. The normal-attack button acts the same in both branches: its main glow shows
        // when nothing is selected, and the alternate glow shows otherwise. A slot button glows
        // only when ready and its slot is the stored selection, and never glows when not ready.
        ControlUI controlUI = BattleUI.Instance.GetUI(BattleUI_ID.CONTROL_UI) as ControlUI;
        if (_statusIcon._coolTimeUI._updatingCooltimeEff == false
            && _statusIcon._phaseLockUI._locked == false
            && controlUI._buttonFx == null
            && BattleStateManager.Instance.state != BattleStateId.END)
        {
            if(_slotIndex == -1)
            {
                if (controlUI.GetSelectedSkillSlotIndex() == -1)
                {
                    if(_fxObj.activeSelf == false)
                        _fxObj.SetActive(true);

                    if(_fxObjForNormalAttack != null)
                    {   
                        if(_fxObjForNormalAttack.activeSelf == true)
                            _fxObjForNormalAttack.SetActive(false);
                    }
                }
                else
                {
                    if(_fxObj.activeSelf == true)
                        _fxObj.SetActive(false);

                    if(_fxObjForNormalAttack != null)
                    {   
                        if(_fxObjForNormalAttack.activeSelf == false)
                            _fxObjForNormalAttack.SetActive(true);
                    }                    
                }
            }
            else if (_slotIndex == controlUI.GetSelectedSkillSlotIndex())
            {
                if (_fxObj.activeSelf == false)
                    _fxObj.SetActive(true);
            }
            else
            {
                if (_fxObj.activeSelf == true)
                    _fxObj.SetActive(false);
            }
        }
        else
        {
            if (_slotIndex == -1)
            {
                if (controlUI.GetSelectedSkillSlotIndex() == -1)
                {
                    if (_fxObj.activeSelf == false)
                        _fxObj.SetActive(true);

                    if(_fxObjForNormalAttack != null)
                    {   
                        if(_fxObjForNormalAttack.activeSelf == true)
                            _fxObjForNormalAttack.SetActive(false);
                    }  
                }
                else
                {
                    if (_fxObj.activeSelf == true)
                        _fxObj.SetActive(false);

                    if(_fxObjForNormalAttack != null)
                    {   
                        if(_fxObjForNormalAttack.activeSelf == false)
                            _fxObjForNormalAttack.SetActive(true);
                    }  
                }
            }
            else if (_slotIndex == controlUI.GetSelectedSkillSlotIndex())
            {
                if (_fxObj.activeSelf == true)
                    _fxObj.SetActive(false);
            }
            else
            {
                if (_fxObj.activeSelf == true)
                    _fxObj.SetActive(false);
            }
        }
    }
}
