/*
 * Level-up package rows: group, purchase level restriction, pg and user types, reward group,
 * hidden flag, server item code, granted item, VIP exp, and ProductID. price_kor is kept as an int
 * and price_us as a string.
 */
using System;


[Serializable]
public class LevelUpPackageInfo{
	public int		index				;
	public int		group				;
	public int		purchaseRestrictionLevel			;
	public int		pg_type				;
	public int		user_type			;
	public int		levelPackReward_group			;
	public int		hidden				;
	public string	server_itemCode		;
	public int		vip_exp				;
	public int		price_kor			;
	public int		buy_item_index		;
	public int		buy_itemValue		;
	public string	price_us			;
	public string	backImage			;
	public string	mail_string_key		;
	public string	name				;
	public string	description			;
	public string	ProductID			;
}

public class GameData_LevelUpPackage : GameData
{
	public LevelUpPackageInfo[] _dataList;
}
