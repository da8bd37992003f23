/// <summary>
/// Callback taking a host flag plus opponent name, battle key and hero data strings.
/// </summary>
public delegate void GoToBattleProc(bool isHost, string opponentName, string battleKey, string heroDataString);
