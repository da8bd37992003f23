/*
 * Lets the player pick up to four heroes for a socket gathering slot and start gathering on the
 * server. Opening the dialog reads the hero inventory and the heroes already gathering from
 * GameInfo, empties the four slots, builds one list entry per hero across frames, and selects the
 * one-hour duration. Clicking an entry checks gathering state, then toggles selection or checks
 * level, and SelectItem or UnSelectItem updates the entry, the slot icons and the projected
 * amount. The start button collects the selected hero keys, asks for confirmation and sends one
 * request at a time, guarded by _busy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SocketCollectReserveUI : wUIDialog
{
	/// <summary>
	/// Number of entries in _slotHeroList; the four slot handlers and the SlotBackground_/HeroIcon_
	/// names 1 to 4 line up with it.
	/// </summary>
	private const int	MAX_CAN_SOCKET_COLLECT_HERO = 4;
	/// <summary>
	/// Heroes below this level still get an entry, marked with the disabled sprite, but are refused
	/// on click.
	/// </summary>
	private const int	MIN_CAN_SOCKET_HERO_LEVEL = 30;
	/// <summary>
	/// Grid layout for hero entries: top-left local position, four columns, and a padding applied
	/// on both sides of each cell.
	/// </summary>
	private const float	HERO_SELECT_START_X = -213f;
	private const float	HERO_SELECT_START_Y = 138f;
	private const int	HERO_SELECT_COL_NUMBER = 4;
	private const float	HERO_SELECT_PADDING = 14f;

	private bool _busy = false;

	private List<HeroSlot>			_heroList;
	private MissionHelper			_missionHelper = new MissionHelper();
	private List<SocketCollectReserveItemUI> _slotHeroList;
	private List<HeroSlot>			_selectHeroList;

	private SocketCollectReserveItemUI	_item;

	public Transform 	_parent;				//전체 부모
	public Transform	_HeroSlot;				//영웅 슬롯만 적용할 부모
	public UISprite		_heroSprite;
	private int			_slotNum;

	public UIProgressBar	_amountProgress_Battle;
	public UIProgressBar	_amountProgress_Defence;
	public UIProgressBar	_amountProgress_Strategy;
	public UIProgressBar	_amountProgress_Support;
	public UILabel			_amountNumLabel;
	public int			_amountNumMin;
	public int			_amountNumMax;

	/// <summary>
	/// Gathering duration in hours, passed to both the amount lookup and the server request; set by
	/// the 1, 6 and 12 hour buttons.
	/// </summary>
	private int			_gatheringTime = 1;			//채집 시간

	public SocketCollectReserveUI() : base(eUI.SocketCollectReserve)
	{
	}

	public bool IsBusy()
	{
		return _busy;
	}

	void Clear()
	{
		_busy = false;
	}

	public override void OnOpen(params object[] parameters)
	{
		base.OnOpen();

		Clear();

		_heroList = GameInfo.Instance.HeroInven.GetHeroList();				//영웅 정보
		_selectHeroList = GameInfo.Instance.socketGathering.GetSelectHeroList();	//선택된 영웅 정보

		// Slots must be reset before OnClick_OneHour because UpdateAmountRate walks _slotHeroList;
		// with every slot empty the amounts come out as zero.
		SetSelectHeroList();
		// The coroutine creates one entry per frame, so the list fills in over several frames
		// after opening.
		StartCoroutine(SetHeroList());
		OnClick_OneHour();

	}


	public void SetSlotNum(int num)
	{
		_slotNum = num;
	}

	//슬롯 영웅 리스트를 빈 슬롯으로 초기화
	public void SetSelectHeroList()
	{
		_slotHeroList = new List<SocketCollectReserveItemUI>(MAX_CAN_SOCKET_COLLECT_HERO);

		for (int i = 0; i < MAX_CAN_SOCKET_COLLECT_HERO; i++)
		{
			_slotHeroList.Add(null);
		}
	}

	//영웅들 리스트 출력
	public IEnumerator SetHeroList()
	{
		Transform			heroItemTransform = null;
		RectTransform		rectItem;

		for (int i = 0; i < _heroList.Count; i++)
		{
			HeroSlot hero = _heroList[i];

			// _item holds the entry being built, and SetButtonEvent reads this field, so it must
			// run within the same iteration.
			_item = UIManager.Instance.CreatePopup(eUI.SocketCollectReserveItem) as SocketCollectReserveItemUI;	//프리팹 생성
			heroItemTransform = _missionHelper.Search(_item.transform, "ItemBackground");

			_item._checkSprite.enabled = false;
			_item._disableSprite.enabled = false;
			
			_item._heroGradeLabel.text = string.Format("{0}", hero.Grade);
			_item._heroLevelLabel.text = string.Format("Lv.{0}", hero.Level);
			_item._heroEnchantLabel.text = string.Format("+{0}", hero.EnchantLevel);

			if (hero.Level < MIN_CAN_SOCKET_HERO_LEVEL)
			{
				_item._disableSprite.enabled = true;
			}

			// A job value outside the four cases leaves the type sprite unchanged.
			switch ((eHeroBattleType)hero.SlotArmyInfo.job)
			{
				case eHeroBattleType.Power:					//공격형 이미지
					_item._heroTypeSprite.spriteName = "pop_img_021";
					break;
				case eHeroBattleType.Defense:				//수비형 이미지
					_item._heroTypeSprite.spriteName = "pop_img_022";
					break;
				case eHeroBattleType.Strategy:				//전략형 이미지
					_item._heroTypeSprite.spriteName = "pop_img_023";
					break;
				case eHeroBattleType.Support:				//지원형 이미지
					_item._heroTypeSprite.spriteName = "pop_img_024";
					break;
			}

			_item.HeroData = hero;															//영웅정보 설정
			heroItemTransform.GetComponent<UISprite>().spriteName = hero.HeroID + "_Icon";	//영웅 초상화 설정
			_item.transform.parent = _parent;												//선택UI에 영웅박스 부모 설정

			//위치 정해주기
			rectItem = _item.GetComponent<RectTransform>();
			// The column is i % 4 and the row is i / 4, and each step is the entry size plus twice
			// the padding; for a 100 by 100 entry, i = 5 gives column 1 and row 1, so x = -213 +
			// 128 = -85 and y = 138 - 128 = 10.
			_item.transform.localPosition = new Vector3(HERO_SELECT_START_X + (i % HERO_SELECT_COL_NUMBER) * (rectItem.sizeDelta.x + (2 * HERO_SELECT_PADDING)),
													HERO_SELECT_START_Y - (i / HERO_SELECT_COL_NUMBER) * (rectItem.sizeDelta.y + (2 * HERO_SELECT_PADDING)), 0);

			SetButtonEvent();

			// The selection frame starts hidden and is shown, together with the check mark, only
			// for heroes already in the gathering list.
			heroItemTransform = _missionHelper.Search(_item.transform, "SelectSprite");
			heroItemTransform.GetComponent<UISprite>().enabled = false;

			//채집중인 영웅이라면
			if (IsGatheringNow(hero.HeroKey) == true)
			{
				heroItemTransform = _missionHelper.Search(_item.transform, "SelectSprite");
				heroItemTransform.GetComponent<UISprite>().enabled = true;
				_item._checkSprite.enabled = true;
			}

			yield return null;
		}
	}

	public bool IsGatheringNow(long heroKey)
	{
		// With no gathering list no hero counts as gathering; otherwise the result is a linear
		// match on HeroKey.
		if (_selectHeroList == null)
			return false;
		
		for (int i = 0; i < _selectHeroList.Count; i++)
		{
			if (heroKey == _selectHeroList[i].HeroKey)
				return true;
		}
		return false;
	}

	public void SetButtonEvent()
	{
		// EventDelegate resolves OnClick_SelectHero by name, and its two parameters are bound to
		// this dialog and the current entry, so each button passes its own entry.
		EventDelegate delegateEvent = new EventDelegate(this, "OnClick_SelectHero");
		EventDelegate.Parameter delegateParameter = delegateEvent.parameters[0];

		delegateParameter.obj = this;
		delegateParameter = delegateEvent.parameters[1];
		delegateParameter.obj = _item;

		var _heroButton = _item.GetComponent<UIButton>();
		_heroButton.onClick.Add(delegateEvent);
	}

	//영웅을 클릭한 경우
	public void OnClick_SelectHero(SocketCollectReserveUI parent, SocketCollectReserveItemUI item)
	{
		//채집중인 영웅인 경우
		if (IsGatheringNow(item.HeroData.HeroKey) == true)
		{
			// Heroes already gathering are refused before any other check, so their entry can be
			// neither selected nor deselected here.
			UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("Socket_Collect_AlreadyCollectHero"), null);
			return;
		}


		//이미 선택이 되어 있으면
		if (item.IsSelected == true)
		{
			// A selected entry is released through the slot index it stored when it was placed.
			UnSelectItem(item.SelectIndex);
			return;
		}


		//영웅 레벨이 30 미만이면
		if (item.HeroData.Level< MIN_CAN_SOCKET_HERO_LEVEL)
		{
			UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("Socket_Collect_LowHeroLevel", StringUtil.NumberText(MIN_CAN_SOCKET_HERO_LEVEL)), null);
			return;
		}


		SelectItem(item);
	}

	public void ResetAmountRate()
	{
		_amountProgress_Battle.value = 0.0f;
		_amountProgress_Defence.value = 0.0f;
		_amountProgress_Strategy.value = 0.0f;
		_amountProgress_Support.value = 0.0f;
		_amountNumMin = 0;
		_amountNumMax = 0;
	}

	//수급량 갱신
	public void UpdateAmountRate()
	{
		ResetAmountRate();

		// Bars and totals are rebuilt from zero on every call, so adding or removing a hero or
		// changing the duration never carries over old values.
		for (int i = 0; i < _slotHeroList.Count; i++)
		{
			if (_slotHeroList[i] != null)
			{
				// Each hero adds a quarter to its type's bar, so four heroes of one type fill it
				// to 1; two attack heroes and one support hero give 0.5 and 0.25.
				switch ((eHeroBattleType)_slotHeroList[i].HeroData.SlotArmyInfo.job)
				{
					case eHeroBattleType.Power:					//공격형 
						_amountProgress_Battle.value += 0.25f;
						break;
					case eHeroBattleType.Defense:				//수비형 
						_amountProgress_Defence.value += 0.25f;
						break;
					case eHeroBattleType.Strategy:				//전략형 
						_amountProgress_Strategy.value += 0.25f;
						break;
					case eHeroBattleType.Support:				//지원형 
						_amountProgress_Support.value += 0.25f;
						break;
				}

				int minNum, maxNum;
				// Each hero's minimum and maximum for the current duration and its level are
				// summed into the totals shown in the label.
				GameInfo.Instance.SocketAmount.GetAmountNumByHero(_gatheringTime, _slotHeroList[i].HeroData.Level, out minNum, out maxNum);

				_amountNumMin += minNum;
				_amountNumMax += maxNum;
			}
		}

		_amountNumLabel.text = StringUtil.GetString("Socket_Collect_AmountFormat", StringUtil.NumberText(_amountNumMin), StringUtil.NumberText(_amountNumMax));
	}

	public override void OnClose()
	{
		base.OnClose();
	}

	//영웅을 선택
	public void SelectItem(SocketCollectReserveItemUI item)
	{
		Transform heroItemTransform = null;

		//배치할 슬롯을 찾아야 한다.
		for (int i = 0; i < MAX_CAN_SOCKET_COLLECT_HERO; i++)
		{
			// The first empty slot is taken, so freed slots are refilled from the lowest index; if
			// all four are full, nothing is placed and only the amount is recalculated.
			if (_slotHeroList[i] == null)
			{
				//우측 체크표시 활성화
				item.IsSelected = true;
				item.SelectIndex = i;
				_slotHeroList[i] = item;

				item._checkSprite.enabled = true;
				heroItemTransform = _missionHelper.Search(item.transform, "SelectSprite");
				heroItemTransform.GetComponent<UISprite>().enabled = true;

				//슬롯 UI 변경
				heroItemTransform = _missionHelper.Search(_HeroSlot, "SlotBackground_" + (i + 1));
				// Slot i in the panel is named with i + 1; its empty background is hidden and its
				// icon shows the hero's portrait.
				heroItemTransform.GetComponent<UISprite>().enabled = false;
				_heroSprite = _missionHelper.Search(_HeroSlot, "HeroIcon_" + (i + 1)).GetComponent<UISprite>();
				_heroSprite.enabled = true;
				_heroSprite.spriteName = item.HeroData.HeroID + "_Icon";


				break;
			}
		}

		UpdateAmountRate();
	}

	public void AddGatheringHeroList()
	{
		for (int i = 0; i < MAX_CAN_SOCKET_COLLECT_HERO; i++)
		{
			if (_slotHeroList[i] != null)
			{
				// Only filled slots are added to the gathering list, which IsGatheringNow checks.
				GameInfo.Instance.socketGathering.AddSelectHeroList(_slotHeroList[i].HeroData);
			}
		}
	}

	//체크마크 해제
	public void UnSelectItem(int index)
	{
		Transform heroItemTransform = null;


		// For an empty slot the slot buttons do nothing.
		if (_slotHeroList[index] == null)
		{
			return;
		}

		// The entry's check mark and frame are cleared only when its hero ID is found in
		// _heroList; the slot panel and the slot itself are cleared in every case.
		for (int i = 0; i < _heroList.Count; i++)
		{
			if (_heroList[i].HeroID == _slotHeroList[index].HeroData.HeroID)
			{
				//체크해제
				_slotHeroList[index]._checkSprite.enabled = false;
				//선택 사각박스 해제
				heroItemTransform = _missionHelper.Search(_slotHeroList[index].transform, "SelectSprite");
				heroItemTransform.GetComponent<UISprite>().enabled = false;
				_slotHeroList[index].IsSelected = false;

				break;
			}
		}

		//슬롯 UI 변경
		heroItemTransform = _missionHelper.Search(_HeroSlot, "SlotBackground_" + (index + 1));
		heroItemTransform.GetComponent<UISprite>().enabled = true;
		_heroSprite = _missionHelper.Search(_HeroSlot, "HeroIcon_" + (index + 1)).GetComponent<UISprite>();
		_heroSprite.enabled = false;

		_slotHeroList[index] = null;

		UpdateAmountRate();
	}


	public IEnumerator RequestStartSocketGathering(List<long> heroList, int slotNum, int hour)
	{
		// While a request is in flight, further calls end at once, and an empty hero list sends
		// nothing.
		if (_busy)
			yield break;

		if (heroList == null || heroList.Count <= 0)
		{
			yield break;
		}

		// _busy is set before the request and cleared in its callback, and the loop below waits
		// for that.
		_busy = true;

		GameServer.Instance.Request.request_StartSocketGathering(heroList, slotNum, hour, (data, state) =>
		{
			//패킷 정보 추가
			if (IsVisible == true && state == eNetData.Common.eResType.ERROR_SUCCESS)
			{
				// Success while the dialog is still visible records the heroes and closes the
				// dialog; every other outcome shows the registration failure message.
				AddGatheringHeroList();
				OnClick_Close();
			}
			else
			{
				UIManager.Instance.ErrorMessage(StringUtil.GetString("Socket_Collect_RegisterFail"));
			}

			_busy = false;
		});

		while (_busy)
			yield return null;
	}

	public void OnClick_StartSocketGathering()
	{
		List<long> heroIdList = new List<long>();

		for (int i = 0; i < _slotHeroList.Count; i++)
		{
			if (_slotHeroList[i] != null)
			{
				// The server request and the gathering check use HeroKey, while unselection compares HeroID.
				heroIdList.Add(_slotHeroList[i].HeroData.HeroKey);
			}
		}

		// Nothing happens without a selected hero; otherwise the request starts only when the
		// message box callback runs.
		if (heroIdList.Count > 0)
		{
			UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Socket_Collect"), StringUtil.GetString("Socket_Collect_Started", StringUtil.NumberText(_slotNum)), 
				delegate
				{
					// The hour value is _gatheringTime as read at confirmation, and _slotNum is
					// whatever SetSlotNum last stored.
					StartCoroutine(RequestStartSocketGathering(heroIdList, _slotNum, _gatheringTime)); 
				});
		}
	}

	//1시간 체크
	public void OnClick_OneHour()
	{
		_gatheringTime = 1;
		UpdateAmountRate();
	}

	//6시간 체크
	public void OnClick_SixHour()
	{
		_gatheringTime = 6;
		UpdateAmountRate();
	}

	//12시간 체크
	public void OnClick_TwelveHour()
	{
		_gatheringTime = 12;
		UpdateAmountRate();
	}

	//첫번째 슬롯
	public void OnClick_SlotFirst()
	{
		// Slot buttons only remove heroes; heroes are placed by clicking their list entries.
		UnSelectItem(0);
	}

	//두번째 슬롯
	public void OnClick_SlotSecond()
	{
		UnSelectItem(1);
	}

	//세번째 슬롯
	public void OnClick_SlotThird()
	{
		UnSelectItem(2);
	}

	//네번째 슬롯
	public void OnClick_SlotFourth()
	{
		UnSelectItem(3);
	}

	public void OnClick_Close()
	{
		// After closing, the stone collect popup, if it is open, is made visible again and
		// refreshed.
		UIManager.Instance.ClosePopup(this);

		//채집 UI 다시 보이기
		var stoneCollectUI = UIManager.Instance.FindPopup(eUI.SocketStoneCollect) as SocketStoneCollectUI;

		if (stoneCollectUI == null)
			return;

		stoneCollectUI.SetVisible(true);
		stoneCollectUI.OnRefreshUI();
	}
}
