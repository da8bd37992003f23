/*
 * Drives one skill panel on a hero info page. Initialize loads and attaches the level-up effect
 * once. Setup stores the hero and skill, or hides the panel when either is null or empty.
 * RefreshUI then rebuilds the texts, the icon, the lock overlay and the level-up controls from the
 * stored slots, hero ownership and the skill and enchant tables. ShowLevelUpEffect replays the
 * effect after a level-up, and OnShow hides it again.
 */
using System;
using UnityEngine;

[Serializable]
public class HeroInfoUI_SkillInfo
{
	public GameObject _object;
	public UISprite _skillIcon;
	public UISprite _blindImage;
	public UILabel _blindMessage;
	public UILabel _name;
	public UILabel _readyTurn;
	public UILabel _reuseTurn;
	public UILabel _description;
	public UILabel _levelUpCost;
	public UIButton _levelUpButton;
	public GameObject _levelUpRoot;
	public GameObject _skillAlarm;
	public GameObject _limitLevelRoot;
	public UILabel _limitGrade;
	public UILabel _limitLevelGrade;

	/// <summary>
	/// Set only by Setup and cleared first, so RefreshUI does nothing after a Setup with empty
	/// input.
	/// </summary>
	private HeroSlot _hero;
	private SkillSlot _skill;

	private GameObject _fxLevelUp;

	public void Initialize()
	{
		// The guard makes repeated Initialize calls reuse the one effect instance.
		if (_fxLevelUp == null)
		{
			GameObject bundleObject = BundleManager.Inst.Load("bd_effect.unity3d", "skill_levelup", typeof(GameObject)) as GameObject;
			if (bundleObject != null)
			{
				_fxLevelUp = GameObject.Instantiate(bundleObject) as GameObject;
				// Without a skill icon, the instance is left unparented and its active state is
				// not changed.
				if (_fxLevelUp != null && _skillIcon != null)
				{
					_fxLevelUp.transform.parent = _skillIcon.transform;
					_fxLevelUp.transform.localPosition = Vector3.zero;
					_fxLevelUp.transform.localScale = Vector3.one;
					_fxLevelUp.SetActive(false);
				}
			}
		}
	}

	public void ShowLevelUpEffect()
	{
		if (_fxLevelUp != null)
		{
			// Turning the effect off before turning it on re-enables it even when it is already
			// active.
			_fxLevelUp.SetActive(false);
			_fxLevelUp.SetActive(true);
			UIUtils.ChangeLayersRecursively(_fxLevelUp.transform, "GUI");
			// Moves the effect into the GUI layer with sorting order 60 so it renders in the UI
			// camera's pass.
			UIUtils.ChangeSortingOrder(_fxLevelUp, 60);
		}
	}

	public void HideLevelUpEffect()
	{
		if (_fxLevelUp != null)
		{
			_fxLevelUp.SetActive(false);
		}
	}

	public void OnShow()
	{
		HideLevelUpEffect();
	}

	public void Setup(HeroSlot hero, SkillSlot skill)
	{
		_hero = null;
		_skill = null;

		if (hero == null || hero.IsEmpty())
		{
			_object.SetActive(false);
			return;
		}

		if (skill == null || skill.IsEmpty())
		{
			_object.SetActive(false);
			return;
		}

		_hero = hero;
		_skill = skill;

		RefreshUI();
	}

