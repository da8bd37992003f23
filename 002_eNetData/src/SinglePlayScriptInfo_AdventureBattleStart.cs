/// <summary>
/// 아군이 출정하는 경우를 구분하기 합니다.
/// </summary>
public class SinglePlayScriptInfo_AdventureBattleStart : SinglePlayScriptInfo
{
	public DungeonTableInfo _dungeonInfo;
    
	public SinglePlayScriptInfo_AdventureBattleStart(object engine, Unit unit, DungeonTableInfo dungeonInfo) : base(engine, unit)
	{
		_dungeonInfo = dungeonInfo;
	}

}
