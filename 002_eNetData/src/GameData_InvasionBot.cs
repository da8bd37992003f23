/*
 * Invasion bot rows, each tagged with dayofweek and difficulty. Each row carries c_level, c_type,
 * name_local, level and grade, six hero id slots and a BattleMap_ID. It also gives an X/Y position
 * pair for each of six slots, S1 through S6.
 */
using System;

[Serializable]
public class InvasionBotInfo{
	public int		dayofweek		;
	public int		difficulty		;
	public int		c_level		;
	public int		c_type		;
	public string		name_local		;
	public int		level		;
	public int		grade		;
	public int		s1_hero_id_1		;
	public int		s1_hero_id_2		;
	public int		s1_hero_id_3		;
	public int		s1_hero_id_4		;
	public int		s1_hero_id_5		;
	public int		s1_hero_id_6		;
	public int		BattleMap_ID		;
	public int		S1_Hero_PosX		;
	public int		S1_Hero_PosY		;
	public int		S2_Hero_PosX		;
	public int		S2_Hero_PosY		;
	public int		S3_Hero_PosX		;
	public int		S3_Hero_PosY		;
	public int		S4_Hero_PosX		;
	public int		S4_Hero_PosY		;
	public int		S5_Hero_PosX		;
	public int		S5_Hero_PosY		;
	public int		S6_Hero_PosX		;
	public int		S6_Hero_PosY		;
}

public class GameData_InvasionBot : GameData
{
	public InvasionBotInfo[] _dataList;

}
