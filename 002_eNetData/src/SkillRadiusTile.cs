/*
 * Declares a battle object type with nothing beyond BattleObject's members.
 */
using UnityEngine;

public class SkillRadiusTile : BattleObject {

}