	public void RefreshUI()
	{
		if (_hero == null || _hero.IsEmpty())
			return;

		if (_skill == null || _skill.IsEmpty())
			return;

		SkillInfo skillInfo = _skill.Info;

		bool haveHero = ns.Single<GameInfo>.Instance.HeroInven.HasHero(_hero.HeroID);
		// Only an owned hero can be locked, and a Grade_Learn of 0 means there is no requirement.
		// For example, Grade_Learn 3 with hero grade 2 gives a locked hero.
		bool lockedHero = haveHero ? (skillInfo.Grade_Learn > 0 && _hero.Grade < skillInfo.Grade_Learn) : false;
		// An unowned hero or level 0 is shown as level 1, so the name and tooltip use level 1.
		int skillLevel = (haveHero && _skill.Level > 0) ? _skill.Level : 1;

		if (_skillAlarm != null)
			_skillAlarm.SetActive(false);

		// 스킬 명
		// Lv.1 스킬 명
		if (_name != null)
			_name.text = String.Format("Lv.{0} {1}", skillLevel, StringUtil.GetString(skillInfo.name));

		// 발동 턴
		if (_readyTurn != null)
			_readyTurn.text = StringUtil.GetString("Skill_ReadyTurn", StringUtil.NumberText(skillInfo.Phase_Unlock));

		// 재사용 턴
		if (_reuseTurn != null)
			_reuseTurn.text = StringUtil.GetString("Skill_ReuseTurn", StringUtil.NumberText(skillInfo.Cooldown));

		// 스킬 설명
		if (_description != null)
		{
			// Tooltip values scale linearly with level. For example, base 100 plus 20 per level at
			// level 3 gives 160.
			int value1 = skillInfo.Tooltip_Value1 + skillInfo.Tooltip_Value1_Level * skillLevel;
			int value2 = skillInfo.Tooltip_Value2 + skillInfo.Tooltip_Value2_Level * skillLevel;
			_description.text = StringUtil.GetString(skillInfo.Desc,
					StringUtil.NumberText(skillInfo.phaseDuration),
					StringUtil.NumberText(value1),
					StringUtil.NumberText(value2),
					null);
		}

		// 아이콘
		if (_skillIcon != null)
		{
			_skillIcon.spriteName = skillInfo.icon;
			_skillIcon.gameObject.SetActive(_skillIcon.isValid);
		}

		// The skill is capped when its level reaches either the skill table's max level or the
		// enchant table's highest limit.
		bool limitedSkillLevelUp = skillLevel >= DbManager.Instance._data_SkillLevel.GetMaxLevel();
		bool enableNextSkillLevelUp = true;
		if (!limitedSkillLevelUp)
		{
			int max = DbManager.Instance._data_Hero_EnchantBase.GetMaxLimitSkillLevel();
			if (skillLevel >= max)
				limitedSkillLevelUp = true;
		}
		if (!limitedSkillLevelUp)
		{
			int skillLevelUpLimitByEnchant = DbManager.Instance._data_Hero_EnchantBase.GetLimitSkillLevel(_hero.EnchantLevel);
			// When the level is below the limit for the hero's current enchant, this is set false.
			// So true here means the enchant level blocks the next level. For example, limit 5 and
			// level 5 leaves it true.
			if (skillLevel < skillLevelUpLimitByEnchant)
				enableNextSkillLevelUp = false;
		}

		// [최대 레벨]값이 있으면 레벨업 버튼 숨겨 줌
		if (_levelUpRoot != null)
			this._levelUpRoot.SetActive(!haveHero || !limitedSkillLevelUp);
		if (_levelUpCost != null)
		{
			if (!limitedSkillLevelUp)
			{
				// Looks up the cost of the next level. A missing table row leaves the cost text
				// empty.
				SKill_LevelInfo nextLevel = DbManager.Instance._data_SkillLevel.GetData(skillLevel + 1);
				this._levelUpCost.text = nextLevel != null ? StringUtil.NumberText(nextLevel.requireGold) : string.Empty;
			}
			else
			{
				this._levelUpCost.text = string.Empty;
			}
		}

		// 보유한 상태에서, 색깔이 어두우면 구매 불가 보유하지 않았을 경우 off
		if (lockedHero)
		{
			if (_blindMessage != null)
			{
				_blindMessage.text = StringUtil.GetString("Skill_RequireHeroGrade");
				_limitGrade.text = skillInfo.Grade_Learn.ToString();
				_blindMessage.gameObject.SetActive(true);
			}

			if (_blindImage != null)
				_blindImage.gameObject.SetActive(true);

			if (_skillAlarm != null)
				_skillAlarm.SetActive(false);
		}
		else
		{
			if (_blindMessage != null)
				_blindMessage.gameObject.SetActive(false);

			if (_blindImage != null)
				_blindImage.gameObject.SetActive(false);
		}

		bool enableLevelUp = (haveHero && !limitedSkillLevelUp);
		// The button is shown when the hero is owned and the skill is not capped. It is clickable
		// only when the enchant level does not block and the hero is not grade-locked.
		bool enableLevelUpButton = (enableLevelUp) && (enableNextSkillLevelUp == false) && (lockedHero == false);
		if (_levelUpButton != null)
		{
			_levelUpButton.gameObject.SetActive(enableLevelUp);
			_levelUpButton.isEnabled = enableLevelUpButton;
		}

		if (_limitLevelRoot != null)
			_limitLevelRoot.SetActive(enableLevelUp && enableNextSkillLevelUp);

		if (_limitLevelGrade != null)
		{
			if (enableLevelUp && enableNextSkillLevelUp)
			{
				// Shows the enchant level needed for the next skill level, and only while the
				// enchant level blocks it.
				int enableSkillLevelUp_EnchantLevel = DbManager.Instance._data_Hero_EnchantBase.GetEnchantLevelEnableNextSkillLevelUp(skillLevel);
				this._limitLevelGrade.text = StringUtil.GetString("Skill_RequireHeroEnchant", StringUtil.NumberText(enableSkillLevelUp_EnchantLevel));
			}
			else
			{
				this._limitLevelGrade.text = string.Empty;
			}
		}

		// The alarm was cleared at the top of RefreshUI and comes back only when the button is
		// clickable and skill points remain.
		if (_skillAlarm != null && haveHero && enableLevelUpButton && ns.Single<GameInfo>.Instance.Skill.HasSkillPoint())
			_skillAlarm.SetActive(true);

		if (_object != null)
			_object.SetActive(true);
	}
}
