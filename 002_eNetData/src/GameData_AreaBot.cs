/*
 * Filters the area bot list into a list the caller passes in, either by area and nearby
 * civilization level or by civilization type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class GameData_AreaBot : GameData
{
    public AreaBotInfo[] BotList;

    /// <summary>
    /// Bots with areaID 0 match any area, and civLevel 5 accepts levels 3 to 7. maxCount also
    /// counts entries already in the list, and 0 or less means no cap.
    /// </summary>
    public void FindBots(ref List<AreaBotInfo> bots, int areaID, int civLevel, int maxCount)
    {
        if (areaID <= 0) return;
        AreaBotInfo _bot = null;
        for (int i = 0; i < BotList.Length; i++)
        {
            _bot = BotList[i];
            if (_bot.areaID != 0 && _bot.areaID != areaID)
                continue;
            if (Mathf.Abs(_bot.civilizationLevel - civLevel) > 2)
                continue;

            bots.Add(_bot);
            if (maxCount > 0 && bots.Count >= maxCount)
                break;
        }
    }

    public void FindBots(ref List<AreaBotInfo> bots, int civType)
    {
        AreaBotInfo _bot = null;
        for (int i = 0; i < BotList.Length; i++)
        {
            _bot = BotList[i];
            if (_bot.civilizationType == civType)
                bots.Add(_bot);
        }
    }

    /// <summary>
    /// Returns an empty string when index is outside the array.
    /// </summary>
    public string GetBotName(int index)
    {
        if (0 <= index && index < BotList.Length)
            return BotList[index].name;

        return string.Empty;
    }
}
