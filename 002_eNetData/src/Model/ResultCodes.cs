/// <summary>
/// Field type of a dungeon, as the dungeon requests carry it (the numbers of eFieldType).
/// </summary>
public enum DungeonType
{
	NONE = 0,
	NORMAL = 1,
	HERO = 2,
}

/// <summary>
/// Result code of RES_ITEM_USE.
/// </summary>
public static class UseItemResultCode
{
	public const int UseItemCode_OK = 100;
}

/// <summary>
/// Result codes of the shop purchase and coupon registration answers (ResCode).
/// </summary>
public enum eRESULTCODE
{
	SUCCESS_SHOP_ITEM_BUY = 100,
	SUCCESS_COMPLETE_REGISTER_COUPON = 101,

	FAIL_ALREADY_COUPON_USED = 200,
	FAIL_COUPON_SERVER_ERROR,
	FAIL_COUPON_DB_CONNECT,
	FAIL_COUPON_INTERNAL_ERROR,
	FAIL_COUPON_DB_QUERY,
	FAIL_COUPON_INCORRECT_PARAMETER,
	FAIL_COUPON_TOO_MANY_USERS,
	FAIL_COUPON_COMPLETE_ALL_USER_QUOTA,
	FAIL_COUPON_INVALID_CODE,
}
