using UnityEngine;

/// <summary>
/// 세트 버프 UI
/// </summary>
public class SetBuffUI : wUIPopup
{
	#region members
	public UIInfiniteScrollView _scrollView;
	public UIButton[] _tabButtons;
	#endregion

	#region functions
	/// <summary>
	/// 생성자
	/// </summary>
	public SetBuffUI()
		: base(eUI.SetBuff)
	{
	}

	/// <summary>
	/// UI가 열릴 때 불려지는 함수.
	/// </summary>
	public override void OnOpen(params object[] parameters)
	{
		base.OnOpen(parameters);

		// 지금 Tab 정보로 갱신해줌
		SetTab(GameInfo.Instance.Skill.tab_GetTabType());
	}

	/// <summary>
	/// UI가 닫힐 때 불려지는 함수.
	/// </summary>
	public override void OnClose()
	{
		base.OnClose();
	}

    /// <summary>
    /// UI 정보 갱신
    /// </summary>
    public override void OnRefreshUI()
    {
        base.OnRefreshUI();

		if (_tabButtons != null)
		{
			var tab = GameInfo.Instance.Skill.tab_GetTabType();
			// Order must match _tabButtons in the inspector: All, Attack, Defense, Support.
			var tabTypes = new eSetSkillTab[] {
				eSetSkillTab.All,
				eSetSkillTab.Attack,
				eSetSkillTab.Defense,
				eSetSkillTab.Support,
			};

			// Extra buttons beyond four and missing buttons are both tolerated by bounding on both
			// lengths.
			for (int i=0; i<_tabButtons.Length && i<tabTypes.Length; i++)
			{
				var obj = _tabButtons[i];
				if (obj != null)
				{
					// "btn_015" marks the active tab, "btn_017" the others.
					obj.normalSprite = (tab == tabTypes[i]) ? "btn_015" : "btn_017";
				}
			}
		}
    }


	/// <summary>
	/// 탭을 설정!
	/// </summary>
	/// <param name="tab"></param>
	public void SetTab(eSetSkillTab tab)
	{
		// The tab is stored before the count is read, because the count depends on the active tab.
		GameInfo.Instance.Skill.tab_SetTabType(tab);

		if (_scrollView != null)
		{
			var count = GameInfo.Instance.Skill.tab_GetSetSkillCount();
			// Resizes the scroll view to the new tab's set count before the UI refresh.
			_scrollView.SetItemCount(count, false);
		}

		RefreshUI();
	}

	/// <summary>
	/// 탭을 바꾸자
	/// </summary>
	/// <param name="newTab"></param>
	public void ChangeTab(eSetSkillTab newTab)
	{
		var tab = GameInfo.Instance.Skill.tab_GetTabType();
		// Clicking the active tab does nothing, so the list is not reset.
		if (tab != newTab)
		{
			SetTab(newTab);
		}
	}

	/// <summary>
	/// 셋트스킬을 선택했음!
	/// </summary>
	/// <param name="setSkill"></param>
	public void OnSelect_SetSkill(SetSkill setSkill)
	{
		// Selecting a set currently has no effect beyond this check.
		if (setSkill == null || setSkill.IsEmpty())
		{
			return;
		}
	}

	/// <summary>
	/// 셋트스킬 장수를 선택했음!
	/// </summary>
	/// <param name="heroInfo"></param>
	public void OnSelect_SetSkillHero(HeroInfo heroInfo)
	{
		if (heroInfo == null)
		{
			return;
		}

		// Info opens only when the player owns the hero; unowned heroes are ignored.
		var heroSlot = GameInfo.Instance.HeroInven.all_GetHero(heroInfo.index);
		if (heroSlot != null)
		{
			UIManager.Instance.OpenHeroInfo(heroSlot);
		}
	}
	#endregion

	#region unity button event
	public void OnClick_AllTab()
	{
		ChangeTab(eSetSkillTab.All);
	}

	public void OnClick_AttackTab()
	{
		ChangeTab(eSetSkillTab.Attack);
	}

	public void OnClick_DefenseTab()
	{
		ChangeTab(eSetSkillTab.Defense);
	}

	public void OnClick_SupportTab()
	{
		ChangeTab(eSetSkillTab.Support);
	}

	public void OnClick_Close()
	{
		Close();
	}
	#endregion
}
