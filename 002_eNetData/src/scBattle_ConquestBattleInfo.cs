/*
 * Conquest battle settings use only the shared single-play fields.
 */
using UnityEngine;

[System.Serializable]
public class scBattle_ConquestBattleInfo : scBattle_SinglePlayBattleInfo
{
}
