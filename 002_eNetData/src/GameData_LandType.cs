/*
 * Holds per-land-type movement and attack values for four troop weapon types, found by the
 * landType string. The two job methods cast an integer job id to eJob_TroopWeaponType and read the
 * matching column. Other ids get fixed fallback values.
 */
using UnityEngine;

[System.Serializable]
public class LandTypeInfo
{
    public string nameKor;
    public string landType;
    public string iconSpriteName;
    public float moveFoot;
    public float moveArrow;
    public float moveHorse;
    public float moveMechanic;
    public int attackFoot;
    public int attackArrow;
    public int attackHorse;
    public int attackMechanic;
    public int Destruction;

    public int GetAttackByJob(int jobId)
    {
        // Any job outside the four listed types keeps 100.
        int attack = 100;

        // Example: a jobId equal to Archer returns attackArrow, while an id matching no case
        // returns 100.
        switch ((eJob_TroopWeaponType)jobId) {
            case eJob_TroopWeaponType.Pikachu:
                attack = attackFoot;
                break;
            case eJob_TroopWeaponType.Archer:
                attack = attackArrow;
                break;
            case eJob_TroopWeaponType.Cavalry:
                attack = attackHorse;
                break;
            case eJob_TroopWeaponType.Wizard:
                attack = attackMechanic;
                break;
        }
        return attack;
    }

    public float GetMoveByJob(int jobId)
    {
        // Any job outside the four listed types keeps 1.
        float move = 1;

        switch ((eJob_TroopWeaponType)jobId) {
            case eJob_TroopWeaponType.Pikachu:
                move = moveFoot;
                break;
            case eJob_TroopWeaponType.Archer:
                move = moveArrow;
                break;
            case eJob_TroopWeaponType.Cavalry:
                move = moveHorse;
                break;
            case eJob_TroopWeaponType.Wizard:
                move = moveMechanic;
                break;
        }
        return move;
    }
}

public class GameData_LandType : GameData
{
    public LandTypeInfo[] _dataList;


    public LandTypeInfo GetData(string landTypeStr)
    {
        LandTypeInfo result = null;
        // String == compares ordinally and case-sensitively. The first row with that landType is
        // returned, or null if none matches.
        foreach (var item in _dataList)
        {
            if (item.landType == landTypeStr)
            {
                result = item;
                break;
            }
        }

        return result;
    }
}
