/*
 * One scroll row for a conquest area that has a plunder reward item. refresh shows the item, then
 * one of three things depending on whether the user holds the territory: the remaining reward
 * count, a reset-buy button, or a conquest marker. The buy button's state and its click handler
 * share isEnableBuy, which takes the remaining resets from the VIP table and the price from the
 * buy-cost table. Confirming sends a reset request, and its callback redraws this row and the area
 * info popup.
 */
using UnityEngine;
using System;
using eNetData.Common;

// 스크롤 아이템
public class ConquestMissionRewardScrollItem : CommonScrollItem
{
	// ui -----------------------------
	public GameObject     _RewardCountGameObject;
	public GameObject     _ConquestGameObject;
	public UIButton       _BuyGameButton;
	public UILabel        _RewardCountLabel;
	public UILabel        _BuyLabel;
	public UISprite       _ItemIcon;
	public UILabel        _ItemName;
	// ----------------------------------

	public override void refresh()
	{
		// Everything is hidden first, so a row whose area is missing or whose plunder_item_index
		// is 0 stays blank.
		_ItemIcon.gameObject.SetActive( false );
		_ItemName.gameObject.SetActive( false );
		_RewardCountGameObject.SetActive( false );
		_BuyGameButton.gameObject.SetActive( false );
		_ConquestGameObject.SetActive( false );
		
		ConquestMapAreaInfo data = DbManager.Instance._data_ConquestArea.GetData( id );
		if( null == data ) return;
		if( 0 == data.plunder_item_index ) return;

		ItemInfo itemInfo = DbManager.Instance._data_Item_List.GetData( data.plunder_item_index );
		_ItemIcon.spriteName = itemInfo.icon_resouce;
		_ItemName.text = StringUtil.GetString( itemInfo.name );
		_ItemIcon.gameObject.SetActive( true );
		_ItemName.gameObject.SetActive( true );

		// 19.08.13 - 영토 보유 유저에게만 아이템 수령 횟수 계산하게 변경됨
		if( ns.Single<GameInfo>.Instance.Conquest.Territory.CheckTerritory( id ) )
		{
			int recv_count = ns.Single<GameInfo>.Instance.Conquest.Plunder.getRewardCount( id );
			// Example: plunder_reward_count 5 with 3 received gives remain 2 and the label "2/5";
			// at 5 received, remain is 0 and the buy button replaces the count.
			int remain = data.plunder_reward_count - recv_count;
			if( 0 >= remain )
			{
				int lastResetCount = 0;
				int cost = 0;
				_BuyGameButton.gameObject.SetActive( true );
				_BuyGameButton.isEnabled = isEnableBuy( ref lastResetCount, ref cost );
			}
			else
			{
				_RewardCountLabel.text = string.Format( "{0}/{1}", remain, data.plunder_reward_count );
				_RewardCountGameObject.SetActive( true );
			}
		}
		else
		{
			_RewardCountGameObject.SetActive( false );
			_ConquestGameObject.SetActive( true );
		}
	}

	public void OnClick_GoToAreaInfo()
	{
		// Closes the area info popup before sending the message that carries this row's area id.
		UIManager.Instance.ClosePopup( eUI.ConquestAreaInfo );

		OpenAreaInfoUIParam areaInfoParam = new OpenAreaInfoUIParam();
		areaInfoParam.areaId = id;

		ns.Single<MessageSender>.Instance.SendMessage( eMessage.OpenAreaInfoByConquestMission, areaInfoParam );
	}

	private bool isEnableBuy( ref int lastResetCount, ref int cost )
	{
		int vip_level              = ns.Single<GameInfo>.Instance.User.Vip.VipLevel;
		Vip_TableInfo vipInfo      = DbManager.Instance._data_Vip_Table.GetData( vip_level );
		if( null == vipInfo )
		{
			NSDebug.DebugLogError( string.Format("Failed find conquest mission vip table, vip level is {0}", vip_level) );
			return false;
		}

		int reset_count           = ns.Single<GameInfo>.Instance.Conquest.Plunder.getResetCount( id );
		// Example: a VIP row allowing 3 resets with 1 already used leaves 2; at 0 or below, buying
		// is refused.
		lastResetCount            = vipInfo.conquest_mission_reset - reset_count;
		if( 0 >= lastResetCount ) return false;

		// The price row is keyed by the number of resets already used, so each further reset can
		// cost a different amount.
		BuyCount_CostInfo costTableInfo		= DbManager.Instance._data_BuyCountCost.GetData( reset_count );
		if( null == costTableInfo )
		{
			NSDebug.DebugLogError( string.Format("Failed find conquest mission cost info, reset count is {0}", reset_count) );
			return false;
		}

		cost	= costTableInfo.conquest_mission;
		if( ns.Single<GameInfo>.Instance.User.Cash < cost ) return false;

		return true;
	}

	public void OnClick_ResetRewardCount()
	{
		int lastResetCount = 0;
		int cost = 0;
		// Re-validated on click because cash or reset counts may have changed since the last
		// refresh; the confirm box shows the remaining resets and the cash cost.
		if( !isEnableBuy(ref lastResetCount, ref cost) ) return;
		
		string messageText = StringUtil.GetString( "ConquestMission_CountReset_Desc", lastResetCount.ToString() );
		UIManager.Instance.OpenMessageBoxAmount(
			StringUtil.GetString( "ConquestMission_CountReset_Title" ),
			messageText,
			eDetailItemType.Cash,
			cost,
			OkResetRewardCountCallBack,
			null);
	}

	private void OkResetRewardCountCallBack()
	{
		GameServer.Instance.Request.request_ConquestResetMission( id,
			delegate(System.Object data, eResType state)
			{
				// The row and the area info are refreshed whatever state the server returned; the
				// success message is shown only on success.
				refresh();
				UIManager.Instance.RefreshUI( eUI.ConquestAreaInfo );

				if( state != eResType.ERROR_SUCCESS ) return;
				UIManager.Instance.OpenMessageBox1(
					StringUtil.GetString("Ok"),
					StringUtil.GetString("ConquestMission_CountReset_Msg"), null);
			} );
	}
}
