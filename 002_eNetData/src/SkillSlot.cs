/*
 * Holds two pieces of per-hero state built from server data. SkillSlot resolves a skill index
 * through the skill table in DbManager and stores the result with a level; it can be filled from a
 * bare index, a server Skill, or another slot, and converted back into a server Skill.
 * HeroSoulStonePurchaseInfo keeps per-hero purchase counts loaded from server gacha data and
 * increased locally after each purchase.
 */
using UnityEngine;

[System.Serializable]
public class SkillSlot
{
    /// <summary>
    /// A null _info marks the slot empty; SkillIndex then returns 0 and CloneServerData returns
    /// null.
    /// </summary>
    SkillInfo _info;
	int 		_level = 0;

	public SkillSlot()
    {
        
    }

	public SkillInfo Info		{ get { return _info; } }
	public int Level
	{
		get { return _level;	}
		set { _level = value;	}
	}
	public int SkillIndex { get { return (IsEmpty() ? 0 : _info.id); } }

	public bool IsEmpty()
	{
		return (_info == null);
	}

	public void Clear()
	{
		_info = null;
		_level = 0;
	}

	public void Set(int skillIndex)
	{
		// Level stays 0 after this Clear because no level is given. An index of zero or below, or
		// one not found in the table, leaves the slot empty.
		Clear();

		SkillInfo info = null;
		if(skillIndex > 0)
			info = DbManager.Instance._data_skill.GetData(skillIndex);

		if(info == null)
			return;

		_info = info;		
	}

	public void Set(eNetData.Common.Skill skill)
	{
		Clear();

		if(skill == null)
			return;

		// An unknown SkillIDX leaves the slot empty with level 0, ignoring the server's level.
		SkillInfo info = DbManager.Instance._data_skill.GetData(skill.SkillIDX);
		if(info == null)
			return;
		
		_info = info;		
		_level = skill.Level;
	}

	/// <summary>
	/// 간단 서버용 정보로 클론함
	/// </summary>
	/// <returns>New skill slot.</returns>
	public eNetData.Common.Skill CloneServerData()
	{
		if( IsEmpty() )
			return null;

		return new eNetData.Common.Skill
		{
			SkillIDX = SkillIndex,
			Level = Level
		};
	}

	public void Copy(SkillSlot from)
	{
		// Clearing before the null check means a null source empties this slot.
		Clear();
		if(from == null)
			return;

		_info = from.Info;		
		_level = from.Level;
	}
}

[System.Serializable]
public class HeroSoulStonePurchaseInfo
{
	/// <summary>
	/// Maps hero index to purchase count; a missing key reads as 0 in both getters.
	/// </summary>
	System.Collections.Generic.Dictionary<int, int> _puchaseCountList = new System.Collections.Generic.Dictionary<int, int>();

	public HeroSoulStonePurchaseInfo()
	{
	}

	/// <summary>
	/// 서버로부터 받은 정보 세팅
	/// </summary>
	/// <param name="gotcha">Gotcha.</param>
	public void Setup(eNetData.Common.HeroGotcha gotcha)
	{
		// A null argument returns before the clear, so earlier counts are kept.
		if (gotcha == null)
			return;

		if (_puchaseCountList != null && _puchaseCountList.Count > 0)
			_puchaseCountList.Clear();

		int heroIndex, count;
		foreach (eNetData.Common.HeroPieceGotcha gotchaData in gotcha.ListPieceGotcha)
		{
			heroIndex = gotchaData.HeroIndex;

			//갱신시간이 현재 시간보다 과거라면 갱신시간이 도달했다는 의미로 구입횟수를 0으로 리셋
			long nextResetTime = gotchaData.NextResetTime;
			long currTime = GameServer.Instance.CurrentServerTime();
			// A reset time that is not after the current server time gives 0, whatever Count the
			// server sent.
			count = nextResetTime > currTime ? gotchaData.Count : 0;

			// When a hero index appears twice, the first entry is kept.
			if (!_puchaseCountList.ContainsKey(gotchaData.HeroIndex))
				_puchaseCountList.Add(heroIndex, count);
		}
	}

	/// <summary>
	/// 구입횟수를 증가시킴
	/// </summary>
	/// <param name="heroInx">Hero inx.</param>
	public void IncreasePurchaseCount(int heroInx)
	{
		int currCount = 0;
		// TryGetValue sets currCount to 0 when the key is missing, so the first increase stores 1;
		// Remove then Add replaces any existing value.
		_puchaseCountList.TryGetValue(heroInx, out currCount);

		_puchaseCountList.Remove(heroInx);
		_puchaseCountList.Add(heroInx, currCount + 1);
	}

	/// <summary>
	/// 해당 영웅의 구매 횟수 가져옴
	/// </summary>
	/// <returns>The purchase count by hero index.</returns>
	/// <param name="heroIndex">Hero index.</param>
	public int GetPurchaseCountByHeroIndex(int heroIndex)
	{
		int purchaseCount = 0;
		if (_puchaseCountList.TryGetValue(heroIndex, out purchaseCount))
		{
			return purchaseCount;
		}
		return purchaseCount;
	}
}
