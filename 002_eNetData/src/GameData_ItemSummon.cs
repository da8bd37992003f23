/*
 * Item summon rows. Each holds a VIP level requirement, free summon settings, the required item,
 * reward group ids, server item codes and names, display string keys and images, and bonus reward
 * fields.
 */
using System;

[Serializable]
public class ItemSummonInfo{
	public int 	summon_index;			
	public string 	name;
	public int 	require_viplevel;
	public int 	freesummon_type;
	public int 	freesummon_count;
	public int 	freesummon_refreshtime;		
	public int 	requireitem_type;
	public int 	requireitem_index;
	/// <summary>
	/// Fields here pair up by suffix 1 and 10, as do server_itemcode1/10 and retry_Cost_Value1/10
	/// below.
	/// </summary>
	public int 	requireitem_value1;
	public int 	requireitem_value10;
	public int 	rewarditem_groupid;
	public int 	server_itemcode1;
	public int 	server_itemcode10;
	public string 	server_itemname;
	public string 	title_stringkey;
	public string 	substance_stringkey;
	public string 	image_atlasname;
	public string 	image_spritename;
	public int 	backImage_grade;
	public int 	bonus_ItemType;
	public int 	bonus_ItemID;
	public int 	bonus_ItemValue;
	public string 	bonus_Mail_StringKey;
	public int 	retry_Cost_Value1;		// 최근구매내역이 없을때 10회 구매시 필요한 아이템
	public int 	retry_Cost_Value10;		// 10회 구매시 필요한 아이템
	public int 	bonus_RewardGroup;		// 보상 겹침 아이템.
	
	public int event_Item_index;		// 공전보상. 보상겹침.
	public string 	substance2_StringKey;		// 아이템뽑기 캐쉬겹침보상
}

public class GameData_ItemSummon : GameData
{
	public ItemSummonInfo[] _dataList;

}
