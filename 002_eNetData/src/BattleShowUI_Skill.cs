/*
 * Skill cut-in overlay: Show works out a display name for the skill, sizes the name banner and its
 * side caps to fit that name, and puts the hero's skill illustration on the ally or enemy side.
 * The arguments carry the casting unit, its stats and the skill.
 */
using UnityEngine;

public class BattleShowUI_Skill : BattleShowUI_Element
{
    public UITexture _heroIllustTx;
    public UILabel _skilNameLb;
    public UISprite _skillNameBgSp;
    public UISprite _leftBgSp;
    public UISprite _rightBgSp;
    public AnimationClip _animClip;
    
    public UITexture _heroIllustTx_enemy;
    public UILabel _skillNameLb_enemy;
    public AnimationClip _animClip_enemy;

    public GameObject _heroIllustObj;
    public GameObject _heroIllustObj_enemy;
    
    public override void Show( bool show, BattleShowUI_Args args = null )
    {
        base.Show( show, args );
        
        if ( show )
        {
            BattleShowUI_Skill_Args skillArgs = args as BattleShowUI_Skill_Args;
            
            // With no skill info, the overlay is already active from base.Show but gets no new
            // content.
            if ( skillArgs._skillInfo == null )
                return;
            
            HeroInfo heroInfo = skillArgs._unitVars.GetHeroInfo();
            string skillName = string.Empty;
            
            if ( skillArgs._skillInfo != null )
                skillName = StringUtil.GetString( skillArgs._skillInfo.name, null, null, null, null );
            
            if ( string.IsNullOrEmpty(skillName) )
            {
                if ( string.IsNullOrEmpty(skillArgs._skillInfo.name) )
                    skillName = BattleParam.Inst._etc._skillNameDummy;
                else
                    skillName = skillArgs._skillInfo.name;
            }

            

            // Which label gets the name depends on TurnManager's controlled unit; in both cases
            // the banner width is that label's width plus 160.
            Unit conUnit = TurnManager.Instance.GetControlledUnit();

            if (!conUnit.GetIsEnemy())
            {
                _skilNameLb.text = skillName;
                _skillNameBgSp.width = _skilNameLb.width + 160;
            }
            else
            {
                _skillNameLb_enemy.text = skillName;
                _skillNameBgSp.width = _skillNameLb_enemy.width + 160;
            }
                
            // The caps sit 20 units outside each banner edge: a 360-wide banner puts the left cap
            // at x -200 and the right cap at x 200.
            Vector3 pos = _leftBgSp.cachedTransform.localPosition;
            pos.x = -1 * ( (_skillNameBgSp.width) / 2f + 20 );
            _leftBgSp.cachedTransform.localPosition = pos;
            
            pos = _rightBgSp.cachedTransform.localPosition;
            pos.x = (_skillNameBgSp.width) / 2f + 20;
            _rightBgSp.cachedTransform.localPosition = pos;
            
            if ( skillArgs._skillInfo != null )
            {
                // The illustration side follows the unit in the arguments: the ally object is
                // shown for a non-enemy and the enemy object otherwise, and the other object is
                // hidden.
                if (skillArgs._unit.GetIsEnemy() == false)
                {
                    _heroIllustObj.SetActive(true);
                    _heroIllustObj_enemy.SetActive(false);

                    // Below max grade the texture is the first card image with _Skill appended; at
                    // max grade it is the second.
                    if (skillArgs._unitVars.GetGrade() < skillArgs._unitVars.GetMaxGrade())
                    {
                        UIUtils.SetHeroIllust_Tex(_heroIllustTx, string.Format("{0}_Skill", heroInfo.image_card1));
                    }
                    else
                    {
                        UIUtils.SetHeroIllust_Tex(_heroIllustTx, string.Format("{0}_Skill", heroInfo.image_card2));
                    }
                }
                else
                {
                    _heroIllustObj.SetActive(false);
                    _heroIllustObj_enemy.SetActive(true);
                    if (skillArgs._unitVars.GetGrade() < skillArgs._unitVars.GetMaxGrade())
                    {
                        UIUtils.SetHeroIllust_Tex(_heroIllustTx_enemy, string.Format("{0}_Skill", heroInfo.image_card1));
                    }
                    else
                    {
                        UIUtils.SetHeroIllust_Tex(_heroIllustTx_enemy, string.Format("{0}_Skill", heroInfo.image_card2));
                    }
                }
                    
            }
        }
    }
}

/// <summary>
/// Carries the casting unit, its stats and the skill; Show reads all three.
/// </summary>
public class BattleShowUI_Skill_Args : BattleShowUI_Args
{
    public Unit _unit;
    public UnitVars _unitVars;
    public SkillInfo _skillInfo;
    public BattleShowUI_Skill_Args( Unit unit, UnitVars unitVars, SkillInfo skillInfo )
    {
        _unit = unit;
        _unitVars = unitVars;
        _skillInfo = skillInfo;
    }
}
