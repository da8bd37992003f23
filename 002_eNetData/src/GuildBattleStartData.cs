/*
 * Holds what a guild battle needs to start: the battle key, the enemy deck, the enemy heroes in
 * that deck and the enemy guild buffs.
 */
using System.Collections.Generic;
using eNetData.Common;

/** @brief GuildBattleStart Data*/
public class GuildBattleStartData
{
	//------------- Field ----------------
	string					_BattleKey					= string.Empty;		// 배틀키값
	List<eNetData.Common.DeckHero>		_EnemyDeckList				= new List<eNetData.Common.DeckHero>();	// 상대 덱정보
	List<eNetData.Common.Hero>			_EnemyHeroList				= new List<eNetData.Common.Hero>();		// 상대 덱에있는 영웅들정보
	List<eNetData.Common.GuildBuff>		_EnemyGuildBuff				= new List<eNetData.Common.GuildBuff>();	// 길드 버프정보
	//------------------------------------

	//------------- Function Get ---------
	public string getBattleKey
	{
		get
		{
			return _BattleKey;
		}
	}

	public List<eNetData.Common.DeckHero>		getEnemyDeckList
	{
		get
		{
			return _EnemyDeckList;
		}
	}

	public List<eNetData.Common.Hero>		getEnemyHeroList
	{
		get
		{
			return _EnemyHeroList;
		}
	}

	/// <summary>
	/// The buff list is exposed only as a List enumerator, so callers walk it with MoveNext and get
	/// no way to add to it through this class.
	/// </summary>
	public List<eNetData.Common.GuildBuff>.Enumerator getEnemyGuildBuffEnumerator()
	{
		return _EnemyGuildBuff.GetEnumerator();
	}
	//------------------------------------

	//------------- Function Set ---------
	public void setBattleKey( string BattleKey)
	{
		_BattleKey = BattleKey;
	}

	/// <summary>
	/// Each setter stores the list it is given, not a copy, so later changes the caller makes to
	/// that list are seen here.
	/// </summary>
	public void setEnemyDeckList( List<eNetData.Common.DeckHero> EnemyDeckList )
	{
		_EnemyDeckList = EnemyDeckList;
	}

	public void setEnemyHeroList( List<eNetData.Common.Hero> EnemyHeroList )
	{
		_EnemyHeroList = EnemyHeroList;
	}

	public void setEnemyGuildbuffList( List<eNetData.Common.GuildBuff> EnemyGuildBuff)
	{
		_EnemyGuildBuff = EnemyGuildBuff;
	}
}
