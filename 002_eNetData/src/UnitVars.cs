/*
 * Holds a unit's stats and resolves each one on read from its owning Unit. The base value comes
 * from the owner's NPC stats when present, otherwise from the stored field. That value is then
 * scaled and shifted by the owner's buffs. CalcuateStats fills the stored bases from
 * BattleStatManager and refills hp. The skill, level and grade lookups prefer the owner's hero
 * slot when it has a hero ID, and otherwise fall back to the hero table row for _heroID.
 * Init(owner) must be called before any getter, because they all dereference _owner.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


[Serializable()]
public class UnitVars : BattleObjectVars
{
    public bool _isAI;
    private int _movement;          //이동력
    public int _heroID;
    public UnitRangeInfo _rangeInfo;
    public UnitRangeInfo _dmgRangeInfo;
    public List<UnitRangeInfo> _skillRangeInfoList;
    public List<UnitRangeInfo> _skillRadiusInfoList;

    private Unit _owner;

    //물리공격력
    [SerializeField]
    int _physicalAttack;

    //마법공격력
    [SerializeField]
    int _magicalAttack;

    //물리방어력
    [SerializeField]
    int _phsycialDefense;

    //마법방어력
    [SerializeField]
    int _magicalDefense;

    //크리티컬 
    [SerializeField]
    int _critical;

    //회피
    [SerializeField]
    int _avoid;

    //크리티컬 데미지
    [SerializeField]
    int _criticalDamage;

    public float _moveSpeed = 3f;

    [SerializeField]
    CrushedInt _ci_physical_attack = new CrushedInt();

    /// <summary>
    /// Base movement plus additive buffs, never below 1. For example, base 2 with a buff of -3
    /// gives -1, which is raised to 1.
    /// </summary>
    public int movement
    {
        // 이동 횟수가 0 이하로 떨어지지 않도록!
        get 
        {
            int moveValue = _owner.GetBuffValueByAddition(SkillEffectType.MODIFY_MOVE_ADD, false);
            int tempMove = _movement + moveValue;
            tempMove = Math.Max(1, tempMove);
            return tempMove;
        }
        set { _movement = value; }
    }
    /// <summary>
    /// The setter stores a base value, but the getter returns the buffed total. Reading this and
    /// writing it back would therefore store buffs into the base.
    /// </summary>
    public int physicalAttack
    {
        get { return GetPhysicalAttack(); }
        set { _ci_physical_attack.Value = value; }
    }

    /// <summary>
    /// Result is base times the multiplicative buff, plus the additive buff, truncated to int. With
    /// onlyAddedValue, 1 is taken off the multiplier, so only the buff's share remains. For
    /// example, base 100, multiplier 1.5 and add 15 give 165 in full and 65 with onlyAddedValue.
    /// The same pattern is used by the magical, defense, critical, avoid and max-HP getters.
    /// </summary>
    public int GetPhysicalAttack(bool onlyAddedValue = false)
    {
        int unitStat = _ci_physical_attack.Value;

        // Any NPC stat block replaces the stored base, even when its level is 0.
        if (_owner._npcStat != null)
        {
            unitStat = _owner._npcStat.STAT_Physical_DMG;
        }

        float buffStat = _owner.GetBuffValue(SkillEffectType.MODIFY_PHYSICAL_ATTACK);
        float buffStat_add = _owner.GetBuffValueByAddition(SkillEffectType.MODIFY_PHYSICAL_ATTACK_ADD);
        // 리얼 버프만 구할 때
        buffStat = onlyAddedValue ? buffStat - 1f : buffStat;

        return (int)((unitStat * buffStat) + buffStat_add);
    }

    public int magicalAttack
    {
        get { return GetMagicalAttack(); }
        set { _magicalAttack = value; }
    }

    public int GetMagicalAttack(bool onlyAddedValue = false)
    {
        int unitStat = _magicalAttack;

        if (_owner._npcStat != null)
        {
            unitStat = _owner._npcStat.STAT_Magical_DMG;
        }

        float buffStat = _owner.GetBuffValue(SkillEffectType.MODIFY_MAGICAL_ATTACK);
        float buffStat_add = _owner.GetBuffValueByAddition(SkillEffectType.MODIFY_MAGICAL_ATTACK_ADD);
        // 리얼 버프만 구할 때
        buffStat = onlyAddedValue ? buffStat - 1f : buffStat;

        return (int)((unitStat * buffStat) + buffStat_add);
    }
    public int phsycialDefense
    {
        get { return GetPhysicalDefense(); }
        set { _phsycialDefense = value; }
    }

    public int GetPhysicalDefense(bool onlyAddedValue = false)
    {
        int unitStat = _phsycialDefense;

        if (_owner._npcStat != null)
        {
            unitStat = _owner._npcStat.STAT_Physical_DEF;
        }

        float buffStat = _owner.GetBuffValue(SkillEffectType.MODIFY_PHYSICAL_DEFENSE);
        float buffStat_add = _owner.GetBuffValueByAddition(SkillEffectType.MODIFY_PHYSICAL_DEFENSE_ADD);
        // 리얼 버프만 구할 때
        buffStat = onlyAddedValue ? buffStat - 1f : buffStat;

        return (int)((unitStat * buffStat) + buffStat_add);
    }
    public int magicalDefense
    {
        get { return GetMagicalDefense(); }
        set { _magicalDefense = value; }
    }

    public int GetMagicalDefense(bool onlyAddedValue = false)
    {
        int unitStat = _magicalDefense;

        if (_owner._npcStat != null)
        {
            unitStat = _owner._npcStat.STAT_Magical_DEF;
        }

        float buffStat = _owner.GetBuffValue(SkillEffectType.MODIFY_MAGICAL_DEFENSE);
        float buffStat_add = _owner.GetBuffValueByAddition(SkillEffectType.MODIFY_MAGICAL_DEFENSE_ADD);
        // 리얼 버프만 구할 때
        buffStat = onlyAddedValue ? buffStat - 1f : buffStat;

        return (int)((unitStat * buffStat) + buffStat_add);
    }
    public int critical
    {
        get { return GetCritical(); }
        set { _critical = value; }
    }
    public int GetCritical(bool onlyAddedValue = false)
    {
        int unitStat = _critical;

        if (_owner._npcStat != null)
        {
            unitStat = _owner._npcStat.STAT_Critical;
        }

        float buffStat = _owner.GetBuffValue(SkillEffectType.MODIFY_CRITICAL);
        float buffStat_add = _owner.GetBuffValueByAddition(SkillEffectType.MODIFY_CRITICAL_ADD);
        // 리얼 버프만 구할 때
        buffStat = onlyAddedValue ? buffStat - 1f : buffStat;

        return (int)((unitStat * buffStat) + buffStat_add);
    }
    public int avoid
    {
        get { return GetAvoid(); }
        set { _avoid = value; }
    }

    public int GetAvoid(bool onlyAddedValue = false)
    {
        int unitStat = _avoid;

        if (_owner._npcStat != null)
        {
            unitStat = _owner._npcStat.STAT_Avoid;
        }

        float buffStat = _owner.GetBuffValue(SkillEffectType.MODIFY_AVOID);
        float buffStat_add = _owner.GetBuffValueByAddition(SkillEffectType.MODIFY_AVOID_ADD);
        // 리얼 버프만 구할 때
        buffStat = onlyAddedValue ? buffStat - 1f : buffStat;

        return (int)((unitStat * buffStat) + buffStat_add);
    }

    public int criticalDamage
    {
        get { return GetCriticalDamage(); }
        set { _criticalDamage = value; }
    }

    /// <summary>
    /// Unlike the other stats, the buff is added rather than multiplied, and there is no separate
    /// additive buff type. onlyAddedValue still takes 1 off the buff.
    /// </summary>
    public int GetCriticalDamage(bool onlyAddedValue = false)
    {
        int unitStat = _criticalDamage;

        if (_owner._npcStat != null)
        {
            unitStat = _owner._npcStat.STAT_Critical_DMG;
        }

        float buffStat = _owner.GetBuffValue(SkillEffectType.MODIFY_CRITICALDAMAGE);
        // 리얼 버프만 구할 때
        buffStat = onlyAddedValue ? buffStat - 1f : buffStat;

        return (int)(unitStat + buffStat);
    }

    public override int maxHp
    {
        get { return GetMaxHp(); }
    }

    /// <summary>
    /// Reads the base from _maxHp and applies the same multiply-then-add formula. The result is
    /// what maxHp and IsHpFull see.
    /// </summary>
    public int GetMaxHp(bool onlyAddedValue = false)
    {
        int unitStat = _maxHp.Value;

        if (_owner._npcStat != null)
        {
            unitStat = _owner._npcStat.STAT_HP;
        }

        float buffStat = _owner.GetBuffValue(SkillEffectType.MODIFY_MAX_HP);
        float buffStat_add = _owner.GetBuffValueByAddition(SkillEffectType.MODIFY_MAX_HP_ADD);
        // 리얼 버프만 구할 때
        buffStat = onlyAddedValue ? buffStat - 1f : buffStat;

        return (int)((unitStat * buffStat) + buffStat_add);
    }

    public void Init(Unit owner)
    {
        _owner = owner;
    }

    /// <summary>
    /// maxHp must be assigned before hp. hp then takes the buffed maximum that the getter returns,
    /// so a unit starts at full health including current max-HP buffs.
    /// </summary>
    public void CalcuateStats()
    {
        physicalAttack = BattleStatManager.Instance.CalcPhysicalAttack(_owner);
        phsycialDefense = BattleStatManager.Instance.CalcPhysicalDefense(_owner);

        magicalAttack = BattleStatManager.Instance.CalcMagicalAttack(_owner);
        magicalDefense = BattleStatManager.Instance.CalcMagicalDefense(_owner);

        critical = BattleStatManager.Instance.CalcCritical(_owner);
        avoid = BattleStatManager.Instance.CalcAvoid(_owner);
        criticalDamage = BattleStatManager.Instance.CalcCriticaDamage(_owner);

        maxHp = BattleStatManager.Instance.CalcUnitMaxHp(_owner);
        hp = maxHp;
    }

    public HeroInfo GetHeroInfo()
    {
        HeroInfo heroInfo = DbManager.Instance._data_hero.GetHeroInfo(_heroID);

        return heroInfo;
    }

    /// <summary>
    /// Chained lookup: the hero row for _heroID gives unit_type, which keys the unit type table.
    /// </summary>
    public UnitTypeInfo GetUnitTypeInfo()
    {
        HeroInfo heroInfo = DbManager.Instance._data_hero.GetHeroInfo(_heroID);
        UnitTypeInfo unitTypeInfo = DbManager.Instance._data_UnitType.GetUnitTypeInfo(heroInfo.unit_type);

        return unitTypeInfo;
    }

    /// <summary>
    /// Slots 0 and 1 map to active skills and slots 4 and 5 to passive skills. Slots 2 and 3, and
    /// any other index, yield null. For slots 0 and 1, a debug test skill takes precedence over the
    /// table. Table skills the hero's grade cannot learn yet come back as null.
    /// </summary>
    public SkillInfo GetSkillInfo(int skillSlotIndex)
    {
        SkillInfo skillInfo = null;
        SkillInfo setTestSkillInfo = null;
        HeroInfo heroInfo = DbManager.Instance._data_hero.GetHeroInfo(_heroID);

        if (skillSlotIndex == BattleCommonDefine.SKILL_SLOT_0)
        {
            setTestSkillInfo = BattleDebugSetting.Instance.GetTestSkillInfo(heroInfo.index, skillSlotIndex);
            // For slot 0, a test skill skips the table and the grade check, and is returned by the
            // final return.
            if (setTestSkillInfo != null)
            {
                skillInfo = setTestSkillInfo;
            }

            // 스킬 테이블
            if (skillInfo == null)
            {
                skillInfo = DbManager.Instance._data_skill.GetData(heroInfo.GetActiveSkill_1());
                // 고용되는 제독들에게 12001 Black Powder를 넣었는데 고용한 제독만 하이어블 해야함.
                // 고용한 제독 외는 12009 MP Black Powder를 사용
                if(skillInfo != null)
                {
                    if (GradeNotEnoughForSkill(skillInfo))
                    {
                        skillInfo = null;
                    }                    
                }
                return skillInfo;
            }
        }
        else if (skillSlotIndex == BattleCommonDefine.SKILL_SLOT_1)
        {
            setTestSkillInfo = BattleDebugSetting.Instance.GetTestSkillInfo(heroInfo.index, skillSlotIndex);
            if (setTestSkillInfo != null)
            {
                skillInfo = setTestSkillInfo;
                return skillInfo;
            }

            // 스킬 테이블
            if (skillInfo == null)
            {
                skillInfo = DbManager.Instance._data_skill.GetData(heroInfo.GetActiveSkill_2());
                // 고용되는 제독들에게 12001 Black Powder를 넣었는데 고용한 제독만 하이어블 해야함.
                // 고용한 제독 외는 12009 MP Black Powder를 사용
                if (GradeNotEnoughForSkill(skillInfo))
                {
                    skillInfo = null;
                }
                return skillInfo;
            }
        }
        else if (skillSlotIndex == BattleCommonDefine.SKILL_SLOT_2 ||
            skillSlotIndex == BattleCommonDefine.SKILL_SLOT_3)
        {
            return skillInfo;
        }
        else if (skillSlotIndex == BattleCommonDefine.SKILL_SLOT_4)
        {
            skillInfo = DbManager.Instance._data_skill.GetData(heroInfo.GetPassiveSkill_1());
            // 고용되는 제독들에게 12009 MP Black Powder를 넣었는데 고용한 제독만 하이어블 해야함.
            // 고용한 제독 외는 12010 MP Black Powder를 사용
            if (GradeNotEnoughForSkill(skillInfo))
            {
                skillInfo = null;
            }
            return skillInfo;
        }
        else if(skillSlotIndex == BattleCommonDefine.SKILL_SLOT_5)
        {
            skillInfo = DbManager.Instance._data_skill.GetData(heroInfo.GetPassiveSkill_2());
            // 고용되는 제독들에게 12010 MP Black Powder를 넣었는데 고용한 제독만 하이어블 해야함.
            // 고용한 제독 외는 null을 사용
            if (GradeNotEnoughForSkill(skillInfo))
            {
                skillInfo = null;
            }
            return skillInfo;
        }

        return skillInfo;
    }

    /// <summary>
    /// True only when the debug setting does not ignore the check, the skill is non-null and the
    /// hero slot's grade is below Grade_Learn. For example, grade 3 against Grade_Learn 5 gives
    /// true. A null skill gives false.
    /// </summary>
    public bool GradeNotEnoughForSkill(SkillInfo skillInfo)
    {
        bool ignoreEnchantLevel = BattleDebugSetting.Instance.ignoreEnchantLevel;
        if(ignoreEnchantLevel == false)
        {
            if (skillInfo != null && _owner._heroSlot.Grade < skillInfo.Grade_Learn)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Defaults to level 1. The hero slot's level is used only for slots 0, 1, 4 and 5, and only
    /// when that slot's skill index is above 0.
    /// </summary>
    public int GetSkillLevel(int skillSlotIndex)
    {
        int skillLevel = 1; //Character Skill은 1레벨이 기본 레벨

        if (skillSlotIndex == BattleCommonDefine.SKILL_SLOT_0 && _owner._heroSlot.ActiveSkill1.SkillIndex > 0)
        {
            skillLevel = _owner._heroSlot.ActiveSkill1.Level;
        }
        else if (skillSlotIndex == BattleCommonDefine.SKILL_SLOT_1 && _owner._heroSlot.ActiveSkill2.SkillIndex > 0)
        {
            skillLevel = _owner._heroSlot.ActiveSkill2.Level;
        }
        else if (skillSlotIndex == BattleCommonDefine.SKILL_SLOT_4 && _owner._heroSlot.PassiveSkill1.SkillIndex > 0)
        {
            skillLevel = _owner._heroSlot.PassiveSkill1.Level;
        }
        else if (skillSlotIndex == BattleCommonDefine.SKILL_SLOT_5 && _owner._heroSlot.PassiveSkill2.SkillIndex > 0)
        {
            skillLevel = _owner._heroSlot.PassiveSkill2.Level;
        }

        return skillLevel;
    }
    /// <summary>
    /// NPC values are used only when the NPC stat block has a level above 0. This is stricter than
    /// the stat getters, which accept any NPC block. Otherwise the hero slot is used, or 0 when it
    /// has no hero ID.
    /// </summary>
    public int GetCarisma()
    {
        if (_owner._npcStat != null && _owner._npcStat._level > 0)
        {
            return _owner._npcStat.Carisma;
        }
        
        if (_owner._heroSlot.HeroID != 0)
        {
            return _owner._heroSlot.Carisma;
        }
        return 0;
    }

    public int GetStrength()
    {
        if (_owner._npcStat != null && _owner._npcStat._level > 0)
        {
            return _owner._npcStat.Strength;
        }

        if (_owner._heroSlot.HeroID != 0)
        {
            return _owner._heroSlot.Strength;
        }
        return 0;
    }

    /// <summary>
    /// A hero ID of 0 means the slot holds no hero, so level, grade and max level fall back to the
    /// table data for _heroID.
    /// </summary>
    public int GetLevel()
    {
        if (_owner._heroSlot.HeroID != 0)
        {
            return _owner._heroSlot.Level;
        }

        HeroInfo heroInfo = GetHeroInfo();
        return heroInfo.level;        
    }

    public int GetGrade()
    {
        if (_owner._heroSlot.HeroID != 0)
        {
            return _owner._heroSlot.Grade;
        }

        HeroInfo heroInfo = GetHeroInfo();
        // Without a hero in the slot, grade is the first grade of the hero's grade index.
        return DbManager.Instance._data_Hero_Grade.GetFirstGrade(heroInfo.grade_index);
    }

    public int GetMaxLevel()
    {
        if (_owner._heroSlot.HeroID != 0)
        {
            return _owner._heroSlot.MaxLevel;
        }

        HeroInfo heroInfo = GetHeroInfo();
        return heroInfo.max_level;        
    }

    /// <summary>
    /// The grade index comes from the slot or the table, and both paths go through the same
    /// max-grade lookup.
    /// </summary>
    public int GetMaxGrade()
    {
        int gradeIndex = 0;

        if (_owner._heroSlot.HeroID != 0)
        {
            gradeIndex = _owner._heroSlot.GradeIndex;
        }
        else
        {
            HeroInfo heroInfo = GetHeroInfo();
            gradeIndex = heroInfo.grade_index;
        }

        return DbManager.Instance._data_Hero_Grade.GetMaxGrade(gradeIndex);
    }

    /// <summary>
    /// Compares against the buffed maxHp with &gt;=, so hp above the maximum also counts as full.
    /// </summary>
    public bool IsHpFull()
    {
        if (this.hp >= this.maxHp)
        {
            return true;
        }

        return false;
    }
}
