using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Skill tab of the hero info screen: levels skills up and sells extra skill points for premium
/// currency.
/// </summary>
public class HeroInfoUI_SkillPage : HeroInfoUI_Page
{
	public UILabel _skillPoint;					// 스킬 포인트

	public UILabel _skillPointChargeCost;			// 스킬 포인트 충전시 가격
	public UILabel _skillPointChargeCost2;			// 충전 확인시 가격
	public UILabel _skillPointChargeCount;			// 현재 충전 횟수 / 최대 충전 횟수

	public UIButton _openChargeButton;				// 충전창 오픈 버튼(보유 상태에서만 가능)

	public HeroInfoUI_SkillInfo[] _skills;

	public UIButton _skillPointChargeButton;		// 스킬 포인트 충전 버튼

	public GameObject _skillPointChargeUI;			// 스킬 포인트 충전 UI Object

	private float _lastUpdateTime = 0.0f;
	/// <summary>
	/// Guards against overlapping level-up or charge requests; set while a server call is pending
	/// and cleared after its callback.
	/// </summary>
	private bool _busy = false;

	#region Override Functions

	public override void OnShow()
	{
		base.OnShow();
		this._busy = false;
		this._lastUpdateTime = 0.0f;

		if (this._skills != null)
		{
			for (int i = 0; i < this._skills.Length; ++i)
			{
				if (this._skills[i] != null)
					this._skills[i].OnShow();
			}
		}
	}

	public override void OnInitialize()
	{
		base.OnInitialize();

		if (this._skills != null)
		{
			for (int i = 0; i < this._skills.Length; ++i)
			{
				if (this._skills[i] != null)
					this._skills[i].Initialize();
			}
		}
	}

	public override void OnUpdate()
	{
		base.OnUpdate();

		if (!IsVisible)
			return;

		// 스킬 포인트 갱신
		if (_lastUpdateTime == 0.0f || (Time.realtimeSinceStartup - _lastUpdateTime) >= 0.5f)
		{
			this._lastUpdateTime = Time.realtimeSinceStartup;
			RefreshSkillPoint();
		}

		// 튜토리얼 체크
		if (Tutorial.IsTouchActionFinished(TutorialAction.eEventTouchType.HeroInfoUI_1SlotSkillTouch))
			OnClick_LevelUp_Active1();
	}

	private void RefreshSkillPoint()
	{
		// 현재 VIP 레벨
		int vipLevel = ns.Single<GameInfo>.Instance.User.Vip.VipLevel;
		// 현재 스킬 포인트 충전 횟수
		int chargeSkillPointCnt = ns.Single<GameInfo>.Instance.Skill.SkillPointBuyCount;
		// 구매비용 테이블에 저장 되어 있는 스킬 포인트 구매 비용
		int skillPointChargeCost = DbManager.Instance._data_BuyCountCost.GetChargeSkillPointCost(chargeSkillPointCnt);
		// VIP테이블에 저장되어 있는 유저가 구매가능한 스킬 포인트 최대 충전 횟수
		int maxChargeSkillPointCnt = DbManager.Instance._data_Vip_Table.GetData(vipLevel).skillPoint;

		if (this._skillPointChargeCost != null)
			this._skillPointChargeCost.text = StringUtil.NumberText(skillPointChargeCost);

		if (this._skillPointChargeCost2 != null)
			this._skillPointChargeCost2.text = StringUtil.NumberText(skillPointChargeCost);

		if (this._skillPointChargeCount != null)
			this._skillPointChargeCount.text = "( " + StringUtil.NumberText(chargeSkillPointCnt) + " / " + StringUtil.NumberText(maxChargeSkillPointCnt) + " )";

		if (this._skillPointChargeButton != null)
		{
			string notUsingError = null;
			bool prevChargeState = this._skillPointChargeButton.isEnabled;
			bool curChargeState = CheckEnableChargeByCashAndBuyCount(out notUsingError, false);
			// The enabled state is written only when it changes.
			if (prevChargeState != curChargeState)
				this._skillPointChargeButton.isEnabled = curChargeState;
		}

		if (this._openChargeButton != null)
		{
			string notUsingError = null;
			bool prevChargeState = this._openChargeButton.isEnabled;
			bool curChargeState = CheckEnableChargeByCashAndBuyCount(out notUsingError, false);
			if (prevChargeState != curChargeState)
				this._openChargeButton.isEnabled = curChargeState;
		}

		// 보유한 스킬 포인트
		if (this._skillPoint != null)
		{
			int skillPoint = ns.Single<GameInfo>.Instance.Skill.SkillPoint;
			string text = string.Format("[00FFF0]{0}[-] +{1}", StringUtil.GetString("SkillPoint"), StringUtil.NumberText(skillPoint));
			this._skillPoint.text = text;
		}
	}

