/// <summary>
/// Currency rows (MoneyInfo).
/// </summary>
public class GameData_Money : GameData
{
	public MoneyInfo[] _dataList;
}
