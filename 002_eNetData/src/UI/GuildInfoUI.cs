using eNetData.Common;
using ns;

/// <summary>
/// Dialog about another guild, as the last guild info request left it in the search result: its
/// name, level, rank, members and notice, and the member list whose rows (GuildInfoMemberCell) read
/// the search result's members.
/// </summary>
public class GuildInfoUI : wUIDialog
{
	public UILabel _nameLabel;
	public UILabel _levelLabel;
	public UILabel _rankingLabel;
	public UILabel _memberLabel;
	public UILabel _noticeLabel;
	public UIInfiniteScrollView _scrollView;

	public GuildInfoUI() : base(eUI.GuildInfo) {}

	public override void OnRefreshUI()
	{
		base.OnRefreshUI();

		MyGuildData myGuild = Single<GameInfo>.Instance.MyGuild;
		Guild guild = myGuild.SearchGuildInfo;
		if (guild == null)
			return;

		GuildRank rank = myGuild.SearchGuildRank;
		_nameLabel.text = guild.Name;
		_levelLabel.text = guild.Level.ToString();
		_rankingLabel.text = (rank != null) ? rank.Rank.ToString() : string.Empty;
		_memberLabel.text = string.Format("{0}/{1}", guild.MemberNum, guild.MaxMemberNum);
		_noticeLabel.text = guild.Notice;
		_scrollView.SetItemCount(myGuild.SearchMemberList.Count, false);
	}

	public void OnClick_Close()
	{
		UIManager.Instance.ClosePopup(this);
	}
}
