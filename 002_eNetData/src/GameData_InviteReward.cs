/*
 * Each row pairs a user_invite_value with a reward item type, index, value and name string key.
 */
using System;

[Serializable]
public class InviteRewardInfo{
	public int		index				;
	public int		user_invite_value	;
	public int		get_item_type		;
	public int		get_item_index		;
	public int		get_itemValue		;
	public string	name_stringKey		;
}

public class GameData_InviteReward : GameData
{
	public InviteRewardInfo[] _dataList;

}