	public override void OnRefreshUI()
	{
		base.OnRefreshUI();

		// 스킬 포인트 갱신/ 버튼 활성화 처리
		RefreshSkillPoint();

		// 스킬 들을 세팅합니다.
		if (this._skills != null)
		{
			SkillSlot[] heroSkills = _heroSlot.Skills;
			for (int i = 0; i < this._skills.Length; ++i)
			{
				if (this._skills[i] != null)
				{
					// Rows beyond the hero's skill count get a null skill and hide themselves in
					// Setup.
					SkillSlot curSkillSlot = i < heroSkills.Length ? heroSkills[i] : null;
					this._skills[i].Setup(_heroSlot, curSkillSlot);
				}
			}
		}
	}
	#endregion

	#region Skill Functions

	// 스킬 포인트 구매하는 UI를 표현할지

	// 골드가 부족함
	public bool IsOpenPackageUI(SkillSlot skill)
	{
		if (this._heroSlot == null || this._heroSlot.IsEmpty())
			return false;

		if (skill == null || skill.IsEmpty())
			return false;

		//최대 레벨제한
		int skillMaxLevel = DbManager.Instance._data_SkillLevel.GetMaxLevel();
		if (skill.Level >= skillMaxLevel)
			return false;

		// 진화 등급에 의한 스킬 레벨 제한
		// 스킬 최대 레벨
		int limitSkillLevel = DbManager.Instance._data_Hero_EnchantBase.GetLimitSkillLevel(this._heroSlot.EnchantLevel);
		// The enchant-based cap blocks the level before gold is considered.
		if (skill.Level >= limitSkillLevel)
			return false;

		// 스킬 레벨
		int nextSkillLevel = skill.Level + 1;

		// 다음 스킬 레벨업에 필요한 정보 넘겨 줌
		SKill_LevelInfo skillLevelInfo = DbManager.Instance._data_SkillLevel.GetData(nextSkillLevel);
		if (skillLevelInfo == null)
			return false;

		return !ns.Single<GameInfo>.Instance.User.HasGold(skillLevelInfo.requireGold);
	}

	//기술업그레이드 조건을 판별.
	// 활성화 버튼이 기술 레벨업이 가능할 때 활성화됨...
	public bool CheckLevelUp(SkillSlot skill, out string err)
	{
		err = null;

		if (this._heroSlot == null || this._heroSlot.IsEmpty())
			return false;

		if (skill == null || skill.IsEmpty())
			return false;

		//최대 레벨제한
		int skillMaxLevel = DbManager.Instance._data_SkillLevel.GetMaxLevel();
		if (skill.Level >= skillMaxLevel)
		{
			err = StringUtil.GetString("Skill_MaxLevel");
			return false;
		}

		// 진화 등급에 의한 스킬 레벨 제한
		// 스킬 최대 레벨
		int limitSkillLevel = DbManager.Instance._data_Hero_EnchantBase.GetLimitSkillLevel(this._heroSlot.EnchantLevel);
		if (skill.Level >= limitSkillLevel)
		{
			err = StringUtil.GetString("Sys_Error_Hero_SkillLevelUp_Grade");
			return false;
		}

		// 스킬 레벨
		int nextSkillLevel = skill.Level + 1;

		// 다음 스킬 레벨업에 필요한 정보 넘겨 줌
		SKill_LevelInfo skillLevelInfo = DbManager.Instance._data_SkillLevel.GetData(nextSkillLevel);
		if (skillLevelInfo == null)
			return false;

		// 골드 비교
		if (!ns.Single<GameInfo>.Instance.User.HasGold(skillLevelInfo.requireGold))
		{
			err = StringUtil.GetString("Skill_NoGoldGotoShop");
			return false;
		}

		// 스킬 포인트 유무
		if (!ns.Single<GameInfo>.Instance.Skill.HasSkillPoint())
		{
			err = StringUtil.GetString("Sys_Skillpoint_warnning");
			return false;
		}

		return true;
	}

