/** @brief 길드 레이드의 랭크 정보 */
public class GuildRaidRank
{
	public string GameID;
	public int TotalDamage;
}
