/*
 * Popup that shows a detailed stat sheet for one hero. Open stores a copy of the slot and opens
 * the popup only for a non-empty slot. OnRefreshUI, an override of the popup base, then fills the
 * name, level, type icons, enchant badge, portrait, grade stars, battle score, move range, six
 * stat rows and the attack and damage range icons from that copy. Each stat row shows the total
 * and, when it is positive, the gain over the hero's base value.
 */
using UnityEngine;
using eNetData.Common;

public class TargetHeroInfoUI : wUIPopup
{
    public UITexture _heroPortrait;

    public UISprite _heroEnchantBack;

    public UISprite _heroAttribute;
    public UISprite _battleTypeIcon;
    public UILabel _heroName;
    public UILabel _heroLevel;
    public UILabel _heroGrade;
    public UILabel _heroEnchant;

    public UILabel _damage;

    public UILabel _moveRange;

    public UILabel _hpTotal;
    public UILabel _hpAdd;

    public UILabel _physicalDamageTotal;    // 물리공격
    public UILabel _physicalDamageAdd;

    public UILabel _physicalDefenseTotal;   // 물리방어
    public UILabel _physicalDefenseAdd;

    public UILabel _skillDamageTotal;       // 마법공격
    public UILabel _skillDamageAdd;

    public UILabel _skillDefenseTotal;      // 마법방어
    public UILabel _skillDefenseAdd;

    public UILabel _criticalTotal;
    public UILabel _criticalAdd;

    public UILabel _evadeTotal;
    public UILabel _evadeAdd;

    public UISprite _attackRange;
    public UISprite _damageRange;

    public GameObject _gradeBack;

    /// <summary>
    /// Filled only by Open. OnRefreshUI draws from it and does nothing while it is empty.
    /// </summary>
    HeroSlot _heroSlot = new HeroSlot();

    /// <summary>
    /// Registers the popup with the base class under eUI.TargetHeroInfo.
    /// </summary>
    public TargetHeroInfoUI() : base(eUI.TargetHeroInfo)
    {
    }

    /// <summary>
    /// Clears before checking, so a null or empty slot leaves the stored hero empty and the popup
    /// unopened.
    /// </summary>
    public void Open(HeroSlot slot)
    {
        _heroSlot.Clear();

        if (slot == null || slot.IsEmpty())
            return;

        _heroSlot.Copy(slot);
        base.Open();
    }

