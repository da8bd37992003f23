/*
 * Holds one hero's client-side state. It pairs table rows (HeroInfo, ArmyInfo), looked up through
 * DbManager, with a nested HeroSlotData that carries the mutable values: key, exp, level, grade,
 * enchant, four equipment slots and four skill slots. Every Set overload clears first, so a null
 * argument or a failed hero-table lookup leaves the slot empty, and IsEmpty detects that by
 * _heroInfo being null. Battle stats merge ArmyInfo base values with summed equipment options
 * through CalcAbility, and CloneServerData turns a filled slot back into a server Hero.
 */
using UnityEngine;
using eNetData.Common;
using System.Collections.Generic;

[System.Serializable]
public class HeroSlot
{
    /// <summary>
    /// Localized display name read from the string table during Set; HeroName hides it and returns
    /// an empty string whenever the slot is empty.
    /// </summary>
    string _name;
    
    /// <summary>
    /// Table row for the hero and the only thing IsEmpty tests, so every Set path assigns it before
    /// writing Level or Grade.
    /// </summary>
    HeroInfo _heroInfo;
    /// <summary>
    /// Army row from HeroInfo.GetArmyInfo; source of the base battle stats and of the job used for
    /// the battle-type icon.
    /// </summary>
    ArmyInfo _armyInfo;
        
    /// <summary>
    /// Only _data is marked for Unity serialization; the private unmarked fields above are not, so
    /// a slot restored by Unity reads as empty until a Set overload assigns _heroInfo.
    /// </summary>
    [SerializeField]
    HeroSlotData _data = new HeroSlotData();

    #region constructor

    /// <summary>
    /// Leaves _heroInfo null so the slot starts empty; the field initializer has already built
    /// _data with cleared item and skill slots.
    /// </summary>
    public HeroSlot()
    {
    }
    
    public HeroSlot(int heroID)
    {
        Set(heroID);
    }

    public HeroSlot(HeroInfo info)
    {
        Set(info);
    }

    public HeroSlot(Hero hero)
    {
        Set(hero);
    }

	public HeroSlot(MonsterInfo npc)
    {
		Set(npc);
    }

    public HeroSlot(int heroId, int heroLevel, int heroGrade, int heroEnchant)
    {
        Set(heroId, heroLevel, heroGrade, heroEnchant);
    }

    #endregion constructor
    
    #region static color property

    /// <summary>
    /// Opaque tints (alpha 1) picked by GetUnitTypeBackgroundColor; the None entry is white and is
    /// the fallback for any unit type not listed in the switch.
    /// </summary>
    static Color _attrBackColor_None  = new Color(1, 1, 1, 1);
	static Color _attrBackColor_Fire  = new Color(1, 0.15f, 0.15f, 1);
	static Color _attrBackColor_Water = new Color(0, 0.5f, 1, 1);
	static Color _attrBackColor_Nature= new Color(0.15f, 1, 0, 1);
	static Color _attrBackColor_Dark  = new Color(0.9f, 0.0f, 1, 1);
	static Color _attrBackColor_Light = new Color(1, 1, 0, 1);

    #endregion

    #region property

    /// <summary>
    /// Returns the live data block itself, so changes made through it change this slot.
    /// </summary>
    public HeroSlotData Data { get { return _data; } }
    
    /// <summary>
    /// The getter reports 0 for an empty slot, but the setter writes to _data whether or not the
    /// slot is filled.
    /// </summary>
    public long HeroKey
    {
        get { return !IsEmpty() ? _data.HeroKey : 0; }
        set { _data.HeroKey = value; }
    }
    
    public int HeroID
    {
        get { return !IsEmpty() && _heroInfo != null ? _heroInfo.index : 0; }
    }

    public int MaxLevelUpRate
    {
        get { return !IsEmpty() && _heroInfo != null ? _heroInfo.levelmaxup_rateover : 0; }
    }
    
    public HeroInfo SlotHeroInfo
    {
        get { return !IsEmpty() ? _heroInfo : null; }
    }

    public ArmyInfo SlotArmyInfo
    {
        get { return !IsEmpty() ? _armyInfo : null; }
    }

    public ItemSlot[] EquipItems
    {
        get { return !IsEmpty() ? _data.EquipItems : null; }
    }

    /// <summary>
    /// Number of unlocked equipment slots, looked up in the grade table from the hero's grade_index
    /// and current grade; CanEquipItem rejects items whose slot index is at or above it.
    /// </summary>
    public int EquipSlotCount
    {
        get { return !IsEmpty() ? _data.getEquipSlotCount(_heroInfo.grade_index, _data.Grade) : 0; }
    }

    public SkillSlot[] Skills
    {
        get { return !IsEmpty() ? _data.Skills : null; }
    }

    public string HeroName 
    { 
        get { return !IsEmpty() ? _name : string.Empty; }
        set { _name = value; }
    }
    
    /// <summary>
    /// Fixed cap used by the Level setter; the account-level limit in CalcNewLevel can hold the
    /// level lower.
    /// </summary>
    public int MaxLevel
    {
        get { return 100; }
    }

    /// <summary>
    /// The setter clamps into 0..MaxLevel, so 120 is stored as 100 and -5 as 0; it writes even when
    /// the slot is empty.
    /// </summary>
    public int Level
    {
        get { return !IsEmpty() ? _data.Level : 0; }
        set { _data.Level = Mathf.Clamp(value, 0, MaxLevel); }
    }

    public int GradeIndex
    {
        get { return !IsEmpty() && _heroInfo != null ? _heroInfo.grade_index: 0; }
    }

    /// <summary>
    /// Depends on GradeIndex, which is 0 while _heroInfo is null, so the Grade setter clamps
    /// against this hero's table only after _heroInfo is assigned.
    /// </summary>
    public int MaxGrade
    {
        get { return DbManager.Instance._data_Hero_Grade.GetMaxGrade(GradeIndex); }
    }

