/*
 * Tracks the hero-persuade cards from the server: each card links a persuade group row to a hero
 * and counts failed gold attempts. Setup rebuilds the cards from PersuadeData. OnPersuadeResult
 * charges gold or cash through the user data and marks the card as obtained or raises its attempt
 * count. The refresh timer and refresh count are kept alongside.
 */
using UnityEngine;
using System.Collections.Generic;
using eNetData;
using eNetData.Common;

public class PersuadeHero
{
	HeropersuadeGroupInfo	_persuadeInfo;
	int						_persuadeID;
	int						_persuadeCount;
	bool					_isShow;
	bool					_isGetHero;

	HeroSlot				_hero = new HeroSlot();

	public PersuadeHero()
	{
		Clear();
	}

	public PersuadeHero(Persuade data)
	{
		Set(data);
	}

	public void Clear()
	{
		_hero.Clear();
		_persuadeInfo = null;
		_persuadeID = 0;
		_persuadeCount = 0;
		_isShow = false;
		_isGetHero = false;
	}

	public bool IsEmpty()
	{
		return _persuadeInfo == null || _hero.IsEmpty();
	}

	public int PersuadeID
	{
		get { return _persuadeID; }
		set { _persuadeID = value; }
	}

	public int PersuadeCount
	{
		get { return _persuadeCount; }
		set { _persuadeCount = value; }
	}

	/// <summary>
	/// Three counted attempts is the limit, matching the three gold prices below.
	/// </summary>
	public bool IsMaxPersuadeCount
	{
		get { return _persuadeCount >= 3; }
	}

	public bool IsShow
	{
		get { return _isShow; }
		set { _isShow = value; }
	}

	public bool IsGetHero
	{
		get { return _isGetHero; }
		set { _isGetHero = value; }
	}

	public int CardGrade
	{
		// An empty card reports grade 1 and zero for the soul-stone and cost values below.
		get { return IsEmpty() == false ? _persuadeInfo.back_grade : 1; }
	}

	public int SoulStoneID
	{
		get { return IsEmpty() == false ? _persuadeInfo.item_index : 0; }
	}

	public int SoulStoneCount
	{
		get { return IsEmpty() == false ? _persuadeInfo.item_value : 0; }
	}

	public int GoldCost
	{
		get
		{
			if (IsEmpty() == false)
			{
				// The price follows the failed attempts so far: 0 uses the first price, 1 the
				// second, and 2 or more the third.
				switch (_persuadeCount)
				{
					case 0 : return _persuadeInfo.persuade1_gold;
					case 1 : return _persuadeInfo.persuade2_gold;
					case 2 : return _persuadeInfo.persuade3_gold;
					default : return _persuadeInfo.persuade3_gold;
				}
			}
			return 0;
		}
	}

	public int CashCost
	{
		get { return IsEmpty() == false ? _persuadeInfo.persuade_cashCost : 0; }
	}

	public int HeroIndex
	{
		get { return IsEmpty() == false ? _hero.HeroID : 0; }
	}

	public HeroSlot GetHeroData()
	{
		return IsEmpty() == false ? _hero : null;
	}

	public void Set(Persuade data)
	{
		// Clears first, so a missing group row leaves the card empty, and FindHero will skip it.
		Clear();
		if (data == null || DbManager.Instance == null || DbManager.Instance._data_HeroPersuadeGroup == null)
		{
			return;
		}

		HeropersuadeGroupInfo	info = DbManager.Instance._data_HeroPersuadeGroup.GetData(data.PersuadeGroupIndex);
		if (info == null)
		{
			return;
		}

		_hero.Set(info.hero);
		_persuadeInfo = info;
		_persuadeID = data.No;
		_persuadeCount = data.Count;
		_isGetHero = data.IsPersuaded;
	}
}

public class HeroPersuadeData : GameInfoEntity
{
	UserInfo				_refUserData = null;
	List<PersuadeHero>		_heroList = new List<PersuadeHero>();

	bool					_isShowPersuadeUI = false;