    public override void OnRefreshUI()
    {
        if (_heroSlot == null || _heroSlot.IsEmpty())
            return;

        if (_heroName != null)
            _heroName.text = _heroSlot.HeroName;

        if (_heroLevel != null)
            _heroLevel.text = string.Format("Lv.{0}", _heroSlot.Level);

        // ### 원거리, 근거리
        if (_battleTypeIcon != null)
            _battleTypeIcon.spriteName = _heroSlot.GetBattleTypeIcon();

        // ### 전기, 생물...
        if (_heroAttribute != null)
            _heroAttribute.spriteName = _heroSlot.GetUnitTypeIcon(false);

       

        // Enchant level 0 shows an empty label and hides the badge back. For example, level 2
        // shows "2" with the back visible.
        if (_heroEnchant != null)
        {
            if (_heroSlot.EnchantLevel > 0)
                _heroEnchant.text = string.Format("{0}", _heroSlot.EnchantLevel);
            else
                _heroEnchant.text = string.Empty;
        }

        if (_heroEnchantBack != null)
            _heroEnchantBack.gameObject.SetActive(_heroSlot.EnchantLevel > 0);

        if (_heroPortrait != null)
        {
            UIUtils.SetHeroIllust_Tex(_heroPortrait, _heroSlot.Portrait);
        }

        // GradeIndex 10 or less uses GradeStar1 and higher values use GradeStar2. The background's
        // position and 50 are passed on to UpdateGrade with the grade.
        if(_gradeBack != null)
        {
            if (_heroSlot.GradeIndex <= 10)
                _gradeBack.GetComponent<UISprite>().spriteName = GradeStar1;
            else
                _gradeBack.GetComponent<UISprite>().spriteName = GradeStar2;

            UpdateGrade(
                _gradeBack,
                _heroSlot.Grade,
                _gradeBack.transform.localPosition.x,
                _gradeBack.transform.localPosition.y,
                50);
        }

        // Battle score gets a leading plus sign ahead of the NumberText formatting.
        if (_damage != null)
            _damage.text = string.Format("+{0}", StringUtil.NumberText<int>(_heroSlot.BattleScore));

        if (_moveRange != null)
        {
            // Without army info, the move range reads "0".
            _moveRange.text = _heroSlot.SlotArmyInfo != null ? _heroSlot.SlotArmyInfo.move.ToString() : "0";
        }

        // In each stat row, the total comes from the slot and the bonus is the total minus the
        // hero-only value. The bonus label shows "(+N)" only when the bonus is positive. For
        // example, MaxHP 1500 and HP_Hero 1200 give 300, shown in parentheses with a plus through
        // NumberText. Equal values or a lower total leave the bonus empty.
        int hp = _heroSlot.MaxHP;
        if (_hpTotal != null)
            _hpTotal.text = StringUtil.NumberText<int>(hp);
        int addHp = hp - _heroSlot.HP_Hero;
        if (_hpAdd != null)
            _hpAdd.text = addHp > 0 ? string.Format("(+{0})", StringUtil.NumberText<int>(addHp)) : "";

        int physicalDamage = _heroSlot.PhysicalDamage;
        if (_physicalDamageTotal != null)
            _physicalDamageTotal.text = StringUtil.NumberText<int>(physicalDamage);
        int addPhysicalDamage = physicalDamage - _heroSlot.PhysicalDamage_Hero;
        if (_physicalDamageAdd != null)
            _physicalDamageAdd.text = addPhysicalDamage > 0 ? string.Format("(+{0})", StringUtil.NumberText<int>(addPhysicalDamage)) : "";

        int physicalDefense = _heroSlot.PhysicalDefense;
        if (_physicalDefenseTotal != null)
            _physicalDefenseTotal.text = StringUtil.NumberText<int>(physicalDefense);
        int addPhysicalDefense = physicalDefense - _heroSlot.PhysicalDefense_Hero;
        if (_physicalDefenseAdd != null)
            _physicalDefenseAdd.text = addPhysicalDefense > 0 ? string.Format("(+{0})", StringUtil.NumberText<int>(addPhysicalDefense)) : "";

        int skillDamage = _heroSlot.SkillDamage;
        if (_skillDamageTotal != null)
            _skillDamageTotal.text = StringUtil.NumberText<int>(skillDamage);
        int addSkillDamage = skillDamage - _heroSlot.SkillDamage_Hero;
        if (_skillDamageAdd != null)
            _skillDamageAdd.text = addSkillDamage > 0 ? string.Format("(+{0})", StringUtil.NumberText<int>(addSkillDamage)) : "";

        int skillDefense = _heroSlot.SkillDefense;
        if (_skillDefenseTotal != null)
            _skillDefenseTotal.text = StringUtil.NumberText<int>(skillDefense);
        int addSkillDefense = skillDefense - _heroSlot.SkillDefense_Hero;
        if (_skillDefenseAdd != null)
            _skillDefenseAdd.text = addSkillDefense > 0 ? string.Format("(+{0})", StringUtil.NumberText<int>(addSkillDefense)) : "";

        int critical = _heroSlot.Critical;
        if (_criticalTotal != null)
            _criticalTotal.text = StringUtil.NumberText<int>(critical);
        int addCritical = critical - _heroSlot.Critical_Hero;
        if (_criticalAdd != null)
            _criticalAdd.text = addCritical > 0 ? string.Format("(+{0})", StringUtil.NumberText<int>(addCritical)) : "";

        int evade = _heroSlot.Evade;
        if (_evadeTotal != null)
            _evadeTotal.text = StringUtil.NumberText<int>(evade);
        int addEvade = evade - _heroSlot.Evade_Hero;
        if (_evadeAdd != null)
            _evadeAdd.text = addEvade > 0 ? string.Format("(+{0})", StringUtil.NumberText<int>(addEvade)) : "";


        // The range icons are set from the army's atk_type and dmg_type names and hidden when the
        // sprite isn't valid. With no army info, they keep whatever they showed before.
        ArmyInfo armyInfo = _heroSlot.SlotArmyInfo;
        if (armyInfo != null)
        {
            if (_attackRange != null)
            {
                _attackRange.spriteName = armyInfo.atk_type;
                _attackRange.gameObject.SetActive(_attackRange.isValid);
            }

            if (_damageRange != null)
            {
                _damageRange.spriteName = armyInfo.dmg_type;
                _damageRange.gameObject.SetActive(_damageRange.isValid);
            }
        }

    }

    public void OnClick_Close() { Close(); }
}
