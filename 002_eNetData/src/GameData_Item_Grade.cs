/*
 * One row per item grade, holding stat_sub and socket. For each of weapon, armor, ring and
 * necklace it then gives enchant_exp, enchantmax_exp, enchant_cost, promotion_cost and
 * combine_cost. A single remove_equip_cost ends the row.
 */
using System;

[Serializable]
public class Item_GradeInfo{
	public int grade;
	public int stat_sub;
	public int socket;
	public int weapon_enchant_exp;
	public int weapon_enchantmax_exp;
	public int weapon_enchant_cost;
	public int weapon_promotion_cost;
	public int weapon_combine_cost;
	public int armor_enchant_exp;
	public int armor_enchantmax_exp;
	public int armor_enchant_cost;
	public int armor_promotion_cost;
	public int armor_combine_cost;
	public int ring_enchant_exp;
	public int ring_enchantmax_exp;
	public int ring_enchant_cost;
	public int ring_promotion_cost;
	public int ring_combine_cost;
	public int necklace_enchant_exp;
	public int necklace_enchantmax_exp;
	public int necklace_enchant_cost;
	public int necklace_promotion_cost;
	public int necklace_combine_cost;
	public int remove_equip_cost;
}

public class GameData_Item_Grade : GameData
{
	public Item_GradeInfo[] _dataList;
}
