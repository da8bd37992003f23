/// <summary>
/// An adventure stage that drops the navigated item: shown by its name, gone to by its stage info.
/// </summary>
public class ItemNaviStagePlace : IItemNaviItemPlace
{
	private int _dungeonIndex;

	public ItemNaviStagePlace(int dungeonIndex)
	{
		_dungeonIndex = dungeonIndex;
	}

	/// <summary>
	/// A stage still locked shows its notice instead, and the move does not go ahead.
	/// </summary>
	public bool goTo()
	{
		return UIManager.Instance.OpenDungeonInofUI(_dungeonIndex);
	}

	public void refresh(ItemNaviItemUI naviItem)
	{
		DungeonTableInfo info = DbManager.Instance._data_DungeonTable.GetDungeonInfo(_dungeonIndex);
		naviItem._placeName.text = StringUtil.GetString(info.Name);
	}
}
