/*
 * Edits the working ban deck held in GameInfo's Conquest.BanDeckSetting. Fixed deck slots are
 * built under _heroPos, and an infinite scroll lists every inventory hero. Clicking an inventory
 * hero toggles it in or out of the work deck, and clicking a deck slot removes its hero.
 * AvailableRegisterDeck and AvailableSave enforce the class-based slot limits. Saving sends the
 * work deck to the server. _busy then blocks both closing and a second save until the response
 * callback runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ConquestDefenseDeckUI_BanDeck : wUIElement
{
	public UIInfiniteScrollView _scrollView;
	public GameObject[] _heroPos;

	private GameObject _itemPrefab = null; // 유닛 생성 prefab용
	/// <summary>
	/// Set when a save request is sent and cleared in its response callback. OnShow also resets it.
	/// </summary>
	private bool _busy = false;

	/// <summary>
	/// Holds one entry per _heroPos element, in the same order, so a deck item's slot index equals
	/// its position here. Entries can be null, and UpdateDeckHeroes skips them.
	/// </summary>
	private List<ConquestDefenseDeckUI_BanDeck_DeckItem> _heroes = new List<ConquestDefenseDeckUI_BanDeck_DeckItem>();

	public bool CanClose(out string err)
	{
		err = null;

		if (_busy)
		{
			err = StringUtil.GetString("Busy");
			return false;
		}

		return true;
	}

	/// <summary>
	/// The list is cleared before rebuilding, and the prefab is loaded only once and then cached.
	/// </summary>
	public override void OnInitialize()
	{
		base.OnInitialize();

		_heroes.Clear();

		if (_itemPrefab == null)
		{
			_itemPrefab = Resources.Load("Prefabs/NGUI_Prefabs/ConquestDefenseDeckUI_BanDeck_DeckItem") as GameObject;
		}

		if (_heroPos != null)
		{
			for (int i = 0; i < _heroPos.Length; ++i)
			{
				ConquestDefenseDeckUI_BanDeck_DeckItem item = null;

				GameObject slot = _heroPos[i];
				if (slot != null)
				{
					// The item is parented to the slot with unit scale and zero local position, so
					// it sits exactly on the slot's anchor.
					GameObject go = GameObject.Instantiate(_itemPrefab) as GameObject;
					go.transform.parent = slot.transform;
					go.transform.localScale = Vector3.one;
					go.transform.localPosition = Vector3.zero;

					item = go.GetComponent<ConquestDefenseDeckUI_BanDeck_DeckItem>();
					if (item != null)
					{
						item.ClearUI();
						item.Setup(this, i);
					}
				}
				// Null entries are still added so indices stay aligned with _heroPos.
				_heroes.Add(item);
			}
		}
	}

	public override void OnShow()
	{
		base.OnShow();

		_busy = false;

		// SetupWorkDeck runs before RefreshUI, so deck items read the deck as set up by that call.
		GameInfo.Instance.Conquest.BanDeckSetting.SetupWorkDeck();
		RefreshUI();
		if (_scrollView != null)
		{
			// The scroll is sized to the whole hero inventory, not just eligible heroes.
			int itemCount = GameInfo.Instance.HeroInven.AllHeroCount;
			_scrollView.SetItemCount(itemCount);
		}
	}

	public override void OnHide()
	{
		base.OnHide();
		StopCoroutine("RequestBanDeckSave");
	}

	public override void OnRefreshUI()
	{
		base.OnRefreshUI();
		UpdateDeckHeroes();
	}

	/// <summary>
	/// RefreshUI alone updates only the deck slots. This also sends "refresh" to every scroll row,
	/// which the inventory bag rows handle.
	/// </summary>
	public void RefreshAll()
	{
		RefreshUI();
		UpdateInvenHeroes();
	}

	void UpdateInvenHeroes()
	{
		if (_scrollView != null)
		{
			_scrollView.SendCustomEvent("refresh");
		}
	}

	void UpdateDeckHeroes()
	{
		for (int i = 0; i < _heroes.Count; ++i)
		{
			ConquestDefenseDeckUI_BanDeck_DeckItem item = _heroes[i];
			if (item != null)
			{
				item.RefreshUI();
			}
		}
	}

	/// <summary>
	/// Checks run in order and stop at the first failure: no work deck, empty inventory slot, hero
	/// already in the deck, no empty slot, a class allowing zero ban slots, then the class limit.
	/// For example, if GetBanSlotCount gives 2 and the deck holds 2 heroes, it fails with
	/// ClassMaxRegister even when HasEmptySlot is true. invenHero is only set on success.
	/// </summary>
	public bool AvailableRegisterDeck(int invenIndex, out HeroSlot invenHero, out string err)
	{
		err = null;
		invenHero = null;

		// 등록대상 덱정보를 알아낸다.
		ConquestBanDeck targetWork = GameInfo.Instance.Conquest.BanDeckSetting.WorkDeck;
		if (targetWork == null)
		{
			err = StringUtil.GetString("HeroDeck_NoDeckInfo");
			return false;
		}

		// 인벤에서 운영진영 캐릭터 정보를 알아낸다.
		HeroSlot inven_heroSlot = GameInfo.Instance.HeroInven.all_GetHeroAt(invenIndex);
		if (inven_heroSlot == null || inven_heroSlot.IsEmpty())
		{
			err = StringUtil.GetString("Conquest_NoRegisterHeroInfo");
			return false;
		}

		// 같은 캐릭터가 이미 등록되어 있는지 검사
		if (targetWork.Contains(inven_heroSlot.HeroID))
		{
			err = StringUtil.GetString("Conquest_RegisterExistHero");
			return false;
		}

		// 덱에 빈칸이 없는지 검사
		if (!targetWork.HasEmptySlot())
		{
			err = StringUtil.GetString("HeroDeck_NoEmptySlot");
			return false;
		}

		// 등록할 수 있는 칸이 비활성화 되어 있거나 최대치인지 검사
		// 지금 유저클래스를 기준으로 최대치를 계산한다.
		int cur_grade = GameInfo.Instance.Conquest.UserClass;
		int limit_banSlot = DbManager.Instance._data_ConquestBan.GetBanSlotCount(cur_grade);
		if (limit_banSlot <= 0)
		{
			err = StringUtil.GetString("Conquest_BanDeck_UnusableSlot");
			return false;
		}
		if (targetWork.GetHeroCount() >= limit_banSlot)
		{
			err = StringUtil.GetString("Conquest_BanDeck_ClassMaxRegister");
			return false;
		}

		invenHero = inven_heroSlot;
		return true;
	}

	/// <summary>
	/// This is the only path that adds a hero. Afterwards it refreshes the inventory rows, so their
	/// used marks update, and then the deck slots.
	/// </summary>
	void RegisterDeck(int invenIndex)
	{
		string err = null;
		HeroSlot inven_heroSlot = null;

		if (!AvailableRegisterDeck(invenIndex, out inven_heroSlot, out err))
		{
			if (!string.IsNullOrEmpty(err))
			{
				UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), err, null);
			}
			return;
		}
		if (inven_heroSlot == null)
		{
			return;
		}

		// 최종적으로 등록한다
		GameInfo.Instance.Conquest.BanDeckSetting.WorkDeck.AddHero(inven_heroSlot.HeroID);

		// UI갱신
		UpdateInvenHeroes();
		UpdateDeckHeroes();

		// 사운드출력
		SoundManager.Instance.PlayEffectSound("select");
	}

	/// <summary>
	/// Callers pass a hero ID, either HeroSlot.HeroID or WorkDeck.GetHero. Values of 0 or less are
	/// ignored.
	/// </summary>
	void UnregisterDeck(int heroIndex)
	{
		if (heroIndex <= 0)
		{
			return;
		}

		// 해제
		GameInfo.Instance.Conquest.BanDeckSetting.WorkDeck.RemoveHero(heroIndex);

		// UI갱신
		UpdateInvenHeroes();
		UpdateDeckHeroes();

		// 사운드출력
		SoundManager.Instance.PlayEffectSound("select");
	}

	/// <summary>
	/// Registration stops at a count equal to the limit, but this only refuses a count above it.
	/// With a limit of 3, a deck of 3 saves and a deck of 4 gets OverRegister. An unchanged deck is
	/// refused before the busy check.
	/// </summary>
	bool AvailableSave(out string err)
	{
		err = null;

		// 변경사항이 있는지 검사
		if (GameInfo.Instance.Conquest.BanDeckSetting.IsSaved())
		{
			err = StringUtil.GetString("HeroDeck_NoChangedHero");
			return false;
		}

		// 등록된 영웅들이 등록할수 있는 명수를 넘었는지 검사
		int cur_grade = GameInfo.Instance.Conquest.UserClass;
		int limit_banSlot = DbManager.Instance._data_ConquestBan.GetBanSlotCount(cur_grade);
		int cur_banSlot = GameInfo.Instance.Conquest.BanDeckSetting.WorkDeck.GetHeroCount();
		if (cur_banSlot > limit_banSlot)
		{
			err = StringUtil.GetString("Conquest_BanDeck_OverRegister");
			return false;
		}

		// busy 상태인지 검사
		if (_busy)
		{
			err = StringUtil.GetString("Busy");
			return false;
		}

		return true;
	}

	/// <summary>
	/// It checks AvailableSave again because the method is public, then sets _busy before sending.
	/// Nothing in the enumerator yields, so the coroutine ends right after the request. The result
	/// arrives only through the callback. On success, Save() commits locally, so IsSaved reports no
	/// changes until the next edit. Either outcome shows a message and clears _busy.
	/// </summary>
	public IEnumerator RequestBanDeckSave()
	{
		string err = null;
		if (!AvailableSave(out err))
		{
			yield break;
		}
		_busy = true;

		// 기존 덱목록 외에 저장해야 할 목록을 추가하여 저장요구
		ConquestBanDeck save_deck = GameInfo.Instance.Conquest.BanDeckSetting.WorkDeck;
		GameServer.Instance.Request.request_SaveConquestBanDeck(save_deck, (object data, eNetData.Common.eResType state) =>
		{
			if (state == eNetData.Common.eResType.ERROR_SUCCESS)
			{
				// 저장요구가 처리되었으므로 로컬게임상태갱신
				GameInfo.Instance.Conquest.BanDeckSetting.Save();

				// 팝업
				UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("Conquest_BanDeck_SaveSuccess"), null);
			}
			else
			{
				// 팝업
				UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("Conquest_BanDeck_SaveFail"), null);
			}

			_busy = false;
		});
	}

	public void OnClick_InvenSlot(int invenIndex)
	{
		// 등록대상 덱정보를 알아낸다.
		ConquestBanDeck targetWork = GameInfo.Instance.Conquest.BanDeckSetting.WorkDeck;
		if (targetWork == null)
		{
			return;
		}

		// 클릭으로 선택된 인벤영웅 정보를 알아낸다.
		HeroSlot inven_heroSlot = GameInfo.Instance.HeroInven.all_GetHeroAt(invenIndex);
		if (inven_heroSlot == null || inven_heroSlot.IsEmpty())
		{
			return;
		}

		// The hero ID is passed, not invenIndex, because removal works by hero ID.
		if (!targetWork.Contains(inven_heroSlot.HeroID))
		{ // 등록대상 캐릭터 중에 없다면, 추가로 선택된 캐릭터를 등록
			RegisterDeck(invenIndex);
		}
		else
		{ // 등록대상 캐릭터에 있다면, 등록대상 캐릭터 전체에서 선택된 캐릭터 제외
			UnregisterDeck(inven_heroSlot.HeroID);
		}
	}

	/// <summary>
	/// Slot values of 0 or less, which GetHero gives for no hero, are ignored.
	/// </summary>
	public void OnClick_DeckSlot(int slotIndex)
	{
		int target_heroId = GameInfo.Instance.Conquest.BanDeckSetting.WorkDeck.GetHero(slotIndex);
		if (target_heroId > 0)
		{
			UnregisterDeck(target_heroId);
		}
	}

	/// <summary>
	/// It validates here as well, so refusal messages appear without starting the coroutine.
	/// </summary>
	public void OnClick_Save()
	{
		string err = null;
		if (AvailableSave(out err))
		{
			StartCoroutine(RequestBanDeckSave());
		}
		else
		{
			if (!string.IsNullOrEmpty(err))
			{
				UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), err, null);
			}
		}
	}
}