	// 스킬 레벨업
	private void SkillLevelUp(SkillSlot skill)
	{
		if (skill == null || skill.IsEmpty())
			return;

		string notUsingError;
		if (!CheckLevelUp(skill, out notUsingError))
		{
			// 보유 한 스킬 포인트 부족할 시 상점 스킬 포인트로 항목으로 보냄
			bool openSkillPackageUI = false;
			if (IsOpenPackageUI(skill))
				openSkillPackageUI = ShopPackageUI.TryOpen_NoSkillPointCost();

			if (!openSkillPackageUI)
			{
				// Falls back to a generic failure text when the check gave no message.
				string errorMsg = !string.IsNullOrEmpty(notUsingError) ? notUsingError : StringUtil.GetString("Skill_LevelUpFail");
				UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), errorMsg, null);
			}

			return;
		}

		// A request already in flight silently drops this tap.
		if (!_busy)
			StartCoroutine(RequestLevelUp(skill));
	}

	public int GetSkillUIIndex(SkillSlot skill)
	{
		if (skill != null && (skill.IsEmpty() == false) && (_heroSlot != null) && (_heroSlot.IsEmpty() == false))
		{
			SkillSlot[] heroSkills = _heroSlot.Skills;
			if (heroSkills != null)
			{
				for (int i = 0; i < heroSkills.Length; ++i)
				{
					SkillSlot heroSkill = heroSkills[i];
					if (heroSkill != null && (heroSkill.IsEmpty() == false) && (heroSkill.SkillIndex == skill.SkillIndex))
						return i;
				}
			}
		}

		return -1;
	}

	// 스킬 레벨업 요청
	public IEnumerator RequestLevelUp(SkillSlot skill)
	{
		if (_busy || skill == null || skill.IsEmpty())
			yield break;

		// 마지막 체크....
		string notUsingError;
		// Re-checked because state may have changed since the button press.
		if (!CheckLevelUp(skill, out notUsingError))
			yield break;

		HeroInfoUI_SkillInfo skillUI = null;

		bool wait = true;
		_busy = true;

		// On failure only wait is cleared, so skillUI stays null and no effect or sound plays.
		HttpNotifyCallback callback = new HttpNotifyCallback((object data, eNetData.Common.eResType state) =>
			       {
				       // 스킬 레벨업 성공!!
				       if (state == eNetData.Common.eResType.ERROR_SUCCESS)
				       {
					       ns.Single<GameInfo>.Instance.Missiont.event_GoalRequiered(eNetData.Common.eGoalType.ENCHANTSKILL, 1);
					       int index = this.GetSkillUIIndex(skill);
					       if (0 <= index && index < this._skills.Length)
					       {
						       skillUI = this._skills[index];
						       if (skillUI != null)
							       skillUI.Setup(_heroSlot, skill);
					       }

					       OnRefreshUI();
						   ns.Single<MessageSender>.Instance.SendMessage(eMessage.UpdateHeroInfoAlram);			// 정보창 아이콘 강화 알림 갱신

                       }
				       wait = false;
			       });

		GameServer.Instance.Request.request_SkillLevelUp(_heroSlot.HeroKey, skill.SkillIndex, callback);

		// Polls each frame until the server callback fires; there is no timeout here.
		while (wait)
			yield return null;

		if (skillUI != null)
		{
			SoundManager.Instance.PlayEffectSound("skilllevelup");
			skillUI.ShowLevelUpEffect();
		}

		_busy = false;
	}

	#endregion

	#region Skill Charge functions
	// 스킬 포인트 충전 조건 체크
	//성공했을때, 버튼 누를 수 없음이 되어야함.
	private void CheckEnableChargeBySkillPoint(out string err)
	{
		err = null;

		// 현재 VIP 레벨
		int vipLevel = ns.Single<GameInfo>.Instance.User.Vip.VipLevel;
		// VIP 테이블에 저장 되어 있는 스킬 포인트 최대 충전 가능한 값
		int maxSkillpoint = DbManager.Instance._data_Vip_Table.GetData(vipLevel).skillpoint_max;

		// 사용 할 수 있는(미소비 된) 유저 스킬 포인트
		int skillpoint = ns.Single<GameInfo>.Instance.Skill.MaxSkillPoint - ns.Single<GameInfo>.Instance.Skill.SkillPoint;

		// 보유(소비 하지 않은) 스킬 포인트가 작을 시 충전 안됨
		if (skillpoint < maxSkillpoint)
			err = "스킬 포인트가 최대치 입니다. 포인트를 소비해 주세요.";
	}

	// 스킬 포인트 충전 버튼 활성화 여부 리턴
	// 여기는 사용자가 충전 할 수 있는가?
	private bool CheckEnableChargeByCashAndBuyCount(out string err, bool showMsg = true)
	{
		err = null;

		// Charging is refused while the player still holds any skill point.
		if (ns.Single<GameInfo>.Instance.Skill.HasSkillPoint())
		{
			// With showMsg false the reason is not reported, so periodic button refreshes stay
			// silent.
			if (showMsg)
				err = StringUtil.GetString("Skill_Charge_NeedNoPoint");
			return false;
		}

		// 현재 VIP 레벨
		int vipLevel = ns.Single<GameInfo>.Instance.User.Vip.VipLevel;
		// 현재 스킬 포인트 충전 횟수
		int chargeSkillPointCnt = ns.Single<GameInfo>.Instance.Skill.SkillPointBuyCount;
		// VIP 테이블에 저장되어 있는 유저가 구매가능한 스킬 포인트 최대 충전 횟수
		int maxChargeSkillPointCnt = DbManager.Instance._data_Vip_Table.GetData(vipLevel).skillPoint;
		// 구매비용 테이블에 저장 되어 있는 스킬 포인트 구매 비용
		int skillPointChargeCost = DbManager.Instance._data_BuyCountCost.GetChargeSkillPointCost(chargeSkillPointCnt);

		// 충전 비용이 부족한 경우...
		if (!ns.Single<GameInfo>.Instance.User.HasCash(skillPointChargeCost))
		{
			if (showMsg)
				err = StringUtil.GetString("Skill_Charge_NoCost");
			return false;
		}

		// 최대 충전 횟수에 도달 했을 경우...
		if (chargeSkillPointCnt >= maxChargeSkillPointCnt)
		{
			if (showMsg)
				err = StringUtil.GetString("Skill_Charge_MaxCount");
			return false;
		}

		return true;
	}

	// 스킬 포인트 충전 요청
	// 스킬 포인트가 있는 경우 스킬 포인트가 비워지기 전까지는 설정에 의한 VIP 스킬 포인트 증가가 불가능함
	// 버튼 누는 순간 됌.
	public IEnumerator RequestChargeSkillPoint()
	{
		string err = null;

		// The eligibility is checked again at request time since cash or count may have changed.
		if ((_busy == true) || (CheckEnableChargeByCashAndBuyCount(out err, false) == false))
			yield break;

		_busy = true;

		bool wait = true;
		bool success = false;
		HttpNotifyCallback callback = new HttpNotifyCallback(
				(object data, eNetData.Common.eResType state) =>
				{
					// 스킬 포인트 충전 성공시...
					if (state == eNetData.Common.eResType.ERROR_SUCCESS)
						success = true;
					wait = false;
				});

		GameServer.Instance.Request.request_ChargeSkillPoint(callback);

		while (wait == true)
			yield return null;

		if (success == true)
		{
			this.OnRefreshUI();
			// _skillPointChargeUI is assumed assigned here and in the click handlers.
			this._skillPointChargeUI.SetActive(false);
			UIManager.Instance.LineMessage(StringUtil.GetString("Skill_Charge_Success"));
		}

		_busy = false;
	}

	#endregion

	#region UI Button Event

	public void OnClick_LevelUp_Active1()
	{
		if (this._heroSlot != null)
			this.SkillLevelUp(this._heroSlot.ActiveSkill1);
	}

	public void OnClick_LevelUp_Active2()
	{
		if (this._heroSlot != null)
			this.SkillLevelUp(this._heroSlot.ActiveSkill2);
	}

	public void OnClick_LevelUp_Passive1()
	{
		if (this._heroSlot != null)
			this.SkillLevelUp(this._heroSlot.PassiveSkill1);
	}

	public void OnClick_LevelUp_Passive2()
	{
		if (this._heroSlot != null)
			this.SkillLevelUp(this._heroSlot.PassiveSkill2);
	}

	public void OnClick_OpenChargeUI()
	{
		if (_busy == true)
			return;

		string notUsingError = null;
		CheckEnableChargeBySkillPoint(out notUsingError);
		if (string.IsNullOrEmpty(notUsingError) == true)
			this._skillPointChargeUI.SetActive(true);
		else
			UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), notUsingError, null);
	}

	public void OnClick_CancleCharge()
	{
		this._skillPointChargeUI.SetActive(false);
	}

	public void OnClick_ChargeSkillPoint()
	{
		if (_busy == true)
			return;

		string err = null;
		CheckEnableChargeBySkillPoint(out err);
		// The cash and buy-count check runs only if the point check passed, so only one message is
		// shown.
		if (string.IsNullOrEmpty(err) == true)
			CheckEnableChargeByCashAndBuyCount(out err);

		if (string.IsNullOrEmpty(err) == true)
			StartCoroutine(RequestChargeSkillPoint());
		else
			UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), err, null);
	}


	#endregion
}
