/*
 * Turns a pair of battle scores into a rank, an icon name and reward percentages by looking up a
 * Reward_captureInfo row in the reward-capture table. When no row matches, the rank falls back to
 * D and both rates fall back to 100.
 */
using UnityEngine;

public class UnitRank {
	//1~5 :	D,	C,	B,	A,	S
	public static eRank GetRank( int rankScore ) {
		// Any score outside 1..5, such as 0, a negative or 6, also gives D.
		if( rankScore == 5 ) return eRank.S;
		else if( rankScore == 4 ) return eRank.A;
		else if( rankScore == 3 ) return eRank.B;
		else if( rankScore == 2 ) return eRank.C;
		else if( rankScore == 1 ) return eRank.D;
		else return eRank.D;
	}

	public static eRank GetRank( int scoreA, int scoreB ) {
		Reward_captureInfo rInfo = DbManager.Instance._data_RewardCapture.GetInfo( scoreA, scoreB );

		if( rInfo != null ) {
			// The row's index field is read as a rank score from 1 to 5.
			return UnitRank.GetRank( rInfo.index );
		}
		return UnitRank.GetRank( 1 );
	}

	public static string GetRankIcon( int scoreA, int scoreB ) {
		eRank rank = UnitRank.GetRank( scoreA, scoreB );

		switch( rank ) {
			case eRank.S: return "Icon_BattleGradeS";
			case eRank.A: return "Icon_BattleGradeA";
			case eRank.B: return "Icon_BattleGradeB";
			case eRank.C: return "Icon_BattleGradeC";
			case eRank.D: return "Icon_BattleGradeD";
		}

		return "Icon_BattleGradeD";
	}

	/// <summary>
	/// For example, a matching row with exp_rate 150 gives 150, and no match gives 100.
	/// </summary>
	public static int GetBattleRewardRate( int scoreA, int scoreB ) {
		Reward_captureInfo rInfo = DbManager.Instance._data_RewardCapture.GetInfo( scoreA, scoreB );
		if( rInfo != null ) return rInfo.exp_rate;
		return 100;
	}

	public static int GetLootResourceRate( int scoreA, int scoreB ) {
		Reward_captureInfo rInfo = DbManager.Instance._data_RewardCapture.GetInfo( scoreA, scoreB );
		if( rInfo != null ) return rInfo.resource_rate;
		return 100;
	}
}
