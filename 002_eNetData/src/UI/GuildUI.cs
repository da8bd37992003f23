using eNetData.Common;
using ns;

/// <summary>
/// Guild popup with three pages: the no-guild page (recommendations, requests, making a guild)
/// while the player has no guild, and the guild page and guild battle page once in one. A refresh
/// moves to the guild page when a guild has appeared, or back when it is gone.
/// </summary>
public class GuildUI : wUIPopup
{
	public NoGuildPage _noGuildPage;
	public MyGuildPage _myGuildPage;
	public GuildBattlePage _guildBattlePage;

	private wUIElement _currentPage = null;

	public GuildUI() : base(eUI.Guild) {}

	public override void OnOpen(params object[] parameters)
	{
		base.OnOpen(parameters);

		_currentPage = null;
		_noGuildPage.SetVisible(false);
		_myGuildPage.SetVisible(false);
		_guildBattlePage.SetVisible(false);
	}

	public override void OnRefreshUI()
	{
		base.OnRefreshUI();

		if (Single<GameInfo>.Instance.MyGuild.GuildInfo == null)
			ShowPage(_noGuildPage);
		else if (_currentPage == null || _currentPage == _noGuildPage)
			ShowPage(_myGuildPage);
		else
			_currentPage.RefreshUI();
	}

	public void ShowGuildPage()
	{
		ShowPage(_myGuildPage);
	}

	public void refreshGuildBattlePage()
	{
		if (_guildBattlePage.IsVisible)
			_guildBattlePage.RefreshUI();
	}

	public void OnClick_GuildPage()
	{
		ShowPage(_myGuildPage);
	}

	public void OnClick_GuildBattlePage()
	{
		ShowPage(_guildBattlePage);
	}

	public void OnClick_Close()
	{
		UIManager.Instance.ClosePopup(this);
	}

	/// <summary>
	/// Hides the page shown before, then shows and fills the new one. The guild's pages show its
	/// rank, and the battle page the guild battle's state: what of these is stale is fetched first,
	/// and the page shows once it has come.
	/// </summary>
	private void ShowPage(wUIElement page)
	{
		if (page != _noGuildPage && Single<GameInfo>.Instance.GuildRanking.NeedRequestData)
		{
			GameServer.Instance.Request.request_GuildRanking((data, state) =>
			{
				if (state == eResType.ERROR_SUCCESS)
					ShowPage(page);
			});
			return;
		}

		if (page == _guildBattlePage && Single<GameInfo>.Instance.GuildBattle.needBattleInfoRequest())
		{
			GameServer.Instance.Request.request_GuildBattleInfo((data, state) =>
			{
				if (state == eResType.ERROR_SUCCESS)
					ShowPage(page);
			});
			return;
		}

		if (_currentPage != null && _currentPage != page)
			_currentPage.SetVisible(false);

		_currentPage = page;
		page.SetVisible(true);
		page.RefreshUI();
	}
}
