/*
 * Tutorial battle asset holding a battle map and the name of a script file.
 */
using UnityEngine;

[System.Serializable]
public class scBattle_TutorialBattleInfo : ScriptableObject
{
    public BattleMapInfo _mapInfo;
    public string _scriptFileName;
}
