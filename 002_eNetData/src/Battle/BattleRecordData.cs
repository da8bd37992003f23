/// <summary>
/// One value handed to BattleRecord.UpdateHeroRecord: a kill count, a survival flag or a
/// remaining HP percentage, read back through System.Convert.
/// </summary>
public class BattleRecordData
{
	public object value;
}
