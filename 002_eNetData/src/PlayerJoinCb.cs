/// <summary>
/// Callback receiving a player name string and a hero data string.
/// </summary>
public delegate void PlayerJoinCb(string playerName, string heroDataString);