    /// <summary>
    /// Clamped into 0..MaxGrade; with a max of 5, setting 7 stores 5.
    /// </summary>
    public int Grade
    {
        get { return !IsEmpty() ? _data.Grade : 0; }
        set { _data.Grade = Mathf.Clamp(value, 0, MaxGrade); }
    }

    public int GradeUpFailCount
    {
        get { return !IsEmpty() ? _data.GradeUpFailCount : 0; }
    }

    public int EnchantLevel
    {
        get { return !IsEmpty() ? _data.EnchantLevel : 0; }
        set { _data.EnchantLevel = value; }
    }

    public int EnchantRewardStep
    {
        get { return !IsEmpty() ? _data.EnchantRewardStep : 0; }
        set { _data.EnchantRewardStep = value; }
    }

    public long Exp
    {
        get { return !IsEmpty() ? _data.Exp : 0; }
        set { _data.Exp = value; }
    }

    /// <summary>
    /// Exp required at the current level, taken from the stat table for the hero's expType.
    /// </summary>
    public int MaxExp
    {
        get
        {
            if (!IsEmpty() && _heroInfo != null)
                return DbManager.Instance._data_heroStat.GetExp(_heroInfo.expType, _data.Level);

            return 0;
        }
    }

    #endregion 

    #region public method

    public ItemSlot GetEquipItemAt(int index)
    {
        if (!IsEmpty())
            return _data.GetEquipItemAt(index);
        
        return null;
    }
    
    public ItemSlot GetEquipItem_ByID(long id)
    {
        if (!IsEmpty())
            return _data.GetEquipItem_byID(id);

        return null;
    }

