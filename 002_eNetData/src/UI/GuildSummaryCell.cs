using UnityEngine;
using eNetData.Common;
using ns;

/// <summary>
/// Short line about one guild: a recommended or searched guild the player may ask to join, or a
/// guild the player has asked to join, where the request may be withdrawn. In the request list the
/// cell is a row of an infinite scroll view, whose CustomParam gives the usage.
/// </summary>
public class GuildSummaryCell : MonoBehaviour
{
	public UILabel _nameLabel;
	public UILabel _levelLabel;
	public UILabel _memberLabel;
	public GameObject _joinButton;
	public GameObject _cancelButton;

	private eGuildSummaryCellUsageType _usageType = eGuildSummaryCellUsageType.RECOMMAND_ITEM;
	private string _guildKey;
	private bool _wait = false;

	private void Start()
	{
		UIInfiniteScrollItem item = GetComponent<UIInfiniteScrollItem>();
		if (item != null && item.enabled)
		{
			item.AddEvent(ItemNotifyCallback);
			if (item.listPopulator.CustomParam is eGuildSummaryCellUsageType)
				_usageType = (eGuildSummaryCellUsageType)item.listPopulator.CustomParam;
			RefreshUI(item.itemDataIndex);
		}
	}

	public void ItemNotifyCallback(UIInfiniteScrollItem.EventType eventType, int itemDataIndex)
	{
		UIInfiniteScrollItem item = GetComponent<UIInfiniteScrollItem>();
		if (item == null || item.itemDataIndex != itemDataIndex)
			return;

		if (eventType == UIInfiniteScrollItem.EventType.Start)
			RefreshUI(itemDataIndex);
	}

	public void SetCellUsageType(eGuildSummaryCellUsageType usageType)
	{
		_usageType = usageType;
	}

	public void RefreshUI(int index)
	{
		MyGuildData myGuild = Single<GameInfo>.Instance.MyGuild;
		if (_usageType == eGuildSummaryCellUsageType.MY_REQUEST_ITEM)
		{
			GuildRequest request = myGuild.MyRequestAt(index);
			if (request == null)
				return;

			_guildKey = request.GuildKey;
			_nameLabel.text = request.GuildName;
			_levelLabel.text = string.Empty;
			_memberLabel.text = string.Empty;
			SetButtons();
		}
		else
		{
			RefreshUI(myGuild.RecommandAt(index));
		}
	}

	public void RefreshUI(Guild guild)
	{
		if (guild == null)
			return;

		_guildKey = guild.Key;
		_nameLabel.text = guild.Name;
		_levelLabel.text = string.Format("Lv.{0}", guild.Level);
		_memberLabel.text = string.Format("{0}/{1}", guild.MemberNum, guild.MaxMemberNum);
		SetButtons();
	}

	private void SetButtons()
	{
		bool requested = Single<GameInfo>.Instance.MyGuild.IsExistsMyRequest(_guildKey);
		_joinButton.SetActive(requested == false);
		_cancelButton.SetActive(requested);
	}

	public void OnClick_Join()
	{
		if (_wait || string.IsNullOrEmpty(_guildKey))
			return;

		_wait = true;
		GameServer.Instance.Request.request_JoinGuild(_guildKey, (data, state) => OnAnswer(state));
	}

	public void OnClick_CancelRequest()
	{
		if (_wait || string.IsNullOrEmpty(_guildKey))
			return;

		_wait = true;
		GameServer.Instance.Request.request_CancelJoinGuildRequest(_guildKey, (data, state) => OnAnswer(state));
	}

	/// <summary>
	/// Fetches the guild's details into the search result, then shows them.
	/// </summary>
	public void OnClick_Info()
	{
		if (_wait || string.IsNullOrEmpty(_guildKey))
			return;

		_wait = true;
		GameServer.Instance.Request.request_GuildInfo(_guildKey, (data, state) =>
		{
			_wait = false;
			if (state == eResType.ERROR_SUCCESS)
				UIManager.Instance.OpenPopup(eUI.GuildInfo);
		});
	}

	/// <summary>
	/// The guild popup is refreshed so the request list and the buttons show the new state.
	/// </summary>
	private void OnAnswer(eResType state)
	{
		_wait = false;
		if (state == eResType.ERROR_SUCCESS)
			UIManager.Instance.RefreshUI(eUI.Guild);
	}
}
