/*
 * Request and response shapes for the attendance event, game notices, coupon registration and
 * package rewards. Each REQ_ class extends REQ_BASE, and every class holds only public fields.
 */
using System;
using System.Collections.Generic;

namespace eNetData.Common
{
	public class REQ_ATTANDANCE_EVENT : REQ_BASE
	{
		public bool EventInfo;
	}

	public class RES_ATTANDANCE_EVENT
	{
		public int AttandanceDay;

		public AttandanceEventData EventData;
	}

	public class REQ_GAME_NOTICE : REQ_BASE
	{
		public int NationType;

		public string SecureKey;
	}

	public class RES_GAME_NOTICE
	{
		public List<GameNotice> List;
	}

	public class REQ_REGISTER_COUPON : REQ_BASE
	{
		public string CouponCode;
	}

	public class RES_REGISTER_COUPON
	{
		public int LastCash;

		public int ResCode;
	}

	public class REQ_SHOP_PACKAGE_REWARD_GET : REQ_BASE
	{
		/// <summary>
		/// PIndex is a string, while RIndex and Type are ints.
		/// </summary>
		public string PIndex;

		public int RIndex;

		public int Type;
	}

	public class RES_SHOP_PACKAGE_REWARD_GET
	{
		public int ResCode;
	}
}
