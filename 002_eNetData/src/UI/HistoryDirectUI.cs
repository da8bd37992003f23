/// <summary>
/// Shows the story lines of a hero history reward.
/// </summary>
public class HistoryDirectUI : wUIPopup
{
	public UILabel _mainLabel;
	public UILabel _subLabel;

	private HistoryRewardInfo _info;

	public HistoryDirectUI() : base(eUI.HistoryDirect) {}

	public void SetDLGList(HistoryRewardInfo info, bool isReplay)
	{
		// Only the reward info is kept; the labels are filled on the next refresh.
		_info = info;
	}

	public override void OnRefreshUI()
	{
		base.OnRefreshUI();

		// Until SetDLGList has given an info, a refresh leaves the labels as they were.
		if (_info == null)
			return;

		_mainLabel.text = StringUtil.GetString(_info.MainString);
		_subLabel.text = StringUtil.GetString(_info.SubString);
	}

	public void OnClick_Close()
	{
		UIManager.Instance.ClosePopup(this);
	}
}
