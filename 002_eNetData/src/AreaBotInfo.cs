/*
 * Holds one area bot's civilization, fortress and seven hero slots, filled from a string-keyed
 * dictionary row by parse. parse overwrites every field in place and returns the same instance, so
 * new AreaBotInfo().parse(row) builds and fills one object in a single expression.
 */
using System;
using System.Collections.Generic;


[Serializable]
public class AreaBotInfo
{

    // 땅 ID
    public int areaID = 0;
    // 문명 정보
    public int civilizationType = 0; //C_Type
    public int civilizationLevel = 0; //C_Level
    public string name = string.Empty; // C_Name_Local
    // 요새 정보
    public int fortressID = 0; //Fortress_ID
    public int fortressLevel = 0; //F_Level
    public int fortressFood = 0; //F_Food
    public int fortressDurability = 0; //F_Durability
    // 영웅 정보 (7명 고정)
    public int[] heroID = new int[7]; //S1_Hero_ID
    public int[] heroLevel = new int[7]; //S1_Hero_Level
    public int[] armyCount = new int[7]; //S1_Soldier_Quantity
    public int[] heroGrade = new int[7]; // S1_Soldier_Grade

    /// <summary>
    /// A missing key throws KeyNotFoundException. A null value converts to 0 for the int fields but
    /// makes ToString throw for name. A non-numeric string throws FormatException.
    /// </summary>
    public AreaBotInfo parse(Dictionary<string, object> dic)
    {
        areaID                          = Convert.ToInt32(dic["Area_ID"]);
        civilizationType                = Convert.ToInt32(dic["C_Type"]);
        civilizationLevel               = Convert.ToInt32(dic["C_Level"]);
        name                            = dic["C_Name_Local"].ToString();
        fortressID                      = Convert.ToInt32(dic["Fortress_ID"]);
        fortressLevel                   = Convert.ToInt32(dic["F_Level"]);
        fortressFood                    = Convert.ToInt32(dic["F_Food"]);
        fortressDurability              = Convert.ToInt32(dic["F_Durability"]);

        // Slot i reads keys numbered i + 1, so i = 0 reads "S1_Hero_ID" and i = 6 reads
        // "S7_Hero_ID". heroGrade takes its value from the Soldier_Grade column.
        for (int i = 0; i < heroID.Length; ++i)
        {
            heroID[i] = Convert.ToInt32(dic[string.Format("S{0}_Hero_ID", i + 1)]);
            heroLevel[i] = Convert.ToInt32(dic[string.Format("S{0}_Hero_Level", i + 1)]);
            armyCount[i] = Convert.ToInt32(dic[string.Format("S{0}_Soldier_Quantity", i + 1)]);
            heroGrade[i] = Convert.ToInt32(dic[string.Format("S{0}_Soldier_Grade", i + 1)]);
        }
        return this;
    }
}