    /// <summary>
    /// Scans all four skill slots for a non-empty one with the given skill index; indexes of 0 or
    /// less return null at once. It reads _data directly, which holds cleared slots when the hero
    /// is empty.
    /// </summary>
    public SkillSlot GetSkill(int skillIndex)
    {
        SkillSlot[] skills = _data.Skills;
        if (skills != null && skillIndex > 0)
        {
            for (int i = 0; i < skills.Length; i++)
            {
                SkillSlot skill = skills[i];
                if (!skill.IsEmpty() && skill.SkillIndex == skillIndex)
                {
                    return skill;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// A skill counts as held only if it is found and its level is above 0; a slot carrying the id
    /// at level 0 returns false.
    /// </summary>
    public bool HasSkill(int skillIndex)
    {
        SkillSlot skill = GetSkill(skillIndex);
        return (skill != null && skill.Level > 0);
    }

    /// <summary>
    /// Counts at most four, one per skill slot, and only those with a positive level.
    /// </summary>
    public int GetUsableSkillCount()
    {
        int counter = 0;
        if (!IsEmpty())
        {
            foreach (SkillSlot skill in _data.Skills)
            {
                if (!skill.IsEmpty() && skill.Level > 0)
                    counter++;
            }
        }

        return counter;
    }

    /// <summary>
    /// Ignores empty slots and amounts of 0 or less. The long amount is cast to int for
    /// CalcNewLevel, then the leftover exp and the new level are stored, with the Level setter
    /// clamping to 0..100.
    /// </summary>
    public void AddExp(long exp)
    {
        if (IsEmpty() || exp <= 0)
            return;

        int curLevel = Level;
        int remainExp = 0;
        int newLevel = this.CalcNewLevel(curLevel, (int)exp, out remainExp);

        Exp = remainExp;
        Level = newLevel;
    }

    /// <summary>
    /// Adds the stored Exp to the gain, then walks the exp table from the current level,
    /// subtracting each requirement until the remainder falls short. With table [100, 200, 300],
    /// level 1, Exp 0 and a gain of 150: index 0 needs 100, leaving 50; index 1 needs 200, so the
    /// result is level 2 with 50 remaining. It reads _heroInfo without a null check, so it needs a
    /// filled slot, as AddExp ensures.
    /// </summary>
    public int CalcNewLevel(int curLevel, int acquiredExp, out int remainExp)
    {
        remainExp = 0;

        GameData_Hero_StatTable statTable = DbManager.Instance._data_heroStat;

        int[] expList = statTable.GetExpList(_heroInfo.expType);

        // With no table for this expType the level stays unchanged and remainExp stays 0.
        if (expList == null)
            return curLevel;

        // Result when every remaining requirement is met: one past the last entry, with remainExp
        // left at 0. A three-entry table yields 4.
        int newLevel = expList.Length + 1;

        int needExp = 0;
        // Exp already stored counts toward the next level, so partial progress carries over.
        int gainedExp = acquiredExp + (int)Exp;

        // Precondition: curLevel is at least 1, because curLevel - 1 is the first table index
        // read.
        NSDebug.Assert(curLevel >= 1, string.Empty);

        for (int list_idx = curLevel - 1; list_idx < expList.Length; list_idx++)
        {
            needExp = expList[list_idx];
            if (gainedExp < needExp)
            {
                remainExp = gainedExp;
                newLevel = list_idx + 1;
                break;
            }

            gainedExp -= needExp;
        }


        // The hero level is capped by a limit that depends on the player's account level. Reaching
        // or passing it pins the level there and discards all leftover exp; with a limit of 30 and
        // a computed level of 32, the result is 30 with remainExp 0.
        int userLevel = ns.Single<GameInfo>.Instance.User.Level;
        var constData = DbManager.Instance._data_UserLevel.GetData(userLevel);
        int limitMaxHeroLevel = constData.limit_heroLevel;

        if (newLevel >= limitMaxHeroLevel)
        {
            newLevel = limitMaxHeroLevel;
            remainExp = 0;
        }

        return newLevel;
    }

    #endregion

    #region active & passvie skill

    public int GradeUpAddRate
    {
        get { return (!IsEmpty()) ? _data.GradeUpAddRate : 0; }
        // Clamped into 0..10000; the getter returns 0 for an empty slot.
        set { _data.GradeUpAddRate = Mathf.Clamp(value, 0, 10000); }
    }

    public SkillSlot ActiveSkill1
    {
        get { return !IsEmpty() ? _data.GetSkillSlot_Active1() : null; }
    }

    public SkillSlot ActiveSkill2
    {
        get { return !IsEmpty() ? _data.GetSkillSlot_Active2() : null; }
    }

    public SkillSlot PassiveSkill1
    {
        get { return !IsEmpty() ? _data.GetSkillSlot_Passive1() : null; }
    }

    public SkillSlot PassiveSkill2
    {
        get { return !IsEmpty() ? _data.GetSkillSlot_Passive2() : null; }
    }

    #region cost

    public int Cost
    {
        get { return !IsEmpty() && _heroInfo != null ? _heroInfo.cost : 0; }
    }

    #endregion cost


    #endregion active & pasvie skill

    #region battle algorithm rework

    /// <summary>
    /// Adds the flat item bonus to the hero value, then applies the item percentage to that sum
    /// using integer division; a percentage of 0 or less is ignored. Example: hero 200, item value
    /// 50 and percent 10 give a raw 250, a bonus of 2500/100 = 25, and a result of 275.
    /// </summary>
    private int CalcAbility(int heroValue, SOptionValue itemValue)
    {
        int abilityRaw = heroValue + itemValue.Value;
        int percent = 0;
        if (itemValue.PercentValue > 0)
            percent = (abilityRaw * itemValue.PercentValue) / 100;

        return abilityRaw + percent;
    }

    // Damage
    public int PhysicalDamage
    {
        get
        {
            // Each combined stat below follows this shape: a base from ArmyInfo plus the summed
            // item options, merged by CalcAbility.
            int heroValue = this.PhysicalDamage_Hero;
            SOptionValue itemValue = this.PhysicalDamage_Item;

            return CalcAbility(heroValue, itemValue);            
        }
    }

    public int PhysicalDamage_Hero
    {
        get
        {
            // Grade is raised to at least 1 for the lookup, so a grade-0 hero gets grade-1 base
            // values; level and enchant pass through unchanged.
            if (!IsEmpty() && this.SlotArmyInfo != null)
                return this.SlotArmyInfo.GetPhysicalDamage(Level, Mathf.Max(Grade,1), EnchantLevel);

            return 0;
        }
    }

    public SOptionValue PhysicalDamage_Item
    {
        get
        {
            // A fresh accumulator on every read. Each non-null equip slot is added, including
            // cleared ones, which contribute whatever an empty ItemSlot reports.
            SOptionValue optionInfo = new SOptionValue();

            if (!IsEmpty())
            { 
                foreach (ItemSlot item in _data.EquipItems)
                {
                    if (item != null)
                        optionInfo.Add(item.PhysicalDamage);
                }
            }

            return optionInfo;
        }
    }

    // Defense
    public int PhysicalDefense
    {
        get
        {
            int heroValue = this.PhysicalDefense_Hero;
            SOptionValue itemValue = this.PhysicalDefense_Item;

            return CalcAbility(heroValue, itemValue);
        }
    }

    public int PhysicalDefense_Hero
    {
        get
        {
            if (!IsEmpty() && this.SlotArmyInfo != null)
                return this.SlotArmyInfo.GetPhysicalDefense(Level, Mathf.Max(Grade,1), EnchantLevel);

            return 0;
        }
    }

    public SOptionValue PhysicalDefense_Item
    {
        get
        {
            SOptionValue optionInfo = new SOptionValue();

            if (!IsEmpty())
            {
                foreach (ItemSlot item in _data.EquipItems)
                {
                    if (item != null)
                        optionInfo.Add(item.PhysicalDefense);
                }
            }

            return optionInfo;
        }
    }

    // Special Damage
    public int SkillDamage
    {
        get
        {
            int heroValue = this.SkillDamage_Hero;
            SOptionValue itemValue = this.SkillDamage_Item;

            return CalcAbility(heroValue, itemValue);
        }
    }

    public int SkillDamage_Hero
    {
        get
        {
            if (!IsEmpty() && this.SlotArmyInfo != null)
                return this.SlotArmyInfo.GetSkillDamage(Level, Mathf.Max(Grade,1), EnchantLevel);

            return 0;
        }
    }

    public SOptionValue SkillDamage_Item
    {
        get
        {
            SOptionValue optionInfo = new SOptionValue();

            if (!IsEmpty())
            {
                foreach (ItemSlot item in _data.EquipItems)
                {
                    if (item != null)
                        optionInfo.Add(item.SkillDamage);
                }
            }

            return optionInfo;
        }
    }

    // Special Defense
    public int SkillDefense
    {
        get
        {
            int heroValue = this.SkillDefense_Hero;
            SOptionValue itemValue = this.SkillDefense_Item;

            return CalcAbility(heroValue, itemValue);
        }
    }

    public int SkillDefense_Hero
    {
        get
        {
            if (!IsEmpty() && this.SlotArmyInfo != null)
                return this.SlotArmyInfo.GetSkillDefense(Level, Mathf.Max(Grade,1), EnchantLevel);

            return 0;
        }
    }

    public SOptionValue SkillDefense_Item
    {
        get
        {
            SOptionValue optionInfo = new SOptionValue();

            if (!IsEmpty())
            {
                foreach (ItemSlot item in _data.EquipItems)
                {
                    if (item != null)
                        optionInfo.Add(item.SkillDefense);
                }
            }

            return optionInfo;
        }
    }

    // HP
    public int MaxHP
    {
        // HP is combined the same way; BattleScore weights it most lightly, dividing it by 35.
        get
        {
            int heroValue = this.HP_Hero;
            SOptionValue itemValue = this.HP_Item;

            return CalcAbility(heroValue, itemValue);
        }
    }

    public int HP_Hero
    {
        get
        {
            if (!IsEmpty() && this.SlotArmyInfo != null)
                return this.SlotArmyInfo.GetHP(Level, Mathf.Max(Grade,1), EnchantLevel);

            return 0;
        }
    }

    public SOptionValue HP_Item
    {
        get
        {
            SOptionValue optionInfo = new SOptionValue();

            if (!IsEmpty())
            {
                foreach (ItemSlot item in _data.EquipItems)
                {
                    if (item != null)
                        optionInfo.Add(item.HP);
                }
            }

            return optionInfo;
        }
    }

    // Critical
    public int Critical
    {
        get
        {
            int heroValue = this.Critical_Hero;
            SOptionValue itemValue = this.Critical_Item;

            return CalcAbility(heroValue, itemValue);
        }
    }

    public int Critical_Hero
    {
        get
        {
            if (!IsEmpty() && this.SlotArmyInfo != null)
                return this.SlotArmyInfo.GetCritical(Level, Mathf.Max(Grade,1), EnchantLevel);

            return 0;
        }
    }

    public SOptionValue Critical_Item
    {
        get
        {
            SOptionValue optionInfo = new SOptionValue();

            if (!IsEmpty())
            {
                foreach (ItemSlot item in _data.EquipItems)
                {
                    if (item != null)
                        optionInfo.Add(item.Critical);
                }
            }

            return optionInfo;
        }
    }

    // Evade
    public int Evade
    {
        get
        {
            int heroValue = this.Evade_Hero;
            SOptionValue itemValue = this.Evade_Item;

            return CalcAbility(heroValue, itemValue);
        }
    }

    public int Evade_Hero
    {
        get
        {
            if (!IsEmpty() && this.SlotArmyInfo != null)
                return this.SlotArmyInfo.GetEvade(Level, Mathf.Max(Grade,1), EnchantLevel);

            return 0;
        }
    }

    public SOptionValue Evade_Item
    {
        get
        {
            SOptionValue optionInfo = new SOptionValue();

            if (!IsEmpty())
            {
                foreach (ItemSlot item in _data.EquipItems)
                {
                    if (item != null)
                        optionInfo.Add(item.Evade);
                }
            }

            return optionInfo;
        }
    }

    // Critical Damage
    public int CriticalDamage
    {
        get
        {
            int heroValue = this.CriticalDamage_Hero;
            SOptionValue itemValue = this.CriticalDamage_Item;

            return CalcAbility(heroValue, itemValue);
        }
    }

    public int CriticalDamage_Hero
    {
        get
        {
            if (!IsEmpty() && this.SlotArmyInfo != null)
                return this.SlotArmyInfo.GetCriticalDamage(Level, Mathf.Max(Grade,1), EnchantLevel);

            return 0;
        }
    }

    public SOptionValue CriticalDamage_Item
    {
        get
        {
            SOptionValue optionInfo = new SOptionValue();

            if (!IsEmpty())
            {
                foreach (ItemSlot item in _data.EquipItems)
                {
                    if (item != null)
                        optionInfo.Add(item.CriticalDamage);
                }
            }

            return optionInfo;
        }
    }

    // Battle Score
    public int BattleScore
    {
        // A weighted sum of combined stats, truncated to int: HP/35, both damages /10, both
        // defenses /3, Critical/0.75 and Evade/0.5. With MaxHP 3500, PhysicalDamage 500,
        // PhysicalDefense 300 and the rest 0, the score is 100 + 50 + 100 = 250. CriticalDamage is
        // not part of the score, and an empty slot scores 0.
        get
        {
            float star = 0.0f;

            if (!IsEmpty())
            {
                star += this.MaxHP / 35.0f;

                star += this.PhysicalDamage / 10.0f; 
                star += this.PhysicalDefense / 3.0f;

                star += this.SkillDamage / 10.0f;
                star += this.SkillDefense / 3.0f;

                star += this.Critical / 0.75f;
                star += this.Evade / 0.5f;
            }

            return (int)star;
        }
    }

    #endregion battle algorithm rework

    public int Strength
    {
        get { return 0; }
    }

    public int Carisma
    {
        get { return 0; }
    }

    /// <summary>
    /// Uses the first card image while Grade is below MaxGrade and the second once it reaches or
    /// passes it.
    /// </summary>
    public string Portrait
    {
        get 
        {
            if (!IsEmpty() && _heroInfo != null)
                return Grade < MaxGrade ? _heroInfo.image_card1 : _heroInfo.image_card2;

            return string.Empty;
        }
    }

    // 얼굴 이미지 
    public string HeroImage
    {
        get { return !IsEmpty() ? _heroInfo.image_face1 : string.Empty; }
    }

    /// <summary>
    /// Icon name from the unit-type table for the hero's unit_type; a type missing from that table
    /// yields an empty string.
    /// </summary>
    public string AttributeImage
    {
        get
        {
            if (!IsEmpty())
            {
                UnitTypeInfo unitTypeInfo = DbManager.Instance._data_UnitType.GetUnitTypeInfo(_heroInfo.unit_type);
                if (unitTypeInfo != null)
                    return unitTypeInfo.icon;
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// Dropping both table rows makes IsEmpty true; _data goes back to level 1 with every other
    /// value zero and all slots cleared.
    /// </summary>
    public void Clear()
    {
        _name = string.Empty;
        _heroInfo = null;
        _armyInfo = null;
        _data.Clear();
    }

    /// <summary>
    /// Resets only _data; the table rows stay, so the slot still reports as filled, now with
    /// default values.
    /// </summary>
    public void ClearData()
    {
        _data.Clear();
    }

    /// <summary>
    /// Clears, then refills the skill ids from the current HeroInfo; with _heroInfo null it only
    /// clears.
    /// </summary>
    public void SetDataDefault()
    {
        _data.SetDefault(_heroInfo);
    }

    /// <summary>
    /// Refreshes values from a server Hero but keeps the current table rows; no lookup by
    /// hero.HeroIDX is made here.
    /// </summary>
    public void SetData(Hero hero)
    {
        _data.Set(_heroInfo, hero);
    }

    /// <summary>
    /// Clears first, so a null hero or an id missing from the hero table leaves an empty slot.
    /// HeroSlotData.Set then copies level, grade, exp, items and skill levels from the server
    /// record.
    /// </summary>
    public void Set(Hero hero)
    {
        Clear();

        if (hero == null)
            return;

        HeroInfo info = DbManager.Instance._data_hero.GetHeroInfo(hero.HeroIDX);
        if (info == null)
            return;

        _heroInfo = info;
        _armyInfo = info.GetArmyInfo();
        _name = StringUtil.GetString(info.name);
        _data.Set(info, hero);
    }

    /// <summary>
    /// After SetDefault, Level is set to 1 through the clamping setter, while grade and enchant
    /// stay at 0.
    /// </summary>
    public void Set(HeroInfo info)
    {
        Clear();

        if (info == null)
            return;

        _heroInfo = info;
        _armyInfo = info.GetArmyInfo();
        _name = StringUtil.GetString(info.name);
        _data.SetDefault(info);
        Level = 1;
    }

    /// <summary>
    /// A missing id makes info null, which Set(HeroInfo) turns into an empty slot.
    /// </summary>
    public void Set(int heroID)
    {
        HeroInfo info = DbManager.Instance._data_hero.GetHeroInfo(heroID);
        Set(info);
    }

    /// <summary>
    /// _heroInfo is assigned before Grade so that MaxGrade clamps against this hero's grade table.
    /// Level and grade are clamped, and enchant is stored as given.
    /// </summary>
    public void Set(int heroId, int heroLevel, int heroGrade, int heroEnchant)
    {
        Clear();

        HeroInfo info = DbManager.Instance._data_hero.GetHeroInfo(heroId);
        if (info == null)
            return;

        _heroInfo = info;
        _armyInfo = info.GetArmyInfo();
        _name = StringUtil.GetString(info.name);
        _data.SetDefault(info);
        Level = heroLevel;
        Grade = heroGrade;
        EnchantLevel = heroEnchant; 
    }

	/// <summary>
	/// Builds a slot from a monster's Hero_ID and its own level, grade and enchant, in the same
	/// assignment order as the explicit-stats overload.
	/// </summary>
	public void Set(MonsterInfo npc)
    {
		Clear();

		if (npc == null)
			return;

		HeroInfo info = DbManager.Instance._data_hero.GetHeroInfo(npc.Hero_ID);
		if (info == null)
			return;

		_heroInfo = info;
		_armyInfo = info.GetArmyInfo();
		_name = StringUtil.GetString(info.name);
		_data.SetDefault(info);
		Level = npc.level;
		Grade = npc.Hero_Grade;
		EnchantLevel = npc.Enchant_level;
    }

    /// <summary>
    /// Only requires a filled slot and does not run the CanEquipItem checks. The item goes to the
    /// position given by its equip index and replaces whatever was there.
    /// </summary>
    public void Equip(ItemSlot item)
    {
        if (!IsEmpty())
        {
            _data.SetEquipItem(item);
        }
    }

    public bool IsEmpty()
    {
        return _heroInfo == null;
    }

    /// <summary>
    /// Shares the source's table rows by reference and copies its data values. Copying from an
    /// empty slot gives an empty slot, because SlotHeroInfo returns null and HeroName returns an
    /// empty string.
    /// </summary>
    public void Copy(HeroSlot from)
    {
        if (from == null)
            return;

        this.HeroName = from.HeroName;
        this._heroInfo = from.SlotHeroInfo;
        this._armyInfo = from.SlotArmyInfo;
        this._data.Copy(from.Data);
    }

    public static void Copy(HeroSlot from, HeroSlot to)
    {
        if (from != null && to != null)
        {
            to.Copy(from);
        }
    }

    /// <summary>
    /// Builds a server Hero from the slot and returns null when the slot is empty. The AI fields
    /// are reset to zero and null, MaxSlotCount takes the current unlocked slot count, and only
    /// non-empty skills and items whose own clones are non-null are included.
    /// </summary>
    public Hero CloneServerData()
    {
        if (IsEmpty())
            return null;

        Hero hero = new Hero();

        hero.ID = HeroKey;
        hero.HeroIDX = HeroID;
        hero.EXP = Exp;
        hero.Level = Level;
        hero.Grade = Grade;
        hero.EnchantLevel = EnchantLevel;

        hero.AI_Type = 0;
        hero.AI_Count = 0;
        hero.CustomAI_Types = null;
        hero.MaxSlotCount = EquipSlotCount;

        hero.Skills = new List<Skill>();
        hero.ItemSlot = new List<Item>();

        hero.GradeUpFailCount = GradeUpFailCount;

        for (int i = 0; i < Skills.Length; i++)
        {
            SkillSlot skill = Skills[i];
            if (skill == null || skill.IsEmpty())
                continue;

            Skill s = skill.CloneServerData();
            if (s != null)
                hero.Skills.Add(s);
        }

        for (int i = 0; i < EquipItems.Length; i++)
        {
            ItemSlot item = EquipItems[i];
            if (item == null || item.IsEmpty())
                continue;

            Item it = item.CloneServerData();
            if (it != null)
                hero.ItemSlot.Add(it);

        }

        return hero;
    }

    #region AssetBundle Icon
    /// <summary>
    /// The army row's job is cast to the battle-type enum; an empty slot or a missing army row uses
    /// the enum's default value instead.
    /// </summary>
    public string GetBattleTypeIcon()
    {
        eHeroBattleType battleType = !IsEmpty() && SlotArmyInfo != null ? (eHeroBattleType)SlotArmyInfo.job : default(eHeroBattleType);
        return GetBattleTypeIcon(battleType);
    }

    /// <summary>
    /// Maps each battle type to an icon name; any type not listed falls back to the same name as
    /// Power.
    /// </summary>
    public static string GetBattleTypeIcon(eHeroBattleType battleType)
    {
        switch (battleType)
        {
            case eHeroBattleType.Power : return "pop_img_021"; 
            case eHeroBattleType.Strategy : return "pop_img_023";
            case eHeroBattleType.Defense : return "pop_img_022";
            case eHeroBattleType.Support : return "pop_img_024";
        }

        return "pop_img_021";
    }

    public string GetUnitTypeIcon(bool isUnitInfoUI = false)
    {
        eUnitType unitType = !IsEmpty() ? (eUnitType)_heroInfo.unit_type : default(eUnitType);
        return GetUnitTypeIcon(unitType, isUnitInfoUI);
    }


    /// <summary>
    /// isUnitInfoUI selects a second set of names for the same five types; any other type falls
    /// through to one shared fallback name in either mode.
    /// </summary>
    public static string GetUnitTypeIcon(eUnitType unitType, bool isUnitInfoUI = false)
    {
        if (isUnitInfoUI)
        {
            switch(unitType)
            {
                case eUnitType.FIRE: return "pop_img_003_1"; 
                case eUnitType.WATER: return "pop_img_004_1";
                case eUnitType.NATURE: return "pop_img_005_1";
                case eUnitType.DARK: return "pop_img_007_1";
                case eUnitType.LIGHT: return "pop_img_006_1";
            }
        }
        else
        {
            switch(unitType)
            {
                case eUnitType.FIRE: return "pop_img_003"; 
                case eUnitType.WATER: return "pop_img_004";
                case eUnitType.NATURE: return "pop_img_005";
                case eUnitType.DARK: return "pop_img_007";
                case eUnitType.LIGHT: return "pop_img_006";
            }
        }

        return "pop_img_006_2";
    }

    public Color GetUnitTypeBackgroundColor()
    {
		// An empty slot uses the enum's default value, which the static overload then maps like
		// any other type.
		eUnitType unitType = !IsEmpty() ? (eUnitType)_heroInfo.unit_type : default(eUnitType);
        return GetUnitTypeBackgroundColor(unitType);
    }

    public static Color GetUnitTypeBackgroundColor(eUnitType unitType)
    {
        switch (unitType)
        {
			case eUnitType.FIRE: return _attrBackColor_Fire;
            case eUnitType.WATER: return _attrBackColor_Water;
            case eUnitType.NATURE: return _attrBackColor_Nature;
            case eUnitType.DARK: return _attrBackColor_Dark;
			case eUnitType.LIGHT: return _attrBackColor_Light;
        }

        return _attrBackColor_None;
    }

    #endregion AssetBundle Icon
    
    /// <summary>
    /// Runs the checks in order and reports only the first failure, as a localized string: no hero,
    /// no item, not an equipment item or no slot index, slot not unlocked at the current grade,
    /// item level above hero level. On success err stays null.
    /// </summary>
    public bool CanEquipItem(ItemSlot item, out string err)
    {
        err = null;
        if (IsEmpty())
        {

            err = StringUtil.GetString("Hero_NoHeroInfo");
            return false;
        }

        if (item == null || item.IsEmpty())
        {
            err = StringUtil.GetString("EquipItem_NoEquipItem");
            return false;
        }

        int slotIndex = item.GetEquipIndex();
        if (item.GetItemInfo().sortType != eItemCategory.Equipment || slotIndex < 0)
        {
            err = StringUtil.GetString("EquipItem_IsNotEquipItem");
            return false;
        }

        // Slot indexes start at 0, so with three unlocked slots only indexes 0 to 2 pass.
        if (slotIndex >= EquipSlotCount)
        {
            err = StringUtil.GetString("EquipItem_LowEnchantLevel");
            return false;
        }

        if (item.Level > Level)
        {
            err = StringUtil.GetString("Hero_LowLevel");
            return false;
        }

        return true;
    }

    #region class HeroInfo.HeroData

    /// <summary>
    /// Holds the mutable per-hero values plus four equipment and four skill slots. The slot objects
    /// are created once in the constructor and afterwards only cleared, set or copied in place, so
    /// the arrays hold no null entries.
    /// </summary>
    [System.Serializable]
    public class HeroSlotData
    {
        /// <summary>
        /// Not marked SerializeField, unlike exp, level, grade and the enchant fields, so Unity
        /// does not persist it; the same holds for the grade-up fields and both slot arrays.
        /// </summary>
        long _key;

        [SerializeField]        
        long _exp;

        [SerializeField]        
        int _level;

        [SerializeField]
        int _grade;

        [SerializeField]
        int _enchantLevel;

        [SerializeField]
        int _enchantRewardStep;

        int _gradeUpFailCount;
        int _gradeUpAddRate;
        
        /// <summary>
        /// Indexed by ItemSlot.GetEquipIndex, so an item's type decides its position.
        /// </summary>
        ItemSlot[]  _equipItems = new ItemSlot[4];
        /// <summary>
        /// Fixed layout from the GetSlotIndex methods: index 0 is passive 1, 1 is active 1, 2 is
        /// passive 2 and 3 is active 2.
        /// </summary>
        SkillSlot[] _skills = new SkillSlot[4];

        /// <summary>
        /// The element objects must exist before Clear runs, because Clear calls Clear on every
        /// slot.
        /// </summary>
        public HeroSlotData()
        {
            for(int i=0; i< _equipItems.Length; i++)
            {
                _equipItems[i] = new ItemSlot();
            }

            for (int i = 0; i < _skills.Length; i++)
            {
                _skills[i] = new SkillSlot();
            }

            Clear();    
        }

        public long HeroKey
        {
            get { return _key; }
            set { _key = value; }
        }

        public long Exp
        {
            get { return _exp; }
            set { _exp = value; }
        }

        public int Level
        {
            get { return _level; }
            set { _level = value; }
        }
        
        public int Grade
        {
            get { return _grade; }
            set { _grade = value; }
        }

        public int EnchantLevel
        {
            get { return _enchantLevel; }
            set { _enchantLevel = value; }
        }

        public int EnchantRewardStep
        {
            get { return _enchantRewardStep; }
            set { _enchantRewardStep = value; }
        }

        /// <summary>
        /// Read-only from outside; it changes only through Set, Copy and Clear.
        /// </summary>
        public int GradeUpFailCount
        {
            get { return _gradeUpFailCount; }
        }

        public int GradeUpAddRate
        {
            get { return _gradeUpAddRate; }
            set { _gradeUpAddRate = value; }
        }

        public ItemSlot[] EquipItems
        {
            get { return  _equipItems; }
        }

        public SkillSlot[] Skills
        {
            get { return _skills; }
        }

        /// <summary>
        /// The slot count comes entirely from the grade table; this block's own values are not
        /// used.
        /// </summary>
        public int getEquipSlotCount(int gradeIndex, int grade)
        {
            return DbManager.Instance._data_Hero_Grade.GetItemSlotCount(gradeIndex, grade);
        }

        /// <summary>
        /// Level resets to 1 rather than 0, which keeps cleared data valid for CalcNewLevel's
        /// assertion that levels start at 1.
        /// </summary>
        public void Clear()
        {
            _key = 0;
            _exp = 0;
            _level = 1;
            _grade = 0;
            _enchantLevel = 0;
            _enchantRewardStep = 0;
            _gradeUpAddRate = 0;
            _gradeUpFailCount = 0;

            for (int i = 0; i < _equipItems.Length; i++)
                _equipItems[i].Clear();

            for (int i = 0; i < _skills.Length; i++)
                _skills[i].Clear();
        }

        #region equip item

        /// <summary>
        /// Returns null both for an index outside 0..3 and for an empty slot.
        /// </summary>
        public ItemSlot GetEquipItemAt(int index)
        {
            if (0 <= index && index < _equipItems.Length)
            {
                ItemSlot item = _equipItems[index];
                if (item != null && !item.IsEmpty())
                    return item;
            }

            return null;
        }

        /// <summary>
        /// Ids of 0 or less never match; the first non-empty slot with that ItemID is returned.
        /// </summary>
        public ItemSlot GetEquipItem_byID(long id)
        {
            if (id > 0)
            {
                for (int i = 0; i < _equipItems.Length; i++)
			    {
                    ItemSlot item = _equipItems[i];
                    if (item != null && !item.IsEmpty() && item.ItemID == id)
                    {
                        return item;
                    }
			    }
            }

            return null;
        }

        #endregion equip item

        #region skill

        public int GetSlotIndex_Active1()
        {
            return 1;
        }

        public int GetSlotIndex_Active2()
        {
            return 3;
        }

        public int GetSlotIndex_Passive1()
        {
            return 0;
        }

        public int GetSlotIndex_Passive2()
        {
            return 2;
        }


        #endregion skill

        /// <summary>
        /// Clears first, so a null argument leaves default values. Server items are placed by their
        /// table type, not by list order, and when two items map to the same slot the later one
        /// overwrites. Skill ids come from HeroInfo; each server skill's level is then applied to
        /// the slot whose id matches, and unmatched skills are skipped.
        /// </summary>
        public void Set(HeroInfo info, Hero hero)
        {
            Clear();

            if (info == null || hero == null)
                return;

            _key = hero.ID;
            _level = hero.Level;
            _grade = hero.Grade;
            _exp = hero.EXP;
            _enchantLevel = hero.EnchantLevel;
            _enchantRewardStep = hero.EnchantRewardStep;
            _gradeUpFailCount = hero.GradeUpFailCount;

            if (hero.ItemSlot != null)
            {
                for (int i = 0; i < hero.ItemSlot.Count; i++)
                {
                    if (hero.ItemSlot[i] == null)
                        continue;

                    int itemIndex = hero.ItemSlot[i].ItemIDX;
                    if (itemIndex <= 0)
                        continue;

                    // Items whose index is missing from the item table, or whose type has no equip
                    // index within 0..3, are dropped.
                    ItemInfo itemInfo = DbManager.Instance._data_Item_List.GetData(itemIndex);
                    if (itemInfo == null)
                        continue;

                    int equipIndex = ItemSlot.GetEquipIndex(itemInfo.type);
                    if (equipIndex < 0 || _equipItems.Length <= equipIndex)
                        continue;

                    _equipItems[equipIndex].Set(hero.ItemSlot[i]);
                }
            }

            SkillSlot skillActive1 = GetSkillSlot_Active1();
            SkillSlot skillActive2 = GetSkillSlot_Active2();
            SkillSlot skillPassive1 = GetSkillSlot_Passive1();
            SkillSlot skillPassive2 = GetSkillSlot_Passive2();

            if (skillActive1 != null) skillActive1.Set(info.active_skill1);
            if (skillActive2 != null) skillActive2.Set(info.active_skill2);
            if (skillPassive1 != null) skillPassive1.Set(info.passive_skill1);
            if (skillPassive2 != null) skillPassive2.Set(info.passive_skill2);

            if (hero.Skills != null)
            {
                for(int i=0; i<hero.Skills.Count; i++)
                {
                    Skill skill = hero.Skills[i];
                    if (skill == null)
                        continue;
                    if (skill.SkillIDX <= 0)
                        continue;

                    SkillSlot skillSlot = GetSkillSlot(info, skill.SkillIDX);
                    if (skillSlot != null)
                    {
                        skillSlot.Level = skill.Level;
                    }
                }
            }
        }

        /// <summary>
        /// Null, empty or unplaceable items are ignored; otherwise the target slot takes the item's
        /// data through Set.
        /// </summary>
        public void SetEquipItem(ItemSlot item)
        {
            if (item == null || item.IsEmpty())
                return;

            int slotIndex = item.GetEquipIndex();
            if (slotIndex < 0 || _equipItems.Length <= slotIndex)
                return;

            _equipItems[slotIndex].Set(item);
        }

        #region equip ( clear )

        public void ClearEquipItem_byIndex(int index)
        {
            if (0 <= index && index < _equipItems.Length)
            {
                _equipItems[index].Clear();
            }
        }

        /// <summary>
        /// Stops after the first match, so only one slot is cleared even if two hold the same id.
        /// </summary>
        public void ClearEquipItem_byID(long itemID)
        {
            if (itemID <= 0)
                return;

            for (int i = 0; i < _equipItems.Length; i++)
            {
                ItemSlot itemSlot = _equipItems[i];
                if (itemSlot != null && !itemSlot.IsEmpty())
                {
                    if (itemSlot.ItemID == itemID)
                    {
                        itemSlot.Clear();
                        break;
                    }
                }
            }
        }

        #endregion equip ( clear )

        #region skill

        SkillSlot GetSkillSlot(int index)
        {
            if (0 <= index && index < _skills.Length)
                return _skills[index];

            return null;
        }

        /// <summary>
        /// Matches the id against the hero row in the order passive 1, active 1, passive 2, active
        /// 2, so a duplicated id resolves to the first. No match leaves -1, which GetSkillSlot(int)
        /// turns into null.
        /// </summary>
        SkillSlot GetSkillSlot(HeroInfo heroInfo, int skillIndex)
        {
            int slotIndex = -1;
            if (heroInfo != null && skillIndex > 0)
            {
                if (heroInfo.passive_skill1 == skillIndex)
                    slotIndex = GetSlotIndex_Passive1();
                else if (heroInfo.active_skill1 == skillIndex)
                    slotIndex = GetSlotIndex_Active1();
                else if (heroInfo.passive_skill2 == skillIndex)
                    slotIndex = GetSlotIndex_Passive2();
                else if (heroInfo.active_skill2 == skillIndex)
                    slotIndex = GetSlotIndex_Active2();
            }

            return GetSkillSlot(slotIndex);
        }

        public SkillSlot GetSkillSlot_Active1()
        {
            return GetSkillSlot(GetSlotIndex_Active1());
        }

        public SkillSlot GetSkillSlot_Active2()
        {
            return GetSkillSlot(GetSlotIndex_Active2());
        }
        public SkillSlot GetSkillSlot_Passive1()
        {
            return GetSkillSlot(GetSlotIndex_Passive1());
        }

        public SkillSlot GetSkillSlot_Passive2()
        {
            return GetSkillSlot(GetSlotIndex_Passive2());
        }

        /// <summary>
        /// Clears every value, then writes the four skill ids from the row; skill levels stay as
        /// Clear left them.
        /// </summary>
        public void SetDefault(HeroInfo heroInfo)
        {
            Clear();

            if (heroInfo != null)
            {
                SkillSlot slotActive1 = GetSkillSlot_Active1();
                SkillSlot slotActive2 = GetSkillSlot_Active2();
                SkillSlot slotPassive1 = GetSkillSlot_Passive1();
                SkillSlot slotPassive2 = GetSkillSlot_Passive2();

                if (slotActive1 != null)  slotActive1.Set(heroInfo.active_skill1);
                if (slotActive2 != null)  slotActive2.Set(heroInfo.active_skill2);
                if (slotPassive1 != null) slotPassive1.Set(heroInfo.passive_skill1);
                if (slotPassive2 != null) slotPassive2.Set(heroInfo.passive_skill2);
            }

        }

        #endregion skill

        /// <summary>
        /// Clears before the null check, so copying from null resets this block. Both arrays are
        /// copied element by element over this block's four entries, reading the source at the same
        /// positions; EnchantRewardStep is left at its cleared value.
        /// </summary>
        public void Copy(HeroSlotData from)
        {
            Clear();

            if (from == null)
                return;

            this.HeroKey = from.HeroKey;
            this.Exp = from.Exp;
            this.Level = from.Level;
            this.Grade = from.Grade;
            this.EnchantLevel = from.EnchantLevel;
            this.GradeUpAddRate = from.GradeUpAddRate;
            this._gradeUpFailCount = from.GradeUpFailCount;

            ItemSlot[] src_items = from.EquipItems;
            if (src_items != null)
            {
                for (int i = 0; i < this._equipItems.Length; i++)
                    this._equipItems[i].Copy(src_items[i]);
            }

            SkillSlot[] src_skills = from.Skills;
            if (src_skills != null)
            {
                for (int i = 0; i < this._skills.Length; i++)
                    this._skills[i].Copy(src_skills[i]);
            }
        }

    } // class HeroData

    #endregion class HeroInfo.HeroData

}
