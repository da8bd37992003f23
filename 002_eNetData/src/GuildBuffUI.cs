/*
 * Popup that lists the guild buffs and shows the guild's point total. The list length is the
 * number of buff types in the table, and each GuildBuffCell row fills itself from its index.
 * OnInitialize and every later refresh update the labels and item count. Closing runs the optional
 * close callback first, then closes the popup.
 */
using UnityEngine;
using eNetData;
using eNetData.Common;


/// <summary>
/// Guild buff U.
/// </summary>
public class GuildBuffUI : wUIDialog
{
	public UILabel _titleLabel;
	public UILabel _guildPointLabel;
	public UIInfiniteScrollView _scrollView;

	private MessageBoxOkCallback _closeCb;

	public GuildBuffUI() : base(global::eUI.GuildBuff)
	{
	}

	public override void OnInitialize()
	{
		base.OnInitialize();

		OnRefreshUI();
	}

	public override void OnRefreshUI()
	{
		base.OnRefreshUI();
		SetLabels();
		SetList();
	}

	/// <summary>
	/// Sets the close callback.
	/// </summary>
	/// <param name="cb">Cb.</param>
	public void SetCloseCallback(MessageBoxOkCallback cb)
	{
		_closeCb = cb;
	}

	private void SetLabels()
	{
		_titleLabel.text = StringUtil.GetString("Guild_Grow");
		_guildPointLabel.text = ns.Single<GameInfo>.Instance.MyGuild.GuildPoint.ToString("N0");
	}

	private void SetList()
	{
		_scrollView.SetItemCount(DbManager._instance._data_GuildBuff.GetTypeCount(), false);
	}

	/// <summary>
	/// Raises the click close callback event.
	/// </summary>
	public void OnClick_Close()
	{
		if(null != _closeCb)
		{
			_closeCb();
		}
		UIManager.Instance.ClosePopup(this);
	}
}