	public HeroPersuadeData()
	{
	}

	public void Clear()
	{
		_heroList.Clear();

		// Only the card list and refresh data are cleared here; the UI flag is cleared by Reset
		// and Initialize.
		_nextResetTime = 0;
		_heroRefreshCount = 0;
	}

	public void Initialize(UserInfo user)
	{
		_refUserData = user;
		_isShowPersuadeUI = false;
	}

	public void Reset()
	{
		Clear();
		_isShowPersuadeUI = false;
	}

	public int HeroCount
	{
		get { return _heroList.Count; }
	}

	long		_nextResetTime = 0;

	public int	HeroRefreshCount
	{
		get { return _heroRefreshCount; }
		set { _heroRefreshCount = value; }
	}

	int			_heroRefreshCount = 0;

	public bool IsShowPersuadeUI
	{
		get { return _isShowPersuadeUI; }
		set { _isShowPersuadeUI = value; }
	}

	public PersuadeHero GetHeroAt(int index)
	{
		if (0 <= index && index < _heroList.Count)
		{
			return _heroList[index];
		}
		return null;
	}

	public PersuadeHero FindHero(int persuadeID)
	{
		for (int i = 0; i < _heroList.Count; i++)
		{
			PersuadeHero	hero = _heroList[i];
			if (hero != null && hero.IsEmpty() == false && hero.PersuadeID == persuadeID)
			{
				return hero;
			}
		}
		return null;
	}

	/// <summary>
	/// True when some valid card's hero is still unobtained.
	/// </summary>
	public bool HasHero()
	{
		for (int i = 0; i < _heroList.Count; i++)
		{
			PersuadeHero	hero = _heroList[i];
			if (hero != null && hero.IsEmpty() == false && hero.IsGetHero == false)
			{
				return true;
			}
		}
		return false;
	}

	public void DailyReset()
	{
		_heroRefreshCount = 0;
	}

	public long GetRemainedHeroRefreshTime()
	{
		// Without a logged-in server the remaining time is 0, so IsValidData reports false.
		if (GameServer.Instance != null && GameServer.Instance.IsLogined() == true)
		{
			return GameServer.Instance.GetRemainedTime(_nextResetTime);
		}
		return 0;
	}

	public bool IsValidData()
	{
		return GetRemainedHeroRefreshTime() > 0;
	}

	public void OnPersuadeResult(bool success, int persuadeID, bool useCash)
	{
		PersuadeHero	hero = FindHero(persuadeID);
		if (hero == null)
		{
			// 그런 데이터가 없음
			return;
		}

		// The cash price is charged whether or not the attempt succeeds, and a failure leaves the
		// attempt count unchanged.
		if (useCash == true)
		{
			if (_refUserData != null)
			{
				_refUserData.DecreaseCash(hero.CashCost);
			}

			if (success == true)
			{
				// 한번에 성공, 다음부터 이 영웅 카드는 표시되지 않음
				hero.IsGetHero = true;
			}
		}
		else
		{
			if (_refUserData != null)
			{
				_refUserData.DecreaseGold(hero.GoldCost);
			}
			// The gold price is read before a failure raises the count, so the next attempt is
			// charged the next price.
			if (success == true)
			{
				// 성공
				hero.IsGetHero = true;
			}
			else
			{
				// 실패
				hero.PersuadeCount ++;
			}
		}
	}

	public void Setup(PersuadeData data)
	{
		Clear();
		if (data == null || data.PersuadeList == null)
		{
			return;
		}
		// 새로고침 데이터 초기화
		_nextResetTime = data.NextResetTime;
		// Values from the server replace the ones Clear zeroed, while null data leaves them at
		// zero.
		_heroRefreshCount = data.ResetCount;

		for (int i = 0; i < data.PersuadeList.Count; i++)
		{
			Persuade	persuade = data.PersuadeList[i];
			if (persuade != null)
			{
				_heroList.Add(new PersuadeHero(persuade));
			}
		}
	}
};
