/*
 * An asset type for guild battle settings that declares no fields.
 */
using UnityEngine;

[System.Serializable]
public class scBattle_GuildBattleInfo : ScriptableObject
{

}
