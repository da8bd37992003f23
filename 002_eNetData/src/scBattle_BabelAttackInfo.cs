/*
 * Babel battle settings add two special skills, a floor and a level to the shared single-play
 * fields.
 */
using UnityEngine;

[System.Serializable]
public class scBattle_BabelAttackInfo : scBattle_SinglePlayBattleInfo
{
    public SkillInfo _specialSkill1 = null;
    public SkillInfo _specialSkill2 = null;
    public int _babel_floor = 1;
    public int _babel_level = 1;
}
