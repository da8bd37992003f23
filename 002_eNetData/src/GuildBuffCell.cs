/*
 * Fills one row of the guild buff list in an infinite scroll view and sends that buff's upgrade
 * request. The row gets its data index from the UIInfiniteScrollItem on the same object, both at
 * Start and when the item raises a Start event for that index. RefreshUI maps the index to a buff
 * type and shows the next level's table row, or the current level's row once no next level exists.
 * It enables upgrading only for a master or sub-master whose guild level meets the requirement.
 * After a successful upgrade the parent dialog is refreshed.
 */
using UnityEngine;
using eNetData;
using eNetData.Common;


/// <summary>
/// Guild buff cell.
/// </summary>
public class GuildBuffCell : MonoBehaviour
{
	public UISprite _icon;
	public UILabel _levelLabel;
	public UILabel _nameLabel;
	public UILabel _commentLabel;
	public UILabel _priceLabel;
	public UILabel _upgradeLabel;
	public BoxCollider _upgradeButtonCollider;
	public GameObject _blockObject;
	public UILabel _limitLabel;

	private GuildBuff _currentBuff;
	private Guild_BuffInfo _buffData;
	private bool _wait;

	private wUIDialog _parentUI;
	/// <summary>
	/// Looked up once with GetComponentInParent and then cached. If there is no parent dialog,
	/// RefreshParentUI does nothing.
	/// </summary>
	private wUIDialog ParentUI
	{
		get
		{
			if(null == _parentUI)
			{
				_parentUI = GetComponentInParent<wUIDialog>();
			}

			return _parentUI;
		}
	}
	private void RefreshParentUI()
	{
		if(null == ParentUI)
		{
			return;
		}

		ParentUI.RefreshUI();
	}

	void Start()
	{
		var item = GetComponent<UIInfiniteScrollItem>();
		if(null != item)
		{
			item.AddEvent(ItemNotifyCallback);
			RefreshUI(item.itemDataIndex);
		}
	}

	public void ItemNotifyCallback(UIInfiniteScrollItem.EventType eventType, int targetItemDataIndex)
	{
		var item = GetComponent<UIInfiniteScrollItem>();
		if(item == null ) return;
		
		// Notifications for other data indexes are ignored, so each row redraws only for its own
		// index.
		if (item.itemDataIndex != targetItemDataIndex)
		    return;

		switch (eventType) {
		case UIInfiniteScrollItem.EventType.Start:
			RefreshUI(item.itemDataIndex);
			break;
		}
	}

	/// <summary>
	/// Refreshs the user interface.
	/// </summary>
	/// <param name="index">Index.</param>
	public void RefreshUI(int index)
	{
		// Clears the pending flag so the upgrade button responds again after a redraw.
		_wait = false;

		var member = ns.Single<GameInfo>.Instance.MyGuild.GetMember(ns.Single<GameInfo>.Instance.User.GameID);
		if(null == member)
		{
			return;
		}

		var type = DbManager.Instance._data_GuildBuff.GetType(index);
		_currentBuff = ns.Single<GameInfo>.Instance.MyGuild.GetBuff(type);

		var isMaxLevel = false;
		// Passes the current level, or 0 when the guild lacks this buff, to get the next level's
		// row. If there is no next row, the current level's row is shown and the buff is treated
		// as max level. If the guild lacks the buff and there is also no next row, the row is left
		// untouched.
		_buffData = DbManager.Instance._data_GuildBuff.GetNextData(type, (null == _currentBuff) ? 0 : _currentBuff.Level);
		if(null == _buffData)
		{
			if(null == _currentBuff)
			{
				return;
			}
			_buffData = DbManager.Instance._data_GuildBuff.GetData(type, _currentBuff.Level);
			isMaxLevel = true;
		}
		if(null == _buffData)
		{
			return;
		}

		var isManager = member.Grade == (int)eGuildGrade.MASTER || member.Grade == (int)eGuildGrade.SUB_MASTER;

		var data_string = DbManager.Instance._data_String;
		_icon.spriteName = _buffData.buff_icon;
		_levelLabel.text = string.Format("Lv.{0}", _buffData.level);
		_nameLabel.text = data_string.GetString(_buffData.name_stringKey);
		_commentLabel.text = data_string.GetString(_buffData.comment_stringKey);
		_priceLabel.text = _buffData.require_guildPoint.ToString("N0");
		_upgradeLabel.text = StringUtil.GetString("LevelUp");

		// The upgrade is blocked for non-managers, at max level, or when the guild level is too
		// low. Non-managers see no block overlay. Managers see the overlay with a reason; for
		// example, guild level 3 against a requirement of 5 shows the required-level text with 5.
		if(!isManager ||
		   isMaxLevel ||
		   _buffData.require_guildLevel > ns.Single<GameInfo>.Instance.MyGuild.GuildInfo.Level)
		{
			_upgradeButtonCollider.enabled = false;

			if(!isManager)
			{
				_blockObject.SetActive(false);
			}
			else
			{
				_blockObject.SetActive(true);
				if(isMaxLevel)
				{
					_limitLabel.text = StringUtil.GetString("MaxLevel");
				}
				else
				{
					_limitLabel.text = StringUtil.GetString("Guild_RequireGuildLevel", _buffData.require_guildLevel.ToString());
				}
			}
		}
		else
		{
			_blockObject.SetActive(false);
			_upgradeButtonCollider.enabled = true;
		}
	}

	/// <summary>
	/// Raises the click upgrade event.
	/// </summary>
	public void OnClick_Upgrade()
	{
		if(_wait)
		{
			return;
		}

		if(null == _buffData)
		{
			return;
		}

		// Skips the request when the shown row's level is not above the level the guild already
		// has.
		if(null != _currentBuff && _buffData.level <= _currentBuff.Level)
		{
			return;
		}

		var member = ns.Single<GameInfo>.Instance.MyGuild.GetMember(ns.Single<GameInfo>.Instance.User.GameID);
		if(null == member ||
		   (member.Grade != (int)eGuildGrade.MASTER && member.Grade != (int)eGuildGrade.SUB_MASTER))
		{
			return;
		}

		// When guild points are short, a notice is shown and no request is sent.
		if(_buffData.require_guildPoint > ns.Single<GameInfo>.Instance.MyGuild.GuildPoint)
		{
			UIManager.Instance.CreateMessageBox1(StringUtil.GetString("Notification"), StringUtil.GetString("Guild_NoGuildPoint"));
			return;
		}

		_wait = true;
		// Sends the buff type as a byte and the target level. _wait blocks repeat clicks until the
		// callback runs.
		GameServer.Instance.Request.request_UpgradeGuildBuff(
			(byte)_buffData.type,
			_buffData.level,
			(object data, eResType state)=>{
				_wait = false;

				if(state != eResType.ERROR_SUCCESS)
				{
					return;
				}
				RefreshParentUI(); 
			}
		);
	}
}
