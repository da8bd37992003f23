/*
 * Shows one ban deck slot. It displays the hero stored at its slot index in the work deck. When
 * the current user class doesn't open that index, it also shows a lock with the unlocking class's
 * icon. The parent must call Setup first, because until then _deckSlotIndex is -1 and _parent is
 * null. Clicks are forwarded to the parent's OnClick_DeckSlot.
 */
using UnityEngine;

public class ConquestDefenseDeckUI_BanDeck_DeckItem : wUIElement
{
	public GameObject _heroRoot;
	public GameObject _overlayRoot;
	public GameObject _lockRoot;

	public UITexture _portrait;
	public UISprite _attribute;
	public UISprite _battleType;
	public UISprite _unlockUserClass;

	ConquestDefenseDeckUI_BanDeck _parent = null;
	/// <summary>
	/// This one instance is reused, and its contents are re-set from the hero ID on each refresh.
	/// </summary>
	HeroSlot _hero = new HeroSlot();
	int _deckSlotIndex = -1;

	public void ClearUI()
	{
		if (_heroRoot != null)
		{
			_heroRoot.SetActive(false);
		}

		if (_overlayRoot != null)
		{
			_overlayRoot.SetActive(false);
		}

		if (_lockRoot != null)
		{
			_lockRoot.SetActive(false);
		}
	}

	public void Setup(ConquestDefenseDeckUI_BanDeck parent, int slotIndex)
	{
		_parent = parent;
		_deckSlotIndex = slotIndex;
	}

	public override void OnInitialize()
	{
		base.OnInitialize();
		ClearUI();
	}

	public override void OnShow()
	{
		base.OnShow();
		RefreshUI();
	}

	void ShowHeroInfo()
	{
		if (_hero.IsEmpty())
		{
			return;
		}

		if (_heroRoot != null)
		{
			_heroRoot.SetActive(true);
		}

		if (_overlayRoot != null)
		{
			_overlayRoot.SetActive(true);
		}

		if (_attribute != null)
		{
			_attribute.spriteName = _hero.GetUnitTypeIcon();
		}

		if (_battleType != null)
		{
			_battleType.spriteName = _hero.GetBattleTypeIcon();
		}

		if (_portrait != null)
		{
			UIUtils.SetHeroIllust_Tex(_portrait, _hero.Portrait);

			// 초상화 보정
			float new_x = 0f;  // X 좌표
			float new_y = 0f;  // Y 좌표
			float new_z = _portrait.transform.localPosition.z;
			// Uses the first two HeroImage_pos entries as x and y when at least two exist, and 0,0
			// otherwise. z is kept, which preserves draw depth.
			if (_hero.SlotHeroInfo != null && (_hero.SlotHeroInfo.HeroImage_pos != null && 2 <= _hero.SlotHeroInfo.HeroImage_pos.Count))
			{
				new_x = _hero.SlotHeroInfo.HeroImage_pos[0];
				new_y = _hero.SlotHeroInfo.HeroImage_pos[1];
			}
			_portrait.transform.localPosition = new Vector3(new_x, new_y, new_z);
		}
	}

	void ShowLockInfo()
	{
		// The ban table numbers slots from 1, so index 0 asks for slot 1. The default index of -1
		// gives 0, and the method returns.
		int target_slotNum = _deckSlotIndex + 1;
		if (target_slotNum <= 0)
		{
			return;
		}

		// 해당 슬롯의 잠금해제 조건 클래스를 알아낸다.
		int unlock_userClass = DbManager.Instance._data_ConquestBan.GetRequiredUserClass(target_slotNum);
		// No lock is shown if the table gives no class or the class data is missing.
		if (unlock_userClass <= 0)
		{
			return;
		}

		ClassDataInfo classInfo = DbManager.Instance._data_ClassData.GetData(unlock_userClass);
		if (classInfo == null)
		{
			return;
		}

		if (_lockRoot != null)
		{
			_lockRoot.SetActive(true);
		}
		if (_unlockUserClass != null)
		{
			_unlockUserClass.spriteName = classInfo.icon;
		}
	}

	public override void OnRefreshUI()
	{
		base.OnRefreshUI();
		// ClearUI runs first, so a slot emptied since the last refresh doesn't keep the old hero
		// or lock.
		ClearUI();

		int target_heroId = GameInfo.Instance.Conquest.BanDeckSetting.WorkDeck.GetHero(_deckSlotIndex);
		_hero.Set(target_heroId);
		if (!_hero.IsEmpty())
		{
			ShowHeroInfo();
		}

		// 활성화 칸수를 초과하였는지 검사
		int cur_grade = GameInfo.Instance.Conquest.UserClass;
		int limit_banSlot = DbManager.Instance._data_ConquestBan.GetBanSlotCount(cur_grade);
		// With a limit of 2, indices 0 and 1 are open and 2 and up are locked. A locked slot that
		// still holds a hero shows both the hero and the lock.
		if (_deckSlotIndex >= limit_banSlot)
		{
			ShowLockInfo();
		}
	}

	public void OnClick_Me()
	{
		if (_parent != null)
		{
			_parent.OnClick_DeckSlot(_deckSlotIndex);
		}
	}
}
