// 어드벤처가 바틀을 여러번 할때도 있지만...한 바틀에 여러스테이지가 있는경우도 있어서 .. 이렇게...
public class SinglePlayScript_Adventure : SinglePlayScriptBase
{
    protected void BATTLE_OBJECTIVE(SinglePlayScriptInfo info)
    {
        NSDebug.Assert(info is SinglePlayScriptInfo_AdventureBattleStart, string.Empty);

        string message = StringUtil.GetString("Battle_DestroyAllEnemy");
        // Second argument is the message duration in seconds.
        MESSAGE(message, 2.0f);             // 2.0f : duration
    }
}
