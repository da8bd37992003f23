/*
 * Turns named skill effects into calls on SkillScriptManager.Inst. The Calc methods and the
 * special-skill methods each work out one integer and send it, with an effect-type code from the
 * MODIFY_ or SPECIFIC_SKILL fields, through the private APPLY_EFFECT wrapper. SKILL_LOCK and the
 * Check_ methods test one field of the SkillScriptInfo and report a single bool through
 * RETURN_CHECK_RESULT. The class keeps no state between calls. Values take three forms:
 * multipliers centred on 100, amounts scaled by info.skilLevel, and fixed amounts marked _Fix. The
 * file's own comments read 95 as a 5% cut.
 */
using UnityEngine;

public class SkillScript
{
    /// <summary>
    /// Effect-type codes sent as the first argument of APPLY_EFFECT. The numbers are not
    /// contiguous, and the manager receives only the number. Changing one of these values therefore
    /// changes which effect every method using that field reports.
    /// </summary>
    int MODIFY_ATTACK = 0;
    int MODIFY_DAMAGE = 1;
    /// <summary>
    /// Most stats come as a pair: a multiplier code and an _ADD code one higher. The pairs are
    /// 50/51, 52/53, 54/55, 56/57, 58/59 and 60/61. Max HP (4/8) and HP (3/9) do not follow that
    /// pattern.
    /// </summary>
    int MODIFY_AVOID = 60;
    int MODIFY_AVOID_ADD = 61;
    /// <summary>
    /// Used only by the CalcBuff_COUNTER and CalcDEBuff_COUNTER methods. Their values sit above 100
    /// for buffs and below 100 for debuffs.
    /// </summary>
    int MODIFY_COUNTER_ATTACK = 5;
    int MODIFY_CRITICAL = 58;
    int MODIFY_CRITICAL_ADD = 59;
    /// <summary>
    /// Code 62 appears only in CalcBuff_CriticalDamage_100. That method sends 10000 rather than a
    /// value near 100.
    /// </summary>
    int MODIFY_CRITICALDAMAGE = 62;
    int MODIFY_MAX_HP = 4;
    int MODIFY_MAX_HP_ADD = 8;
    /// <summary>
    /// HP values are signed amounts around 0, not multipliers around 100. The CalcBuff_Heal methods
    /// send positive numbers and the CalcDEBuff_HP methods send negative ones.
    /// </summary>
    int MODIFY_HP = 3;
    int MODIFY_HP_ADD = 9;
    int MODIFY_MAGICAL_ATTACK = 54;
    int MODIFY_MAGICAL_ATTACK_ADD = 55;
    int MODIFY_MAGICAL_DEFENSE = 56;
    int MODIFY_MAGICAL_DEFENSE_ADD = 57;
    /// <summary>
    /// Move values are small signed step counts, from +1 up to +4 and from -1 down to -10, with no
    /// 100 baseline.
    /// </summary>
    int MODIFY_MOVE = 2;
    int MODIFY_PHYSICAL_ATTACK = 50;
    int MODIFY_PHYSICAL_ATTACK_ADD = 51;
    int MODIFY_PHYSICAL_DEFENSE = 52;
    int MODIFY_PHYSICAL_DEFENSE_ADD = 53;
    /// <summary>
    /// Despite the _ADD suffix, the Reduce methods use this code with multiplier-style values.
    /// CalcBuff_Reduce_N sends 100 - N and CalcDEBuff_Reduce_N sends 100 + N.
    /// </summary>
    int MODIFY_DAMAGE_ADD = 6;
    /// <summary>
    /// Only the CalcBuff_UnitTypeAdv methods use this code. They send values from 110 to 150.
    /// </summary>
    int MODIFY_UNIT_TYPE_ADVANTAGE = 7;
    
    /// <summary>
    /// Code for the special skills. With this code, the second argument to APPLY_EFFECT is a
    /// sub-code rather than an amount, and some sub-codes carry one extra value in paramList.
    /// </summary>
    int SPECIFIC_SKILL = 100;
    
    

    #region 액티브스킬 전용.

    /// <summary>
    /// The fixed active-damage multipliers run from 320 down to 60 in steps of 10. The parameter is
    /// typed object and never read, so any value, including null, is accepted.
    /// </summary>
    public void CalcActive_Damage_320(object info)
    {
        // 100 is what the CalcActive_Damage_ADD methods produce at level 0. Against that starting
        // point, 320 is 3.2 times as large.
        int value = 320;
        APPLY_EFFECT(MODIFY_DAMAGE, value);
    }

    /// <summary>
    /// Same as the method above but sends 310. Only the constant differs between these
    /// active-damage methods.
    /// </summary>
    public void CalcActive_Damage_310(object info)
    {
        int value = 310;
        APPLY_EFFECT(MODIFY_DAMAGE, value);
    }

    public void CalcActive_Damage_300(object info)
    {
        int value = 300;
        APPLY_EFFECT(MODIFY_DAMAGE, value);
    }

    public void CalcActive_Damage_290(object info)
    {
        int value = 290;
        APPLY_EFFECT(MODIFY_DAMAGE, value);
    }

    /// <summary>
    /// Sends 280 on code 1. Like its neighbours, it neither reads nor checks info.
    /// </summary>
    public void CalcActive_Damage_280(object info)
    {
        int value = 280;
        APPLY_EFFECT(MODIFY_DAMAGE, value);
    }

    public void CalcActive_Damage_270(object info)
    {
        int value = 270;
        APPLY_EFFECT(MODIFY_DAMAGE, value);
    }

    public void CalcActive_Damage_260(object info)
    {
        int value = 260;
        APPLY_EFFECT(MODIFY_DAMAGE, value);
    }

    public void CalcActive_Damage_250(object info)
    {
        int value = 250;
        APPLY_EFFECT(MODIFY_DAMAGE, value);
    }

    public void CalcActive_Damage_240(object info)
    {
        int value = 240;
        APPLY_EFFECT(MODIFY_DAMAGE, value);
    }

    public void CalcActive_Damage_230(object info)
    {
        int value = 230;
        APPLY_EFFECT(MODIFY_DAMAGE, value);
    }

    public void CalcActive_Damage_220(object info)
    {
        int value = 220;
        APPLY_EFFECT(MODIFY_DAMAGE, value);
    }

    public void CalcActive_Damage_210(object info)
    {
		int value = 210;
        APPLY_EFFECT(MODIFY_DAMAGE, value);
    }

    /// <summary>
    /// 200 is twice the level-0 value of the ADD variants.
    /// </summary>
    public void CalcActive_Damage_200(object info)
    {
        int value = 200;
        APPLY_EFFECT(MODIFY_DAMAGE, value);
    }

    public void CalcActive_Damage_190(object info)
    {
        int value = 190;
        APPLY_EFFECT(MODIFY_DAMAGE, value);
    }

    public void CalcActive_Damage_180(object info)
    {
        int value = 180;
        APPLY_EFFECT(MODIFY_DAMAGE, value);
    }

    public void CalcActive_Damage_170(object info)
    {
        int value = 170;
        APPLY_EFFECT(MODIFY_DAMAGE, value);
    }

    public void CalcActive_Damage_160(object info)
    {
        int value = 160;
        APPLY_EFFECT(MODIFY_DAMAGE, value);
    }

    public void CalcActive_Damage_150(object info)
    {
        int value = 150;
        APPLY_EFFECT(MODIFY_DAMAGE, value);
    }

    public void CalcActive_Damage_140(object info)
    {
        int value = 140;
        APPLY_EFFECT(MODIFY_DAMAGE, value);
    }

    public void CalcActive_Damage_130(object info)
    {
        int value = 130;
        APPLY_EFFECT(MODIFY_DAMAGE, value);
    }

    public void CalcActive_Damage_120(object info)
    {
        int value = 120;
        APPLY_EFFECT(MODIFY_DAMAGE, value);
    }

    public void CalcActive_Damage_110(object info)
    {
        int value = 110;
        APPLY_EFFECT(MODIFY_DAMAGE, value);
    }

    /// <summary>
    /// Sends exactly 100, the same value CalcActive_Damage_ADD_1 produces at skill level 0.
    /// </summary>
    public void CalcActive_Damage_100(object info)
    {
        int value = 100;
        APPLY_EFFECT(MODIFY_DAMAGE, value);
    }

    /// <summary>
    /// From here the fixed damage values drop below 100: 90, 80, 70 and 60.
    /// </summary>
    public void CalcActive_Damage_90(object info)
    {
        int value = 90;
        APPLY_EFFECT(MODIFY_DAMAGE, value);
    }

    public void CalcActive_Damage_80(object info)
    {
        int value = 80;
        APPLY_EFFECT(MODIFY_DAMAGE, value);
    }

    public void CalcActive_Damage_70(object info)
    {
        int value = 70;
        APPLY_EFFECT(MODIFY_DAMAGE, value);
    }

    /// <summary>
    /// 60 is the smallest fixed damage value in this region.
    /// </summary>
    public void CalcActive_Damage_60(object info)
    {
        int value = 60;
        APPLY_EFFECT(MODIFY_DAMAGE, value);
    }

    /// <summary>
    /// Level-scaled damage: 100 plus skilLevel times the suffix. info must be non-null, because
    /// reading skilLevel on null throws a NullReferenceException before APPLY_EFFECT is reached. No
    /// clamping is done, so a negative level gives a value below 100.
    /// </summary>
    public void CalcActive_Damage_ADD_1(SkillScriptInfo info)
    {
        // Example: skilLevel 20 gives 100 + 20 * 1 = 120. Level 0 gives 100.
        int value = 100 + info.skilLevel * 1;
        APPLY_EFFECT(MODIFY_DAMAGE, value);
    }

    /// <summary>
    /// Step of 2 per level. For example, skilLevel 10 gives 100 + 20 = 120.
    /// </summary>
    public void CalcActive_Damage_ADD_2(SkillScriptInfo info)
    {
        int value = 100 + info.skilLevel * 2;
        APPLY_EFFECT(MODIFY_DAMAGE, value);
    }

    /// <summary>
    /// Step of 3 per level. For example, skilLevel 10 gives 130.
    /// </summary>
    public void CalcActive_Damage_ADD_3(SkillScriptInfo info)
    {
        int value = 100 + info.skilLevel * 3;
        APPLY_EFFECT(MODIFY_DAMAGE, value);
    }

    /// <summary>
    /// Step of 4 per level. For example, skilLevel 10 gives 140.
    /// </summary>
    public void CalcActive_Damage_ADD_4(SkillScriptInfo info)
    {
        int value = 100 + info.skilLevel * 4;
        APPLY_EFFECT(MODIFY_DAMAGE, value);
    }

    /// <summary>
    /// Step of 5 per level, the steepest of the ADD variants. For example, skilLevel 10 gives 150.
    /// </summary>
    public void CalcActive_Damage_ADD_5(SkillScriptInfo info)
    {
        int value = 100 + info.skilLevel * 5;
        APPLY_EFFECT(MODIFY_DAMAGE, value);
    }

    #endregion


    #region 버프

    /// <summary>
    /// Attack multipliers on code 0. The name number equals the value sent. The set runs from 102
    /// to 150 with gaps, for example no 111, 116, 119 or 122. info is typed object and unused.
    /// </summary>
    public void CalcBuff_Attack_102(object info)
    {
        int value = 102;
        APPLY_EFFECT(MODIFY_ATTACK, value);
    }

    public void CalcBuff_Attack_103(object info)
    {
        int value = 103;
        APPLY_EFFECT(MODIFY_ATTACK, value);
    }

    public void CalcBuff_Attack_104(object info)
    {
        int value = 104;
        APPLY_EFFECT(MODIFY_ATTACK, value);
    }

    public void CalcBuff_Attack_105(object info)
    {
        int value = 105;
        APPLY_EFFECT(MODIFY_ATTACK, value);
    }

    public void CalcBuff_Attack_106(object info)
    {
        int value = 106;
        APPLY_EFFECT(MODIFY_ATTACK, value);
    }

    public void CalcBuff_Attack_107(object info)
    {
        int value = 107;
        APPLY_EFFECT(MODIFY_ATTACK, value);
    }

    public void CalcBuff_Attack_108(object info)
    {
        int value = 108;
        APPLY_EFFECT(MODIFY_ATTACK, value);
    }

    public void CalcBuff_Attack_109(object info)
    {
        int value = 109;
        APPLY_EFFECT(MODIFY_ATTACK, value);
    }

    /// <summary>
    /// Sends 110. The next method jumps to 112 because there is no 111 variant.
    /// </summary>
    public void CalcBuff_Attack_110(object info)
    {
        int value = 110;
        APPLY_EFFECT(MODIFY_ATTACK, value);
    }

    public void CalcBuff_Attack_112(object info)
    {
        int value = 112;
        APPLY_EFFECT(MODIFY_ATTACK, value);
    }

    public void CalcBuff_Attack_113(object info)
    {
        int value = 113;
        APPLY_EFFECT(MODIFY_ATTACK, value);
    }

    public void CalcBuff_Attack_114(object info)
    {
        int value = 114;
        APPLY_EFFECT(MODIFY_ATTACK, value);
    }

    public void CalcBuff_Attack_115(object info)
    {
        int value = 115;
        APPLY_EFFECT(MODIFY_ATTACK, value);
    }

    /// <summary>
    /// Sends 117. 116 is skipped in this family, though the magical and physical attack families
    /// have it.
    /// </summary>
    public void CalcBuff_Attack_117(object info)
    {
        int value = 117;
        APPLY_EFFECT(MODIFY_ATTACK, value);
    }

    public void CalcBuff_Attack_118(object info)
    {
        int value = 118;
        APPLY_EFFECT(MODIFY_ATTACK, value);
    }

    public void CalcBuff_Attack_120(object info)
    {
        int value = 120;
        APPLY_EFFECT(MODIFY_ATTACK, value);
    }

    public void CalcBuff_Attack_121(object info)
    {
        int value = 121;
        APPLY_EFFECT(MODIFY_ATTACK, value);
    }

    public void CalcBuff_Attack_124(object info)
    {
        int value = 124;
        APPLY_EFFECT(MODIFY_ATTACK, value);
    }

    public void CalcBuff_Attack_125(object info)
    {
        int value = 125;
        APPLY_EFFECT(MODIFY_ATTACK, value);
    }

    public void CalcBuff_Attack_127(object info)
    {
        int value = 127;
        APPLY_EFFECT(MODIFY_ATTACK, value);
    }

    public void CalcBuff_Attack_130(object info)
    {
        int value = 130;
        APPLY_EFFECT(MODIFY_ATTACK, value);
    }

    public void CalcBuff_Attack_133(object info)
    {
        int value = 133;
        APPLY_EFFECT(MODIFY_ATTACK, value);
    }

    public void CalcBuff_Attack_135(object info)
    {
        int value = 135;
        APPLY_EFFECT(MODIFY_ATTACK, value);
    }

    public void CalcBuff_Attack_140(object info)
    {
        int value = 140;
        APPLY_EFFECT(MODIFY_ATTACK, value);
    }

    public void CalcBuff_Attack_145(object info)
    {
        int value = 145;
        APPLY_EFFECT(MODIFY_ATTACK, value);
    }

    /// <summary>
    /// 150 is the highest attack multiplier here: a 50-point rise over the neutral 100.
    /// </summary>
    public void CalcBuff_Attack_150(object info)
    {
        int value = 150;
        APPLY_EFFECT(MODIFY_ATTACK, value);
    }

    /// <summary>
    /// For attack debuffs the name number is the cut, and the value sent is 100 minus that cut.
    /// </summary>
    public void CalcDEBuff_Attack_7(object info)
    {
        // 100 - 7 = 93.
        int value = 93;
        APPLY_EFFECT(MODIFY_ATTACK, value);
    }

    public void CalcDEBuff_Attack_10(object info)
    {
        int value = 90;
        APPLY_EFFECT(MODIFY_ATTACK, value);
    }

    public void CalcDEBuff_Attack_12(object info)
    {
        int value = 88;
        APPLY_EFFECT(MODIFY_ATTACK, value);
    }

    public void CalcDEBuff_Attack_15(object info)
    {
        int value = 85;
        APPLY_EFFECT(MODIFY_ATTACK, value);
    }

    /// <summary>
    /// 100 - 20 = 80.
    /// </summary>
    public void CalcDEBuff_Attack_20(object info)
    {
        int value = 80;
        APPLY_EFFECT(MODIFY_ATTACK, value);
    }

    public void CalcDEBuff_Attack_25(object info)
    {
        int value = 75;
        APPLY_EFFECT(MODIFY_ATTACK, value);
    }

    public void CalcDEBuff_Attack_30(object info)
    {
        int value = 70;
        APPLY_EFFECT(MODIFY_ATTACK, value);
    }

    public void CalcDEBuff_Attack_35(object info)
    {
        int value = 65;
        APPLY_EFFECT(MODIFY_ATTACK, value);
    }

    public void CalcDEBuff_Attack_40(object info)
    {
        int value = 60;
        APPLY_EFFECT(MODIFY_ATTACK, value);
    }

    public void CalcDEBuff_Attack_45(object info)
    {
        int value = 55;
        APPLY_EFFECT(MODIFY_ATTACK, value);
    }

    /// <summary>
    /// 100 - 50 = 50, so here the value happens to equal the name number.
    /// </summary>
    public void CalcDEBuff_Attack_50(object info)
    {
        int value = 50;
        APPLY_EFFECT(MODIFY_ATTACK, value);
    }

    /// <summary>
    /// Avoid multipliers on code 60. The parameter is typed SkillScriptInfo but never read, so a
    /// null argument does not throw.
    /// </summary>
    public void CalcBuff_Avoid_101(SkillScriptInfo info)
    {
        int value = 101;
        APPLY_EFFECT(MODIFY_AVOID, value);
    }

    /// <summary>
    /// Sends 102 on the avoid code. The buff values rise by one per method up to 120.
    /// </summary>
    public void CalcBuff_Avoid_102(SkillScriptInfo info)
    {
        int value = 102;
        APPLY_EFFECT(MODIFY_AVOID, value);
    }

    public void CalcBuff_Avoid_103(SkillScriptInfo info)
    {
        int value = 103;
        APPLY_EFFECT(MODIFY_AVOID, value);
    }

    public void CalcBuff_Avoid_104(SkillScriptInfo info)
    {
        int value = 104;
        APPLY_EFFECT(MODIFY_AVOID, value);
    }

    public void CalcBuff_Avoid_105(SkillScriptInfo info)
    {
        int value = 105;
        APPLY_EFFECT(MODIFY_AVOID, value);
    }

    public void CalcBuff_Avoid_106(SkillScriptInfo info)
    {
        int value = 106;
        APPLY_EFFECT(MODIFY_AVOID, value);
    }

    public void CalcBuff_Avoid_107(SkillScriptInfo info)
    {
        int value = 107;
        APPLY_EFFECT(MODIFY_AVOID, value);
    }

    public void CalcBuff_Avoid_108(SkillScriptInfo info)
    {
        int value = 108;
        APPLY_EFFECT(MODIFY_AVOID, value);
    }

    public void CalcBuff_Avoid_109(SkillScriptInfo info)
    {
        int value = 109;
        APPLY_EFFECT(MODIFY_AVOID, value);
    }

    public void CalcBuff_Avoid_110(SkillScriptInfo info)
    {
        int value = 110;
        APPLY_EFFECT(MODIFY_AVOID, value);
    }

    public void CalcBuff_Avoid_111(SkillScriptInfo info)
    {
        int value = 111;
        APPLY_EFFECT(MODIFY_AVOID, value);
    }

    public void CalcBuff_Avoid_112(SkillScriptInfo info)
    {
        int value = 112;
        APPLY_EFFECT(MODIFY_AVOID, value);
    }

    public void CalcBuff_Avoid_113(SkillScriptInfo info)
    {
        int value = 113;
        APPLY_EFFECT(MODIFY_AVOID, value);
    }

    public void CalcBuff_Avoid_114(SkillScriptInfo info)
    {
        int value = 114;
        APPLY_EFFECT(MODIFY_AVOID, value);
    }

    public void CalcBuff_Avoid_115(SkillScriptInfo info)
    {
        int value = 115;
        APPLY_EFFECT(MODIFY_AVOID, value);
    }

    public void CalcBuff_Avoid_116(SkillScriptInfo info)
    {
        int value = 116;
        APPLY_EFFECT(MODIFY_AVOID, value);
    }

    public void CalcBuff_Avoid_117(SkillScriptInfo info)
    {
        int value = 117;
        APPLY_EFFECT(MODIFY_AVOID, value);
    }

    public void CalcBuff_Avoid_118(SkillScriptInfo info)
    {
        int value = 118;
        APPLY_EFFECT(MODIFY_AVOID, value);
    }

    public void CalcBuff_Avoid_119(SkillScriptInfo info)
    {
        int value = 119;
        APPLY_EFFECT(MODIFY_AVOID, value);
    }

    /// <summary>
    /// 120 ends the one-step run. The next two methods send 130 and then 123, and their order in
    /// the file has no effect.
    /// </summary>
    public void CalcBuff_Avoid_120(SkillScriptInfo info)
    {
        int value = 120;
        APPLY_EFFECT(MODIFY_AVOID, value);
    }

    /// <summary>
    /// Sends 130, the highest avoid multiplier.
    /// </summary>
    public void CalcBuff_Avoid_130(SkillScriptInfo info)
    {
        int value = 130;
        APPLY_EFFECT(MODIFY_AVOID, value);
    }

    public void CalcBuff_Avoid_123(SkillScriptInfo info)
    {
        int value = 123;
        APPLY_EFFECT(MODIFY_AVOID, value);
    }

    /// <summary>
    /// Sends 100, the neutral point of this scale, so despite the DEBuff prefix it forwards no
    /// change in multiplier terms.
    /// </summary>
    public void CalcDEBuff_Avoid_0(SkillScriptInfo info)
    {
        int value = 100;
        APPLY_EFFECT(MODIFY_AVOID, value);
    }

    /// <summary>
    /// 100 - 5 = 95. The avoid debuffs continue in steps of 5 down to 5.
    /// </summary>
    public void CalcDEBuff_Avoid_5(SkillScriptInfo info)
    {
        int value = 95;
        APPLY_EFFECT(MODIFY_AVOID, value);
    }

    public void CalcDEBuff_Avoid_10(SkillScriptInfo info)
    {
        int value = 90;
        APPLY_EFFECT(MODIFY_AVOID, value);
    }

    public void CalcDEBuff_Avoid_15(SkillScriptInfo info)
    {
        int value = 85;
        APPLY_EFFECT(MODIFY_AVOID, value);
    }

    public void CalcDEBuff_Avoid_20(SkillScriptInfo info)
    {
        int value = 80;
        APPLY_EFFECT(MODIFY_AVOID, value);
    }

    public void CalcDEBuff_Avoid_25(SkillScriptInfo info)
    {
        int value = 75;
        APPLY_EFFECT(MODIFY_AVOID, value);
    }

    public void CalcDEBuff_Avoid_30(SkillScriptInfo info)
    {
        int value = 70;
        APPLY_EFFECT(MODIFY_AVOID, value);
    }

    public void CalcDEBuff_Avoid_35(SkillScriptInfo info)
    {
        int value = 65;
        APPLY_EFFECT(MODIFY_AVOID, value);
    }

    public void CalcDEBuff_Avoid_40(SkillScriptInfo info)
    {
        int value = 60;
        APPLY_EFFECT(MODIFY_AVOID, value);
    }

    public void CalcDEBuff_Avoid_45(SkillScriptInfo info)
    {
        int value = 55;
        APPLY_EFFECT(MODIFY_AVOID, value);
    }

    /// <summary>
    /// 100 - 50 = 50.
    /// </summary>
    public void CalcDEBuff_Avoid_50(SkillScriptInfo info)
    {
        int value = 50;
        APPLY_EFFECT(MODIFY_AVOID, value);
    }

    public void CalcDEBuff_Avoid_55(SkillScriptInfo info)
    {
        int value = 45;
        APPLY_EFFECT(MODIFY_AVOID, value);
    }

    public void CalcDEBuff_Avoid_60(SkillScriptInfo info)
    {
        int value = 40;
        APPLY_EFFECT(MODIFY_AVOID, value);
    }

    public void CalcDEBuff_Avoid_65(SkillScriptInfo info)
    {
        int value = 35;
        APPLY_EFFECT(MODIFY_AVOID, value);
    }

    public void CalcDEBuff_Avoid_70(SkillScriptInfo info)
    {
        int value = 30;
        APPLY_EFFECT(MODIFY_AVOID, value);
    }

    public void CalcDEBuff_Avoid_75(SkillScriptInfo info)
    {
        int value = 25;
        APPLY_EFFECT(MODIFY_AVOID, value);
    }

    public void CalcDEBuff_Avoid_80(SkillScriptInfo info)
    {
        int value = 20;
        APPLY_EFFECT(MODIFY_AVOID, value);
    }

    public void CalcDEBuff_Avoid_85(SkillScriptInfo info)
    {
        int value = 15;
        APPLY_EFFECT(MODIFY_AVOID, value);
    }

    public void CalcDEBuff_Avoid_90(SkillScriptInfo info)
    {
        int value = 10;
        APPLY_EFFECT(MODIFY_AVOID, value);
    }

    public void CalcDEBuff_Avoid_95(SkillScriptInfo info)
    {
        int value = 5;
        APPLY_EFFECT(MODIFY_AVOID, value);
    }

    /// <summary>
    /// 100 - 99 = 1, the smallest non-zero avoid multiplier.
    /// </summary>
    public void CalcDEBuff_Avoid_99(SkillScriptInfo info)
    {
        int value = 1;
        APPLY_EFFECT(MODIFY_AVOID, value);
    }

    /// <summary>
    /// 100 - 100 = 0. No avoid debuff sends a value below 0.
    /// </summary>
    public void CalcDEBuff_Avoid_100(SkillScriptInfo info)
    {
        int value = 0;
        APPLY_EFFECT(MODIFY_AVOID, value);
    }

    /// <summary>
    /// Additive avoid on code 61: skilLevel times the suffix, with no base. Level 0 sends 0, and
    /// info must be non-null.
    /// </summary>
    public void CalcBuff_Avoid_Add_1(SkillScriptInfo info)
    {
        // Example: skilLevel 7 gives 7.
        int value = info.skilLevel * 1;
        APPLY_EFFECT(MODIFY_AVOID_ADD, value);
    }

    public void CalcBuff_Avoid_Add_2(SkillScriptInfo info)
    {
        int value = info.skilLevel * 2;
        APPLY_EFFECT(MODIFY_AVOID_ADD, value);
    }

    public void CalcBuff_Avoid_Add_3(SkillScriptInfo info)
    {
        int value = info.skilLevel * 3;
        APPLY_EFFECT(MODIFY_AVOID_ADD, value);
    }

    public void CalcBuff_Avoid_Add_5(SkillScriptInfo info)
    {
        int value = info.skilLevel * 5;
        APPLY_EFFECT(MODIFY_AVOID_ADD, value);
    }

    /// <summary>
    /// Example: skilLevel 5 gives 5 * 8 = 40.
    /// </summary>
    public void CalcBuff_Avoid_Add_8(SkillScriptInfo info)
    {
        int value = info.skilLevel * 8;
        APPLY_EFFECT(MODIFY_AVOID_ADD, value);
    }

    public void CalcBuff_Avoid_Add_10(SkillScriptInfo info)
    {
        int value = info.skilLevel * 10;
        APPLY_EFFECT(MODIFY_AVOID_ADD, value);
    }

    public void CalcBuff_Avoid_Add_13(SkillScriptInfo info)
    {
        int value = info.skilLevel * 13;
        APPLY_EFFECT(MODIFY_AVOID_ADD, value);
    }

    public void CalcBuff_Avoid_Add_25(SkillScriptInfo info)
    {
        int value = info.skilLevel * 25;
        APPLY_EFFECT(MODIFY_AVOID_ADD, value);
    }

    /// <summary>
    /// Example: skilLevel 3 gives 111.
    /// </summary>
    public void CalcBuff_Avoid_Add_37(SkillScriptInfo info)
    {
        int value = info.skilLevel * 37;
        APPLY_EFFECT(MODIFY_AVOID_ADD, value);
    }

    /// <summary>
    /// Negative factor, so the amount falls as the level rises. Example: skilLevel 2 gives -100. A
    /// negative level would flip the sign to positive.
    /// </summary>
    public void CalcDEBuff_Avoid_Add_50(SkillScriptInfo info)
    {
        int value = info.skilLevel * -50;
        APPLY_EFFECT(MODIFY_AVOID_ADD, value);
    }

    /// <summary>
    /// Example: skilLevel 2 gives -148.
    /// </summary>
    public void CalcDEBuff_Avoid_Add_74(SkillScriptInfo info)
    {
        int value = info.skilLevel * -74;
        APPLY_EFFECT(MODIFY_AVOID_ADD, value);
    }

    /// <summary>
    /// _Fix variants ignore the level and always send their constant. These run from 7 to 25 in
    /// steps of 2.
    /// </summary>
    public void CalcBuff_Avoid_Add_7_Fix(SkillScriptInfo info)
    {
        int value = 7;
        APPLY_EFFECT(MODIFY_AVOID_ADD, value);
    }

    public void CalcBuff_Avoid_Add_9_Fix(SkillScriptInfo info)
    {
        int value = 9;
        APPLY_EFFECT(MODIFY_AVOID_ADD, value);
    }

    public void CalcBuff_Avoid_Add_11_Fix(SkillScriptInfo info)
    {
        int value = 11;
        APPLY_EFFECT(MODIFY_AVOID_ADD, value);
    }

    public void CalcBuff_Avoid_Add_13_Fix(SkillScriptInfo info)
    {
        int value = 13;
        APPLY_EFFECT(MODIFY_AVOID_ADD, value);
    }

    public void CalcBuff_Avoid_Add_15_Fix(SkillScriptInfo info)
    {
        int value = 15;
        APPLY_EFFECT(MODIFY_AVOID_ADD, value);
    }

    public void CalcBuff_Avoid_Add_17_Fix(SkillScriptInfo info)
    {
        int value = 17;
        APPLY_EFFECT(MODIFY_AVOID_ADD, value);
    }

    public void CalcBuff_Avoid_Add_19_Fix(SkillScriptInfo info)
    {
        int value = 19;
        APPLY_EFFECT(MODIFY_AVOID_ADD, value);
    }

    public void CalcBuff_Avoid_Add_21_Fix(SkillScriptInfo info)
    {
        int value = 21;
        APPLY_EFFECT(MODIFY_AVOID_ADD, value);
    }

    public void CalcBuff_Avoid_Add_23_Fix(SkillScriptInfo info)
    {
        int value = 23;
        APPLY_EFFECT(MODIFY_AVOID_ADD, value);
    }

    public void CalcBuff_Avoid_Add_25_Fix(SkillScriptInfo info)
    {
        int value = 25;
        APPLY_EFFECT(MODIFY_AVOID_ADD, value);
    }

    /// <summary>
    /// Base plus scaling: 1 + skilLevel. Level 0 gives 1 and level 9 gives 10.
    /// </summary>
    public void CalcBuff_Avoid_Base_Add_1(SkillScriptInfo info)
    {
        int value = 1 + info.skilLevel * 1;
        APPLY_EFFECT(MODIFY_AVOID_ADD, value);
    }

    /// <summary>
    /// 1 + 2 * skilLevel. Level 9 gives 19, and level 0 still gives the base of 1.
    /// </summary>
    public void CalcBuff_Avoid_Base_Add_2(SkillScriptInfo info)
    {
        int value = 1 + info.skilLevel * 2;
        APPLY_EFFECT(MODIFY_AVOID_ADD, value);
    }

    /// <summary>
    /// Counter-attack multipliers on code 5, listed from 300 down to 108. The name number equals
    /// the value sent, and info is unused.
    /// </summary>
    public void CalcBuff_COUNTER_300(object info)
    {
        int value = 300;
        APPLY_EFFECT(MODIFY_COUNTER_ATTACK, value);
    }

    public void CalcBuff_COUNTER_250(object info)
    {
        int value = 250;
        APPLY_EFFECT(MODIFY_COUNTER_ATTACK, value);
    }

    public void CalcBuff_COUNTER_240(object info)
    {
        int value = 240;
        APPLY_EFFECT(MODIFY_COUNTER_ATTACK, value);
    }

    public void CalcBuff_COUNTER_230(object info)
    {
        int value = 230;
        APPLY_EFFECT(MODIFY_COUNTER_ATTACK, value);
    }

    public void CalcBuff_COUNTER_220(object info)
    {
        int value = 220;
        APPLY_EFFECT(MODIFY_COUNTER_ATTACK, value);
    }

    public void CalcBuff_COUNTER_210(object info)
    {
        int value = 210;
        APPLY_EFFECT(MODIFY_COUNTER_ATTACK, value);
    }

    public void CalcBuff_COUNTER_200(object info)
    {
        int value = 200;
        APPLY_EFFECT(MODIFY_COUNTER_ATTACK, value);
    }

    public void CalcBuff_COUNTER_190(object info)
    {
        int value = 190;
        APPLY_EFFECT(MODIFY_COUNTER_ATTACK, value);
    }

    public void CalcBuff_COUNTER_180(object info)
    {
        int value = 180;
        APPLY_EFFECT(MODIFY_COUNTER_ATTACK, value);
    }

    public void CalcBuff_COUNTER_170(object info)
    {
        int value = 170;
        APPLY_EFFECT(MODIFY_COUNTER_ATTACK, value);
    }

    public void CalcBuff_COUNTER_160(object info)
    {
        int value = 160;
        APPLY_EFFECT(MODIFY_COUNTER_ATTACK, value);
    }

    public void CalcBuff_COUNTER_150(object info)
    {
        int value = 150;
        APPLY_EFFECT(MODIFY_COUNTER_ATTACK, value);
    }

    public void CalcBuff_COUNTER_145(object info)
    {
        int value = 145;
        APPLY_EFFECT(MODIFY_COUNTER_ATTACK, value);
    }

    public void CalcBuff_COUNTER_140(object info)
    {
        int value = 140;
        APPLY_EFFECT(MODIFY_COUNTER_ATTACK, value);
    }

    public void CalcBuff_COUNTER_135(object info)
    {
        int value = 135;
        APPLY_EFFECT(MODIFY_COUNTER_ATTACK, value);
    }

    /// <summary>
    /// 134 is the only counter value here that is neither a multiple of 5 nor inside the dense
    /// 108-123 run.
    /// </summary>
    public void CalcBuff_COUNTER_134(object info)
    {
        int value = 134;
        APPLY_EFFECT(MODIFY_COUNTER_ATTACK, value);
    }

    public void CalcBuff_COUNTER_130(object info)
    {
        int value = 130;
        APPLY_EFFECT(MODIFY_COUNTER_ATTACK, value);
    }

    public void CalcBuff_COUNTER_128(object info)
    {
        int value = 128;
        APPLY_EFFECT(MODIFY_COUNTER_ATTACK, value);
    }

    public void CalcBuff_COUNTER_125(object info)
    {
        int value = 125;
        APPLY_EFFECT(MODIFY_COUNTER_ATTACK, value);
    }

    public void CalcBuff_COUNTER_123(object info)
    {
        int value = 123;
        APPLY_EFFECT(MODIFY_COUNTER_ATTACK, value);
    }

    public void CalcBuff_COUNTER_120(object info)
    {
        int value = 120;
        APPLY_EFFECT(MODIFY_COUNTER_ATTACK, value);
    }

    public void CalcBuff_COUNTER_119(object info)
    {
        int value = 119;
        APPLY_EFFECT(MODIFY_COUNTER_ATTACK, value);
    }

    public void CalcBuff_COUNTER_117(object info)
    {
        int value = 117;
        APPLY_EFFECT(MODIFY_COUNTER_ATTACK, value);
    }

    public void CalcBuff_COUNTER_115(object info)
    {
        int value = 115;
        APPLY_EFFECT(MODIFY_COUNTER_ATTACK, value);
    }

    public void CalcBuff_COUNTER_113(object info)
    {
        int value = 113;
        APPLY_EFFECT(MODIFY_COUNTER_ATTACK, value);
    }

    public void CalcBuff_COUNTER_112(object info)
    {
        int value = 112;
        APPLY_EFFECT(MODIFY_COUNTER_ATTACK, value);
    }

    /// <summary>
    /// The low end, 108 to 113, moves in single steps except for the missing 114.
    /// </summary>
    public void CalcBuff_COUNTER_111(object info)
    {
        int value = 111;
        APPLY_EFFECT(MODIFY_COUNTER_ATTACK, value);
    }

    public void CalcBuff_COUNTER_110(object info)
    {
        int value = 110;
        APPLY_EFFECT(MODIFY_COUNTER_ATTACK, value);
    }

    public void CalcBuff_COUNTER_109(object info)
    {
        int value = 109;
        APPLY_EFFECT(MODIFY_COUNTER_ATTACK, value);
    }

    public void CalcBuff_COUNTER_108(object info)
    {
        int value = 108;
        APPLY_EFFECT(MODIFY_COUNTER_ATTACK, value);
    }

    /// <summary>
    /// Counter debuffs send 100 minus the name number. Here 100 - 5 = 95.
    /// </summary>
    public void CalcDEBuff_COUNTER_5(object info)
    {
        int value = 95;
        APPLY_EFFECT(MODIFY_COUNTER_ATTACK, value);
    }

    /// <summary>
    /// 100 - 8 = 92.
    /// </summary>
    public void CalcDEBuff_COUNTER_8(object info)
    {
        int value = 92;
        APPLY_EFFECT(MODIFY_COUNTER_ATTACK, value);
    }

    public void CalcDEBuff_COUNTER_10(object info)
    {
        int value = 90;
        APPLY_EFFECT(MODIFY_COUNTER_ATTACK, value);
    }

    public void CalcDEBuff_COUNTER_15(object info)
    {
        int value = 85;
        APPLY_EFFECT(MODIFY_COUNTER_ATTACK, value);
    }

    public void CalcDEBuff_COUNTER_20(object info)
    {
        int value = 80;
        APPLY_EFFECT(MODIFY_COUNTER_ATTACK, value);
    }

    public void CalcDEBuff_COUNTER_25(object info)
    {
        int value = 75;
        APPLY_EFFECT(MODIFY_COUNTER_ATTACK, value);
    }

    public void CalcDEBuff_COUNTER_30(object info)
    {
        int value = 70;
        APPLY_EFFECT(MODIFY_COUNTER_ATTACK, value);
    }

    public void CalcDEBuff_COUNTER_35(object info)
    {
        int value = 65;
        APPLY_EFFECT(MODIFY_COUNTER_ATTACK, value);
    }

    public void CalcDEBuff_COUNTER_40(object info)
    {
        int value = 60;
        APPLY_EFFECT(MODIFY_COUNTER_ATTACK, value);
    }

    public void CalcDEBuff_COUNTER_45(object info)
    {
        int value = 55;
        APPLY_EFFECT(MODIFY_COUNTER_ATTACK, value);
    }

    /// <summary>
    /// 100 - 50 = 50, the deepest counter cut in this set.
    /// </summary>
    public void CalcDEBuff_COUNTER_50(object info)
    {
        int value = 50;
        APPLY_EFFECT(MODIFY_COUNTER_ATTACK, value);
    }

    /// <summary>
    /// Critical multipliers on code 58. From 101 to 120 they rise one per method, then come 123,
    /// 125, 130 and 200. info is not read.
    /// </summary>
    public void CalcBuff_Critical_101(SkillScriptInfo info)
    {
        int value = 101;
        APPLY_EFFECT(MODIFY_CRITICAL, value);
    }

    public void CalcBuff_Critical_102(SkillScriptInfo info)
    {
        int value = 102;
        APPLY_EFFECT(MODIFY_CRITICAL, value);
    }

    public void CalcBuff_Critical_103(SkillScriptInfo info)
    {
        int value = 103;
        APPLY_EFFECT(MODIFY_CRITICAL, value);
    }

    public void CalcBuff_Critical_104(SkillScriptInfo info)
    {
        int value = 104;
        APPLY_EFFECT(MODIFY_CRITICAL, value);
    }

    public void CalcBuff_Critical_105(SkillScriptInfo info)
    {
        int value = 105;
        APPLY_EFFECT(MODIFY_CRITICAL, value);
    }

    public void CalcBuff_Critical_106(SkillScriptInfo info)
    {
        int value = 106;
        APPLY_EFFECT(MODIFY_CRITICAL, value);
    }

    public void CalcBuff_Critical_107(SkillScriptInfo info)
    {
        int value = 107;
        APPLY_EFFECT(MODIFY_CRITICAL, value);
    }

    public void CalcBuff_Critical_108(SkillScriptInfo info)
    {
        int value = 108;
        APPLY_EFFECT(MODIFY_CRITICAL, value);
    }

    public void CalcBuff_Critical_109(SkillScriptInfo info)
    {
        int value = 109;
        APPLY_EFFECT(MODIFY_CRITICAL, value);
    }

    public void CalcBuff_Critical_110(SkillScriptInfo info)
    {
        int value = 110;
        APPLY_EFFECT(MODIFY_CRITICAL, value);
    }

    public void CalcBuff_Critical_111(SkillScriptInfo info)
    {
        int value = 111;
        APPLY_EFFECT(MODIFY_CRITICAL, value);
    }

    public void CalcBuff_Critical_112(SkillScriptInfo info)
    {
        int value = 112;
        APPLY_EFFECT(MODIFY_CRITICAL, value);
    }

    public void CalcBuff_Critical_113(SkillScriptInfo info)
    {
        int value = 113;
        APPLY_EFFECT(MODIFY_CRITICAL, value);
    }

    public void CalcBuff_Critical_114(SkillScriptInfo info)
    {
        int value = 114;
        APPLY_EFFECT(MODIFY_CRITICAL, value);
    }

    public void CalcBuff_Critical_115(SkillScriptInfo info)
    {
        int value = 115;
        APPLY_EFFECT(MODIFY_CRITICAL, value);
    }

    public void CalcBuff_Critical_116(SkillScriptInfo info)
    {
        int value = 116;
        APPLY_EFFECT(MODIFY_CRITICAL, value);
    }

    public void CalcBuff_Critical_117(SkillScriptInfo info)
    {
        int value = 117;
        APPLY_EFFECT(MODIFY_CRITICAL, value);
    }

    public void CalcBuff_Critical_118(SkillScriptInfo info)
    {
        int value = 118;
        APPLY_EFFECT(MODIFY_CRITICAL, value);
    }

    public void CalcBuff_Critical_119(SkillScriptInfo info)
    {
        int value = 119;
        APPLY_EFFECT(MODIFY_CRITICAL, value);
    }

    public void CalcBuff_Critical_120(SkillScriptInfo info)
    {
        int value = 120;
        APPLY_EFFECT(MODIFY_CRITICAL, value);
    }

    public void CalcBuff_Critical_123(SkillScriptInfo info)
    {
        int value = 123;
        APPLY_EFFECT(MODIFY_CRITICAL, value);
    }

    public void CalcBuff_Critical_125(SkillScriptInfo info)
    {
        int value = 125;
        APPLY_EFFECT(MODIFY_CRITICAL, value);
    }

    public void CalcBuff_Critical_130(SkillScriptInfo info)
    {
        int value = 130;
        APPLY_EFFECT(MODIFY_CRITICAL, value);
    }

    /// <summary>
    /// 200 doubles the neutral 100, the largest critical multiplier.
    /// </summary>
    public void CalcBuff_Critical_200(SkillScriptInfo info)
    {
        int value = 200;
        APPLY_EFFECT(MODIFY_CRITICAL, value);
    }

    /// <summary>
    /// Critical debuffs send 100 minus the name number, in steps of 5, then 99 and 100.
    /// </summary>
    public void CalcDEBuff_Critical_5(SkillScriptInfo info)
    {
        int value = 95;
        APPLY_EFFECT(MODIFY_CRITICAL, value);
    }

    public void CalcDEBuff_Critical_10(SkillScriptInfo info)
    {
        int value = 90;
        APPLY_EFFECT(MODIFY_CRITICAL, value);
    }

    public void CalcDEBuff_Critical_15(SkillScriptInfo info)
    {
        int value = 85;
        APPLY_EFFECT(MODIFY_CRITICAL, value);
    }

    public void CalcDEBuff_Critical_20(SkillScriptInfo info)
    {
        int value = 80;
        APPLY_EFFECT(MODIFY_CRITICAL, value);
    }

    public void CalcDEBuff_Critical_25(SkillScriptInfo info)
    {
        int value = 75;
        APPLY_EFFECT(MODIFY_CRITICAL, value);
    }

    public void CalcDEBuff_Critical_30(SkillScriptInfo info)
    {
        int value = 70;
        APPLY_EFFECT(MODIFY_CRITICAL, value);
    }

    public void CalcDEBuff_Critical_35(SkillScriptInfo info)
    {
        int value = 65;
        APPLY_EFFECT(MODIFY_CRITICAL, value);
    }

    public void CalcDEBuff_Critical_40(SkillScriptInfo info)
    {
        int value = 60;
        APPLY_EFFECT(MODIFY_CRITICAL, value);
    }

    public void CalcDEBuff_Critical_45(SkillScriptInfo info)
    {
        int value = 55;
        APPLY_EFFECT(MODIFY_CRITICAL, value);
    }

    /// <summary>
    /// 100 - 50 = 50.
    /// </summary>
    public void CalcDEBuff_Critical_50(SkillScriptInfo info)
    {
        int value = 50;
        APPLY_EFFECT(MODIFY_CRITICAL, value);
    }

    public void CalcDEBuff_Critical_55(SkillScriptInfo info)
    {
        int value = 45;
        APPLY_EFFECT(MODIFY_CRITICAL, value);
    }

    public void CalcDEBuff_Critical_60(SkillScriptInfo info)
    {
        int value = 40;
        APPLY_EFFECT(MODIFY_CRITICAL, value);
    }

    public void CalcDEBuff_Critical_65(SkillScriptInfo info)
    {
        int value = 35;
        APPLY_EFFECT(MODIFY_CRITICAL, value);
    }

    public void CalcDEBuff_Critical_70(SkillScriptInfo info)
    {
        int value = 30;
        APPLY_EFFECT(MODIFY_CRITICAL, value);
    }

    public void CalcDEBuff_Critical_75(SkillScriptInfo info)
    {
        int value = 25;
        APPLY_EFFECT(MODIFY_CRITICAL, value);
    }

    public void CalcDEBuff_Critical_80(SkillScriptInfo info)
    {
        int value = 20;
        APPLY_EFFECT(MODIFY_CRITICAL, value);
    }

    public void CalcDEBuff_Critical_85(SkillScriptInfo info)
    {
        int value = 15;
        APPLY_EFFECT(MODIFY_CRITICAL, value);
    }

    public void CalcDEBuff_Critical_90(SkillScriptInfo info)
    {
        int value = 10;
        APPLY_EFFECT(MODIFY_CRITICAL, value);
    }

    public void CalcDEBuff_Critical_95(SkillScriptInfo info)
    {
        int value = 5;
        APPLY_EFFECT(MODIFY_CRITICAL, value);
    }

    /// <summary>
    /// 100 - 99 = 1.
    /// </summary>
    public void CalcDEBuff_Critical_99(SkillScriptInfo info)
    {
        int value = 1;
        APPLY_EFFECT(MODIFY_CRITICAL, value);
    }

    /// <summary>
    /// 100 - 100 = 0, the floor of this family.
    /// </summary>
    public void CalcDEBuff_Critical_100(SkillScriptInfo info)
    {
        int value = 0;
        APPLY_EFFECT(MODIFY_CRITICAL, value);
    }

    /// <summary>
    /// Additive critical on code 59: skilLevel times the suffix. Level 0 gives 0, and a null info
    /// throws.
    /// </summary>
    public void CalcBuff_Critical_Add_1(SkillScriptInfo info)
    {
        int value = info.skilLevel * 1;
        APPLY_EFFECT(MODIFY_CRITICAL_ADD, value);
    }

    public void CalcBuff_Critical_Add_2(SkillScriptInfo info)
    {
        int value = info.skilLevel * 2;
        APPLY_EFFECT(MODIFY_CRITICAL_ADD, value);
    }

    public void CalcBuff_Critical_Add_3(SkillScriptInfo info)
    {
        int value = info.skilLevel * 3;
        APPLY_EFFECT(MODIFY_CRITICAL_ADD, value);
    }

    public void CalcBuff_Critical_Add_4(SkillScriptInfo info)
    {
        int value = info.skilLevel * 4;
        APPLY_EFFECT(MODIFY_CRITICAL_ADD, value);
    }

    /// <summary>
    /// Example: skilLevel 4 gives 32.
    /// </summary>
    public void CalcBuff_Critical_Add_8(SkillScriptInfo info)
    {
        int value = info.skilLevel * 8;
        APPLY_EFFECT(MODIFY_CRITICAL_ADD, value);
    }

    public void CalcBuff_Critical_Add_9(SkillScriptInfo info)
    {
        int value = info.skilLevel * 9;
        APPLY_EFFECT(MODIFY_CRITICAL_ADD, value);
    }

    public void CalcBuff_Critical_Add_14(SkillScriptInfo info)
    {
        int value = info.skilLevel * 14;
        APPLY_EFFECT(MODIFY_CRITICAL_ADD, value);
    }

    public void CalcBuff_Critical_Add_16(SkillScriptInfo info)
    {
        int value = info.skilLevel * 16;
        APPLY_EFFECT(MODIFY_CRITICAL_ADD, value);
    }

    public void CalcBuff_Critical_Add_28(SkillScriptInfo info)
    {
        int value = info.skilLevel * 28;
        APPLY_EFFECT(MODIFY_CRITICAL_ADD, value);
    }

    /// <summary>
    /// Example: skilLevel 3 gives 126.
    /// </summary>
    public void CalcBuff_Critical_Add_42(SkillScriptInfo info)
    {
        int value = info.skilLevel * 42;
        APPLY_EFFECT(MODIFY_CRITICAL_ADD, value);
    }

    /// <summary>
    /// Negative factor. Example: skilLevel 3 gives -168.
    /// </summary>
    public void CalcDEBuff_Critical_Add_56(SkillScriptInfo info)
    {
        int value = info.skilLevel * -56;
        APPLY_EFFECT(MODIFY_CRITICAL_ADD, value);
    }

    /// <summary>
    /// Example: skilLevel 3 gives -252.
    /// </summary>
    public void CalcDEBuff_Critical_Add_84(SkillScriptInfo info)
    {
        int value = info.skilLevel * -84;
        APPLY_EFFECT(MODIFY_CRITICAL_ADD, value);
    }

    /// <summary>
    /// Fixed critical additions from 11 to 38 in steps of 3. The level is ignored.
    /// </summary>
    public void CalcBuff_Critical_Add_11_Fix(SkillScriptInfo info)
    {
        int value = 11;
        APPLY_EFFECT(MODIFY_CRITICAL_ADD, value);
    }

    public void CalcBuff_Critical_Add_14_Fix(SkillScriptInfo info)
    {
        int value = 14;
        APPLY_EFFECT(MODIFY_CRITICAL_ADD, value);
    }

    public void CalcBuff_Critical_Add_17_Fix(SkillScriptInfo info)
    {
        int value = 17;
        APPLY_EFFECT(MODIFY_CRITICAL_ADD, value);
    }

    public void CalcBuff_Critical_Add_20_Fix(SkillScriptInfo info)
    {
        int value = 20;
        APPLY_EFFECT(MODIFY_CRITICAL_ADD, value);
    }

    public void CalcBuff_Critical_Add_23_Fix(SkillScriptInfo info)
    {
        int value = 23;
        APPLY_EFFECT(MODIFY_CRITICAL_ADD, value);
    }

    public void CalcBuff_Critical_Add_26_Fix(SkillScriptInfo info)
    {
        int value = 26;
        APPLY_EFFECT(MODIFY_CRITICAL_ADD, value);
    }

    public void CalcBuff_Critical_Add_29_Fix(SkillScriptInfo info)
    {
        int value = 29;
        APPLY_EFFECT(MODIFY_CRITICAL_ADD, value);
    }

    public void CalcBuff_Critical_Add_32_Fix(SkillScriptInfo info)
    {
        int value = 32;
        APPLY_EFFECT(MODIFY_CRITICAL_ADD, value);
    }

    public void CalcBuff_Critical_Add_35_Fix(SkillScriptInfo info)
    {
        int value = 35;
        APPLY_EFFECT(MODIFY_CRITICAL_ADD, value);
    }

    public void CalcBuff_Critical_Add_38_Fix(SkillScriptInfo info)
    {
        int value = 38;
        APPLY_EFFECT(MODIFY_CRITICAL_ADD, value);
    }

    /// <summary>
    /// 1 + skilLevel. Example: level 4 gives 5.
    /// </summary>
    public void CalcBuff_Critical_Base_Add_1(SkillScriptInfo info)
    {
        int value = 1 + info.skilLevel * 1;
        APPLY_EFFECT(MODIFY_CRITICAL_ADD, value);
    }

    /// <summary>
    /// 1 + 2 * skilLevel. Example: level 4 gives 9.
    /// </summary>
    public void CalcBuff_Critical_Base_Add_2(SkillScriptInfo info)
    {
        int value = 1 + info.skilLevel * 2;
        APPLY_EFFECT(MODIFY_CRITICAL_ADD, value);
    }

    /// <summary>
    /// The only sender on code 62. The value is 100 times the name number, on a different scale
    /// from the multipliers near 100.
    /// </summary>
    public void CalcBuff_CriticalDamage_100(SkillScriptInfo info)
    {
        int value = 10000;
        APPLY_EFFECT(MODIFY_CRITICALDAMAGE, value);
    }

    /// <summary>
    /// Max-HP multipliers on code 4. From 101 to 109 the parameter is SkillScriptInfo; from 110 on
    /// it is object. None of them read info, so the type only limits what a caller can pass.
    /// </summary>
    public void CalcBuff_HPMAX_101(SkillScriptInfo info)
    {
        int value = 101;
        APPLY_EFFECT(MODIFY_MAX_HP, value);
    }

    public void CalcBuff_HPMAX_102(SkillScriptInfo info)
    {
        int value = 102;
        APPLY_EFFECT(MODIFY_MAX_HP, value);
    }

    public void CalcBuff_HPMAX_103(SkillScriptInfo info)
    {
        int value = 103;
        APPLY_EFFECT(MODIFY_MAX_HP, value);
    }

    public void CalcBuff_HPMAX_104(SkillScriptInfo info)
    {
        int value = 104;
        APPLY_EFFECT(MODIFY_MAX_HP, value);
    }

    public void CalcBuff_HPMAX_105(SkillScriptInfo info)
    {
        int value = 105;
        APPLY_EFFECT(MODIFY_MAX_HP, value);
    }

    public void CalcBuff_HPMAX_106(SkillScriptInfo info)
    {
        int value = 106;
        APPLY_EFFECT(MODIFY_MAX_HP, value);
    }

    public void CalcBuff_HPMAX_107(SkillScriptInfo info)
    {
        int value = 107;
        APPLY_EFFECT(MODIFY_MAX_HP, value);
    }

    public void CalcBuff_HPMAX_108(SkillScriptInfo info)
    {
        int value = 108;
        APPLY_EFFECT(MODIFY_MAX_HP, value);
    }

    public void CalcBuff_HPMAX_109(SkillScriptInfo info)
    {
        int value = 109;
        APPLY_EFFECT(MODIFY_MAX_HP, value);
    }

    /// <summary>
    /// First max-HP method typed object. It still sends the name number unchanged.
    /// </summary>
    public void CalcBuff_HPMAX_110(object info)
    {
        int value = 110;
        APPLY_EFFECT(MODIFY_MAX_HP, value);
    }

    public void CalcBuff_HPMAX_111(object info)
    {
        int value = 111;
        APPLY_EFFECT(MODIFY_MAX_HP, value);
    }

    public void CalcBuff_HPMAX_112(object info)
    {
        int value = 112;
        APPLY_EFFECT(MODIFY_MAX_HP, value);
    }

    public void CalcBuff_HPMAX_113(object info)
    {
        int value = 113;
        APPLY_EFFECT(MODIFY_MAX_HP, value);
    }

    public void CalcBuff_HPMAX_114(object info)
    {
        int value = 114;
        APPLY_EFFECT(MODIFY_MAX_HP, value);
    }

    public void CalcBuff_HPMAX_115(object info)
    {
        int value = 115;
        APPLY_EFFECT(MODIFY_MAX_HP, value);
    }

    public void CalcBuff_HPMAX_116(object info)
    {
        int value = 116;
        APPLY_EFFECT(MODIFY_MAX_HP, value);
    }

    public void CalcBuff_HPMAX_117(object info)
    {
        int value = 117;
        APPLY_EFFECT(MODIFY_MAX_HP, value);
    }

    public void CalcBuff_HPMAX_118(object info)
    {
        int value = 118;
        APPLY_EFFECT(MODIFY_MAX_HP, value);
    }

    public void CalcBuff_HPMAX_119(object info)
    {
        int value = 119;
        APPLY_EFFECT(MODIFY_MAX_HP, value);
    }

    public void CalcBuff_HPMAX_120(object info)
    {
        int value = 120;
        APPLY_EFFECT(MODIFY_MAX_HP, value);
    }

    public void CalcBuff_HPMAX_121(object info)
    {
        int value = 121;
        APPLY_EFFECT(MODIFY_MAX_HP, value);
    }

    public void CalcBuff_HPMAX_123(object info)
    {
        int value = 123;
        APPLY_EFFECT(MODIFY_MAX_HP, value);
    }

    public void CalcBuff_HPMAX_125(object info)
    {
        int value = 125;
        APPLY_EFFECT(MODIFY_MAX_HP, value);
    }

    public void CalcBuff_HPMAX_127(object info)
    {
        int value = 127;
        APPLY_EFFECT(MODIFY_MAX_HP, value);
    }

    public void CalcBuff_HPMAX_130(object info)
    {
        int value = 130;
        APPLY_EFFECT(MODIFY_MAX_HP, value);
    }

    public void CalcBuff_HPMAX_133(object info)
    {
        int value = 133;
        APPLY_EFFECT(MODIFY_MAX_HP, value);
    }

    public void CalcBuff_HPMAX_135(object info)
    {
        int value = 135;
        APPLY_EFFECT(MODIFY_MAX_HP, value);
    }

    public void CalcBuff_HPMAX_140(object info)
    {
        int value = 140;
        APPLY_EFFECT(MODIFY_MAX_HP, value);
    }

    /// <summary>
    /// 150, a rise of 50 over the neutral 100, is the top max-HP multiplier.
    /// </summary>
    public void CalcBuff_HPMAX_150(object info)
    {
        int value = 150;
        APPLY_EFFECT(MODIFY_MAX_HP, value);
    }

    /// <summary>
    /// Sends 90, the same value as CalcDEBuff_HPMAX_10 further down. So under the Buff prefix this
    /// forwards what the debuff does.
    /// </summary>
    public void CalcBuff_HPMAX_90(object info)
    {
        int value = 90;
        APPLY_EFFECT(MODIFY_MAX_HP, value);
    }

    /// <summary>
    /// Values keep falling by 10 per method down to 10 on the same code 4.
    /// </summary>
    public void CalcBuff_HPMAX_80(object info)
    {
        int value = 80;
        APPLY_EFFECT(MODIFY_MAX_HP, value);
    }

    public void CalcBuff_HPMAX_70(object info)
    {
        int value = 70;
        APPLY_EFFECT(MODIFY_MAX_HP, value);
    }

    public void CalcBuff_HPMAX_60(object info)
    {
        int value = 60;
        APPLY_EFFECT(MODIFY_MAX_HP, value);
    }

    public void CalcBuff_HPMAX_50(object info)
    {
        int value = 50;
        APPLY_EFFECT(MODIFY_MAX_HP, value);
    }

    public void CalcBuff_HPMAX_40(object info)
    {
        int value = 40;
        APPLY_EFFECT(MODIFY_MAX_HP, value);
    }

    public void CalcBuff_HPMAX_30(object info)
    {
        int value = 30;
        APPLY_EFFECT(MODIFY_MAX_HP, value);
    }

    public void CalcBuff_HPMAX_20(object info)
    {
        int value = 20;
        APPLY_EFFECT(MODIFY_MAX_HP, value);
    }

    /// <summary>
    /// 10 is the lowest max-HP value any method here sends.
    /// </summary>
    public void CalcBuff_HPMAX_10(object info)
    {
        int value = 10;
        APPLY_EFFECT(MODIFY_MAX_HP, value);
    }

    /// <summary>
    /// Additive max HP on code 8: skilLevel times the suffix. Example: skilLevel 10 gives 20.
    /// </summary>
    public void CalcBuff_HPMAX_Add_2(SkillScriptInfo info)
    {
        int value = info.skilLevel * 2;
        APPLY_EFFECT(MODIFY_MAX_HP_ADD, value);
    }

    /// <summary>
    /// Example: skilLevel 10 gives 100.
    /// </summary>
    public void CalcBuff_HPMAX_Add_10(SkillScriptInfo info)
    {
        int value = info.skilLevel * 10;
        APPLY_EFFECT(MODIFY_MAX_HP_ADD, value);
    }

    public void CalcBuff_HPMAX_Add_12(SkillScriptInfo info)
    {
        int value = info.skilLevel * 12;
        APPLY_EFFECT(MODIFY_MAX_HP_ADD, value);
    }

    public void CalcBuff_HPMAX_Add_50(SkillScriptInfo info)
    {
        int value = info.skilLevel * 50;
        APPLY_EFFECT(MODIFY_MAX_HP_ADD, value);
    }

    /// <summary>
    /// Example: skilLevel 10 gives 1050.
    /// </summary>
    public void CalcBuff_HPMAX_Add_105(SkillScriptInfo info)
    {
        int value = info.skilLevel * 105;
        APPLY_EFFECT(MODIFY_MAX_HP_ADD, value);
    }

    public void CalcBuff_HPMAX_Add_111(SkillScriptInfo info)
    {
        int value = info.skilLevel * 111;
        APPLY_EFFECT(MODIFY_MAX_HP_ADD, value);
    }

    public void CalcBuff_HPMAX_Add_184(SkillScriptInfo info)
    {
        int value = info.skilLevel * 184;
        APPLY_EFFECT(MODIFY_MAX_HP_ADD, value);
    }

    public void CalcBuff_HPMAX_Add_210(SkillScriptInfo info)
    {
        int value = info.skilLevel * 210;
        APPLY_EFFECT(MODIFY_MAX_HP_ADD, value);
    }

    public void CalcBuff_HPMAX_Add_368(SkillScriptInfo info)
    {
        int value = info.skilLevel * 368;
        APPLY_EFFECT(MODIFY_MAX_HP_ADD, value);
    }

    public void CalcBuff_HPMAX_Add_420(SkillScriptInfo info)
    {
        int value = info.skilLevel * 420;
        APPLY_EFFECT(MODIFY_MAX_HP_ADD, value);
    }

    /// <summary>
    /// The largest max-HP factor. Example: skilLevel 10 gives 5520.
    /// </summary>
    public void CalcBuff_HPMAX_Add_552(SkillScriptInfo info)
    {
        int value = info.skilLevel * 552;
        APPLY_EFFECT(MODIFY_MAX_HP_ADD, value);
    }

    /// <summary>
    /// Fixed max-HP additions from 1200 to 2100 in steps of 100. The level is ignored.
    /// </summary>
    public void CalcBuff_HPMAX_Add_1200_Fix(SkillScriptInfo info)
    {
        int value = 1200;
        APPLY_EFFECT(MODIFY_MAX_HP_ADD, value);
    }

    public void CalcBuff_HPMAX_Add_1300_Fix(SkillScriptInfo info)
    {
        int value = 1300;
        APPLY_EFFECT(MODIFY_MAX_HP_ADD, value);
    }

    public void CalcBuff_HPMAX_Add_1400_Fix(SkillScriptInfo info)
    {
        int value = 1400;
        APPLY_EFFECT(MODIFY_MAX_HP_ADD, value);
    }

    public void CalcBuff_HPMAX_Add_1500_Fix(SkillScriptInfo info)
    {
        int value = 1500;
        APPLY_EFFECT(MODIFY_MAX_HP_ADD, value);
    }

    public void CalcBuff_HPMAX_Add_1600_Fix(SkillScriptInfo info)
    {
        int value = 1600;
        APPLY_EFFECT(MODIFY_MAX_HP_ADD, value);
    }

    public void CalcBuff_HPMAX_Add_1700_Fix(SkillScriptInfo info)
    {
        int value = 1700;
        APPLY_EFFECT(MODIFY_MAX_HP_ADD, value);
    }

    public void CalcBuff_HPMAX_Add_1800_Fix(SkillScriptInfo info)
    {
        int value = 1800;
        APPLY_EFFECT(MODIFY_MAX_HP_ADD, value);
    }

    public void CalcBuff_HPMAX_Add_1900_Fix(SkillScriptInfo info)
    {
        int value = 1900;
        APPLY_EFFECT(MODIFY_MAX_HP_ADD, value);
    }

    public void CalcBuff_HPMAX_Add_2000_Fix(SkillScriptInfo info)
    {
        int value = 2000;
        APPLY_EFFECT(MODIFY_MAX_HP_ADD, value);
    }

    public void CalcBuff_HPMAX_Add_2100_Fix(SkillScriptInfo info)
    {
        int value = 2100;
        APPLY_EFFECT(MODIFY_MAX_HP_ADD, value);
    }

    /// <summary>
    /// Base 200 plus 10 per level. Example: skilLevel 5 gives 250; level 0 gives 200.
    /// </summary>
    public void CalcBuff_HPMAX_Add_200_10(SkillScriptInfo info)
    {
        int value = 200 + info.skilLevel * 10;
        APPLY_EFFECT(MODIFY_MAX_HP_ADD, value);
    }

    /// <summary>
    /// 35 + 35 * skilLevel, which equals 35 * (level + 1). Example: level 4 gives 175.
    /// </summary>
    public void CalcBuff_HPMAX_Base_Add_35(SkillScriptInfo info)
    {
        int value = 35 + info.skilLevel * 35;
        APPLY_EFFECT(MODIFY_MAX_HP_ADD, value);
    }

    /// <summary>
    /// Base 35 with a step of 70. Example: level 4 gives 35 + 280 = 315.
    /// </summary>
    public void CalcBuff_HPMAX_Base_Add_70(SkillScriptInfo info)
    {
        int value = 35 + info.skilLevel * 70;
        APPLY_EFFECT(MODIFY_MAX_HP_ADD, value);
    }

    // 최대 체력 5% 감소
    public void CalcDEBuff_HPMAX_5(object info)
    {
        // Uses the same code 4 as the max-HP buffs, so 95 falls just under their lowest buff of
        // 101.
        int value = 95;
        APPLY_EFFECT(MODIFY_MAX_HP, value);
    }

    // 최대 체력 10% 감소
    public void CalcDEBuff_HPMAX_10(object info)
    {
        int value = 90;
        APPLY_EFFECT(MODIFY_MAX_HP, value);
    }

    // 최대 체력 16% 감소
    public void CalcDEBuff_HPMAX_16(object info)
    {
        // 84 is the only max-HP debuff value that is not a multiple of 5.
        int value = 84;
        APPLY_EFFECT(MODIFY_MAX_HP, value);
    }

    /// <summary>
    /// Heals on code 3 send the name number as a positive amount. This family starts at 6 and 11,
    /// then follows steps of 5 up to 100.
    /// </summary>
    public void CalcBuff_Heal_6(object info)
    {
        int value = 6;
        APPLY_EFFECT(MODIFY_HP, value);
    }

    /// <summary>
    /// Sends 10 on the HP code.
    /// </summary>
    public void CalcBuff_Heal_10(object info)
    {
        int value = 10;
        APPLY_EFFECT(MODIFY_HP, value);
    }

    public void CalcBuff_Heal_11(object info)
    {
        int value = 11;
        APPLY_EFFECT(MODIFY_HP, value);
    }

    public void CalcBuff_Heal_15(object info)
    {
        int value = 15;
        APPLY_EFFECT(MODIFY_HP, value);
    }

    public void CalcBuff_Heal_20(object info)
    {
        int value = 20;
        APPLY_EFFECT(MODIFY_HP, value);
    }

    public void CalcBuff_Heal_25(object info)
    {
        int value = 25;
        APPLY_EFFECT(MODIFY_HP, value);
    }

    public void CalcBuff_Heal_30(object info)
    {
        int value = 30;
        APPLY_EFFECT(MODIFY_HP, value);
    }

    public void CalcBuff_Heal_35(object info)
    {
        int value = 35;
        APPLY_EFFECT(MODIFY_HP, value);
    }

    public void CalcBuff_Heal_40(object info)
    {
        int value = 40;
        APPLY_EFFECT(MODIFY_HP, value);
    }

    public void CalcBuff_Heal_45(object info)
    {
        int value = 45;
        APPLY_EFFECT(MODIFY_HP, value);
    }

    public void CalcBuff_Heal_50(object info)
    {
        int value = 50;
        APPLY_EFFECT(MODIFY_HP, value);
    }

    public void CalcBuff_Heal_55(object info)
    {
        int value = 55;
        APPLY_EFFECT(MODIFY_HP, value);
    }

    public void CalcBuff_Heal_60(object info)
    {
        int value = 60;
        APPLY_EFFECT(MODIFY_HP, value);
    }

    public void CalcBuff_Heal_65(object info)
    {
        int value = 65;
        APPLY_EFFECT(MODIFY_HP, value);
    }

    public void CalcBuff_Heal_70(object info)
    {
        int value = 70;
        APPLY_EFFECT(MODIFY_HP, value);
    }

    public void CalcBuff_Heal_75(object info)
    {
        int value = 75;
        APPLY_EFFECT(MODIFY_HP, value);
    }

    public void CalcBuff_Heal_80(object info)
    {
        int value = 80;
        APPLY_EFFECT(MODIFY_HP, value);
    }

    public void CalcBuff_Heal_85(object info)
    {
        int value = 85;
        APPLY_EFFECT(MODIFY_HP, value);
    }

    public void CalcBuff_Heal_90(object info)
    {
        int value = 90;
        APPLY_EFFECT(MODIFY_HP, value);
    }

    public void CalcBuff_Heal_95(object info)
    {
        int value = 95;
        APPLY_EFFECT(MODIFY_HP, value);
    }

    /// <summary>
    /// 100 is the largest heal value. On this code it is an amount, not a neutral multiplier.
    /// </summary>
    public void CalcBuff_Heal_100(object info)
    {
        int value = 100;
        APPLY_EFFECT(MODIFY_HP, value);
    }

    /// <summary>
    /// HP debuffs send the negative of the name number on the same code 3, so at this level only
    /// the sign separates a drain from a heal.
    /// </summary>
    public void CalcDEBuff_HP_m5(object info)
    {
        int value = -5;
        APPLY_EFFECT(MODIFY_HP, value);
    }

    public void CalcDEBuff_HP_m10(object info)
    {
        int value = -10;
        APPLY_EFFECT(MODIFY_HP, value);
    }

    public void CalcDEBuff_HP_m15(object info)
    {
        int value = -15;
        APPLY_EFFECT(MODIFY_HP, value);
    }

    public void CalcDEBuff_HP_m20(object info)
    {
        int value = -20;
        APPLY_EFFECT(MODIFY_HP, value);
    }

    public void CalcDEBuff_HP_m25(object info)
    {
        int value = -25;
        APPLY_EFFECT(MODIFY_HP, value);
    }

    public void CalcDEBuff_HP_m30(object info)
    {
        int value = -30;
        APPLY_EFFECT(MODIFY_HP, value);
    }

    public void CalcDEBuff_HP_m35(object info)
    {
        int value = -35;
        APPLY_EFFECT(MODIFY_HP, value);
    }

    public void CalcDEBuff_HP_m40(object info)
    {
        int value = -40;
        APPLY_EFFECT(MODIFY_HP, value);
    }

    public void CalcDEBuff_HP_m45(object info)
    {
        int value = -45;
        APPLY_EFFECT(MODIFY_HP, value);
    }

    public void CalcDEBuff_HP_m50(object info)
    {
        int value = -50;
        APPLY_EFFECT(MODIFY_HP, value);
    }

    public void CalcDEBuff_HP_m55(object info)
    {
        int value = -55;
        APPLY_EFFECT(MODIFY_HP, value);
    }

    public void CalcDEBuff_HP_m60(object info)
    {
        int value = -60;
        APPLY_EFFECT(MODIFY_HP, value);
    }

    public void CalcDEBuff_HP_m65(object info)
    {
        int value = -65;
        APPLY_EFFECT(MODIFY_HP, value);
    }

    public void CalcDEBuff_HP_m70(object info)
    {
        int value = -70;
        APPLY_EFFECT(MODIFY_HP, value);
    }

    public void CalcDEBuff_HP_m75(object info)
    {
        int value = -75;
        APPLY_EFFECT(MODIFY_HP, value);
    }

    public void CalcDEBuff_HP_m80(object info)
    {
        int value = -80;
        APPLY_EFFECT(MODIFY_HP, value);
    }

    public void CalcDEBuff_HP_m85(object info)
    {
        int value = -85;
        APPLY_EFFECT(MODIFY_HP, value);
    }

    public void CalcDEBuff_HP_m90(object info)
    {
        int value = -90;
        APPLY_EFFECT(MODIFY_HP, value);
    }

    public void CalcDEBuff_HP_m95(object info)
    {
        int value = -95;
        APPLY_EFFECT(MODIFY_HP, value);
    }

    /// <summary>
    /// -99 and then -100 end the list, mirroring the 99 and 100 endings of the multiplier debuffs.
    /// </summary>
    public void CalcDEBuff_HP_m99(object info)
    {
        int value = -99;
        APPLY_EFFECT(MODIFY_HP, value);
    }

    /// <summary>
    /// -100, the most negative HP value.
    /// </summary>
    public void CalcDEBuff_HP_m100(object info)
    {
        int value = -100;
        APPLY_EFFECT(MODIFY_HP, value);
    }

    /// <summary>
    /// Additive heal on code 9: skilLevel times the suffix. Example: skilLevel 3 gives 30.
    /// </summary>
    public void CalcBuff_Heal_ADD_10(SkillScriptInfo info)
    {
        int value = info.skilLevel * 10;
        APPLY_EFFECT(MODIFY_HP_ADD, value);
    }

    public void CalcBuff_Heal_ADD_20(SkillScriptInfo info)
    {
        int value = info.skilLevel * 20;
        APPLY_EFFECT(MODIFY_HP_ADD, value);
    }

    public void CalcBuff_Heal_ADD_30(SkillScriptInfo info)
    {
        int value = info.skilLevel * 30;
        APPLY_EFFECT(MODIFY_HP_ADD, value);
    }

    public void CalcBuff_Heal_ADD_40(SkillScriptInfo info)
    {
        int value = info.skilLevel * 40;
        APPLY_EFFECT(MODIFY_HP_ADD, value);
    }

    public void CalcBuff_Heal_ADD_50(SkillScriptInfo info)
    {
        int value = info.skilLevel * 50;
        APPLY_EFFECT(MODIFY_HP_ADD, value);
    }

    /// <summary>
    /// Example: skilLevel 3 gives 300.
    /// </summary>
    public void CalcBuff_Heal_ADD_100(SkillScriptInfo info)
    {
        int value = info.skilLevel * 100;
        APPLY_EFFECT(MODIFY_HP_ADD, value);
    }

    public void CalcBuff_Heal_ADD_150(SkillScriptInfo info)
    {
        int value = info.skilLevel * 150;
        APPLY_EFFECT(MODIFY_HP_ADD, value);
    }

    public void CalcBuff_Heal_ADD_200(SkillScriptInfo info)
    {
        int value = info.skilLevel * 200;
        APPLY_EFFECT(MODIFY_HP_ADD, value);
    }

    public void CalcBuff_Heal_ADD_294(SkillScriptInfo info)
    {
        int value = info.skilLevel * 294;
        APPLY_EFFECT(MODIFY_HP_ADD, value);
    }

    public void CalcBuff_Heal_ADD_515(SkillScriptInfo info)
    {
        int value = info.skilLevel * 515;
        APPLY_EFFECT(MODIFY_HP_ADD, value);
    }

    public void CalcBuff_Heal_ADD_735(SkillScriptInfo info)
    {
        int value = info.skilLevel * 735;
        APPLY_EFFECT(MODIFY_HP_ADD, value);
    }

    /// <summary>
    /// The largest heal factor. Example: skilLevel 3 gives 4410.
    /// </summary>
    public void CalcBuff_Heal_ADD_1470(SkillScriptInfo info)
    {
        int value = info.skilLevel * 1470;
        APPLY_EFFECT(MODIFY_HP_ADD, value);
    }

    /// <summary>
    /// The only negative value on code 9. Example: skilLevel 3 gives -60.
    /// </summary>
    public void CalcDEBuff_HP_ADD_m20(SkillScriptInfo info)
    {
        int value = info.skilLevel * -20;
        APPLY_EFFECT(MODIFY_HP_ADD, value);
    }

    /// <summary>
    /// Sends 80 on code 54, the same value CalcDEBuff_MagicalAttack_20 sends, even though the
    /// method is named as a buff.
    /// </summary>
    public void CalcBuff_MagicalAttack_80(SkillScriptInfo info)
    {
        int value = 80;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    /// <summary>
    /// Sends 100, the neutral point of the multiplier scale.
    /// </summary>
    public void CalcBuff_MagicalAttack_100(SkillScriptInfo info)
    {
        int value = 100;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    /// <summary>
    /// Magical attack multipliers from 101 upward send their name number. After 121 they jump
    /// through 123, 124 and then steps of 10 to 200.
    /// </summary>
    public void CalcBuff_MagicalAttack_101(SkillScriptInfo info)
    {
        int value = 101;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    public void CalcBuff_MagicalAttack_102(SkillScriptInfo info)
    {
        int value = 102;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    public void CalcBuff_MagicalAttack_103(SkillScriptInfo info)
    {
        int value = 103;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    public void CalcBuff_MagicalAttack_104(SkillScriptInfo info)
    {
        int value = 104;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    public void CalcBuff_MagicalAttack_105(SkillScriptInfo info)
    {
        int value = 105;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    public void CalcBuff_MagicalAttack_106(SkillScriptInfo info)
    {
        int value = 106;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    public void CalcBuff_MagicalAttack_107(SkillScriptInfo info)
    {
        int value = 107;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    public void CalcBuff_MagicalAttack_108(SkillScriptInfo info)
    {
        int value = 108;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    public void CalcBuff_MagicalAttack_109(SkillScriptInfo info)
    {
        int value = 109;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    public void CalcBuff_MagicalAttack_110(SkillScriptInfo info)
    {
        int value = 110;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    public void CalcBuff_MagicalAttack_111(SkillScriptInfo info)
    {
        int value = 111;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    public void CalcBuff_MagicalAttack_112(SkillScriptInfo info)
    {
        int value = 112;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    public void CalcBuff_MagicalAttack_113(SkillScriptInfo info)
    {
        int value = 113;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    public void CalcBuff_MagicalAttack_114(SkillScriptInfo info)
    {
        int value = 114;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    public void CalcBuff_MagicalAttack_115(SkillScriptInfo info)
    {
        int value = 115;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    public void CalcBuff_MagicalAttack_116(SkillScriptInfo info)
    {
        int value = 116;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    public void CalcBuff_MagicalAttack_117(SkillScriptInfo info)
    {
        int value = 117;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    public void CalcBuff_MagicalAttack_118(SkillScriptInfo info)
    {
        int value = 118;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    public void CalcBuff_MagicalAttack_119(SkillScriptInfo info)
    {
        int value = 119;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    public void CalcBuff_MagicalAttack_120(SkillScriptInfo info)
    {
        int value = 120;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    public void CalcBuff_MagicalAttack_121(SkillScriptInfo info)
    {
        int value = 121;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    public void CalcBuff_MagicalAttack_123(SkillScriptInfo info)
    {
        int value = 123;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    public void CalcBuff_MagicalAttack_124(SkillScriptInfo info)
    {
        int value = 124;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    public void CalcBuff_MagicalAttack_130(SkillScriptInfo info)
    {
        int value = 130;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    public void CalcBuff_MagicalAttack_135(SkillScriptInfo info)
    {
        int value = 135;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    public void CalcBuff_MagicalAttack_140(SkillScriptInfo info)
    {
        int value = 140;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    public void CalcBuff_MagicalAttack_150(SkillScriptInfo info)
    {
        int value = 150;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    public void CalcBuff_MagicalAttack_160(SkillScriptInfo info)
    {
        int value = 160;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    public void CalcBuff_MagicalAttack_170(SkillScriptInfo info)
    {
        int value = 170;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    public void CalcBuff_MagicalAttack_180(SkillScriptInfo info)
    {
        int value = 180;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    public void CalcBuff_MagicalAttack_190(SkillScriptInfo info)
    {
        int value = 190;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    /// <summary>
    /// 200 is the highest fixed magical attack multiplier.
    /// </summary>
    public void CalcBuff_MagicalAttack_200(SkillScriptInfo info)
    {
        int value = 200;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    /// <summary>
    /// The only method on code 54 that reads the level: 150 + skilLevel. Example: level 10 gives
    /// 160; level 0 gives 150.
    /// </summary>
    public void CalcBuff_MagicalAttack_150_P_1(SkillScriptInfo info)
    {
        int value = 150 + info.skilLevel * 1;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    // 마법 공격력이 5% 감소한다.
    public void CalcDEBuff_MagicalAttack_5(SkillScriptInfo info)
    {
        // Code 54 is shared with the buffs above, so these debuff values sit on the same scale,
        // below its neutral 100.
        int value = 95;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    // 마법 공격력이 10% 감소한다.
    public void CalcDEBuff_MagicalAttack_10(SkillScriptInfo info)
    {
        int value = 90;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    // 마법 공격력이 15% 감소한다.
    public void CalcDEBuff_MagicalAttack_15(SkillScriptInfo info)
    {
        int value = 85;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    // 마법 공격력이 20% 감소한다.
    public void CalcDEBuff_MagicalAttack_20(SkillScriptInfo info)
    {
        int value = 80;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    // 마법 공격력이 25% 감소한다.
    public void CalcDEBuff_MagicalAttack_25(SkillScriptInfo info)
    {
        int value = 75;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    // 마법 공격력이 30% 감소한다.
    public void CalcDEBuff_MagicalAttack_30(SkillScriptInfo info)
    {
        int value = 70;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    // 마법 공격력이 35% 감소한다.
    public void CalcDEBuff_MagicalAttack_35(SkillScriptInfo info)
    {
        int value = 65;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    // 마법 공격력이 40% 감소한다.
    public void CalcDEBuff_MagicalAttack_40(SkillScriptInfo info)
    {
        int value = 60;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    // 마법 공격력이 45% 감소한다.
    public void CalcDEBuff_MagicalAttack_45(SkillScriptInfo info)
    {
        int value = 55;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    // 마법 공격력이 50% 감소한다.
    public void CalcDEBuff_MagicalAttack_50(SkillScriptInfo info)
    {
        // At the halfway cut the value sent equals the name number.
        int value = 50;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    // 마법 공격력이 55% 감소한다.
    public void CalcDEBuff_MagicalAttack_55(SkillScriptInfo info)
    {
        int value = 45;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    // 마법 공격력이 60% 감소한다.
    public void CalcDEBuff_MagicalAttack_60(SkillScriptInfo info)
    {
        int value = 40;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    // 마법 공격력이 65% 감소한다.
    public void CalcDEBuff_MagicalAttack_65(SkillScriptInfo info)
    {
        int value = 35;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    // 마법 공격력이 70% 감소한다.
    public void CalcDEBuff_MagicalAttack_70(SkillScriptInfo info)
    {
        int value = 30;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    // 마법 공격력이 75% 감소한다.
    public void CalcDEBuff_MagicalAttack_75(SkillScriptInfo info)
    {
        int value = 25;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    // 마법 공격력이 80% 감소한다.
    public void CalcDEBuff_MagicalAttack_80(SkillScriptInfo info)
    {
        int value = 20;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    // 마법 공격력이 85% 감소한다.
    public void CalcDEBuff_MagicalAttack_85(SkillScriptInfo info)
    {
        int value = 15;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    // 마법 공격력이 90% 감소한다.
    public void CalcDEBuff_MagicalAttack_90(SkillScriptInfo info)
    {
        int value = 10;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    // 마법 공격력이 95% 감소한다.
    public void CalcDEBuff_MagicalAttack_95(SkillScriptInfo info)
    {
        int value = 5;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    // 마법 공격력이 99% 감소한다.
    public void CalcDEBuff_MagicalAttack_99(SkillScriptInfo info)
    {
        // 1 is the smallest non-zero magical attack multiplier.
        int value = 1;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    // 마법 공격력이 100% 감소한다.
    public void CalcDEBuff_MagicalAttack_100(SkillScriptInfo info)
    {
        // 0 is the floor. No magical attack method sends a negative multiplier.
        int value = 0;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    // 마법 공격력이 50% 감소한다.
    public void CalcDEBuff_MagicalAttack_m50(SkillScriptInfo info)
    {
        // Sends 50, the same value as CalcDEBuff_MagicalAttack_50. The m in the name makes no
        // difference to what is sent.
        int value = 50;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    // 마법 공격력이 70% 감소한다.
    public void CalcDEBuff_MagicalAttack_m70(SkillScriptInfo info)
    {
        // 30, the same as CalcDEBuff_MagicalAttack_70.
        int value = 30;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    // 마법 공격력이 90% 감소한다.
    public void CalcDEBuff_MagicalAttack_m90(SkillScriptInfo info)
    {
        // 10, the same as CalcDEBuff_MagicalAttack_90.
        int value = 10;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK, value);
    }

    /// <summary>
    /// Additive magical attack on code 55: skilLevel times the suffix. Level 0 gives 0, and info
    /// must be non-null.
    /// </summary>
    public void CalcBuff_MagicalAttack_Add_1(SkillScriptInfo info)
    {
        int value = info.skilLevel * 1;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK_ADD, value);
    }

    public void CalcBuff_MagicalAttack_Add_2(SkillScriptInfo info)
    {
        int value = info.skilLevel * 2;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK_ADD, value);
    }

    public void CalcBuff_MagicalAttack_Add_3(SkillScriptInfo info)
    {
        int value = info.skilLevel * 3;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK_ADD, value);
    }

    public void CalcBuff_MagicalAttack_Add_4(SkillScriptInfo info)
    {
        int value = info.skilLevel * 4;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK_ADD, value);
    }

    public void CalcBuff_MagicalAttack_Add_5(SkillScriptInfo info)
    {
        int value = info.skilLevel * 5;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK_ADD, value);
    }

    /// <summary>
    /// Example: skilLevel 8 gives 80.
    /// </summary>
    public void CalcBuff_MagicalAttack_Add_10(SkillScriptInfo info)
    {
        int value = info.skilLevel * 10;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK_ADD, value);
    }

    public void CalcBuff_MagicalAttack_Add_15(SkillScriptInfo info)
    {
        int value = info.skilLevel * 15;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK_ADD, value);
    }

    public void CalcBuff_MagicalAttack_Add_20(SkillScriptInfo info)
    {
        int value = info.skilLevel * 20;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK_ADD, value);
    }

    public void CalcBuff_MagicalAttack_Add_25(SkillScriptInfo info)
    {
        int value = info.skilLevel * 25;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK_ADD, value);
    }

    public void CalcBuff_MagicalAttack_Add_27(SkillScriptInfo info)
    {
        int value = info.skilLevel * 27;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK_ADD, value);
    }

    public void CalcBuff_MagicalAttack_Add_44(SkillScriptInfo info)
    {
        int value = info.skilLevel * 44;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK_ADD, value);
    }

    public void CalcBuff_MagicalAttack_Add_50(SkillScriptInfo info)
    {
        int value = info.skilLevel * 50;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK_ADD, value);
    }

    public void CalcBuff_MagicalAttack_Add_70(SkillScriptInfo info)
    {
        int value = info.skilLevel * 70;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK_ADD, value);
    }

    public void CalcBuff_MagicalAttack_Add_88(SkillScriptInfo info)
    {
        int value = info.skilLevel * 88;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK_ADD, value);
    }

    public void CalcBuff_MagicalAttack_Add_100(SkillScriptInfo info)
    {
        int value = info.skilLevel * 100;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK_ADD, value);
    }

    public void CalcBuff_MagicalAttack_Add_132(SkillScriptInfo info)
    {
        int value = info.skilLevel * 132;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK_ADD, value);
    }

    /// <summary>
    /// From here the factors appear in descending order: 280, 263, 245, 210, 175, 140, 105, 75.
    /// File order does not matter.
    /// </summary>
    public void CalcBuff_MagicalAttack_Add_280(SkillScriptInfo info)
    {
        // Example: skilLevel 5 gives 1400.
        int value = info.skilLevel * 280;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK_ADD, value);
    }

    public void CalcBuff_MagicalAttack_Add_263(SkillScriptInfo info)
    {
        int value = info.skilLevel * 263;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK_ADD, value);
    }

    public void CalcBuff_MagicalAttack_Add_245(SkillScriptInfo info)
    {
        int value = info.skilLevel * 245;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK_ADD, value);
    }

    public void CalcBuff_MagicalAttack_Add_210(SkillScriptInfo info)
    {
        int value = info.skilLevel * 210;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK_ADD, value);
    }

    public void CalcBuff_MagicalAttack_Add_175(SkillScriptInfo info)
    {
        int value = info.skilLevel * 175;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK_ADD, value);
    }

    public void CalcBuff_MagicalAttack_Add_140(SkillScriptInfo info)
    {
        int value = info.skilLevel * 140;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK_ADD, value);
    }

    public void CalcBuff_MagicalAttack_Add_105(SkillScriptInfo info)
    {
        int value = info.skilLevel * 105;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK_ADD, value);
    }

    public void CalcBuff_MagicalAttack_Add_75(SkillScriptInfo info)
    {
        int value = info.skilLevel * 75;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK_ADD, value);
    }

    /// <summary>
    /// Negative factor. Example: skilLevel 5 gives -880.
    /// </summary>
    public void CalcDEBuff_MagicalAttack_Add_176(SkillScriptInfo info)
    {
        int value = info.skilLevel * -176;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK_ADD, value);
    }

    public void CalcDEBuff_MagicalAttack_Add_264(SkillScriptInfo info)
    {
        int value = info.skilLevel * -264;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK_ADD, value);
    }

    /// <summary>
    /// Small negative factors from -1 to -5 per level. Example for this one: skilLevel 5 gives -5.
    /// </summary>
    public void CalcDEBuff_MagicalAttack_Add_m1(SkillScriptInfo info)
    {
        int value = info.skilLevel * -1;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK_ADD, value);
    }

    public void CalcDEBuff_MagicalAttack_Add_m2(SkillScriptInfo info)
    {
        int value = info.skilLevel * -2;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK_ADD, value);
    }

    public void CalcDEBuff_MagicalAttack_Add_m3(SkillScriptInfo info)
    {
        int value = info.skilLevel * -3;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK_ADD, value);
    }

    public void CalcDEBuff_MagicalAttack_Add_m4(SkillScriptInfo info)
    {
        int value = info.skilLevel * -4;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK_ADD, value);
    }

    /// <summary>
    /// Example: skilLevel 5 gives -25.
    /// </summary>
    public void CalcDEBuff_MagicalAttack_Add_m5(SkillScriptInfo info)
    {
        int value = info.skilLevel * -5;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK_ADD, value);
    }

    /// <summary>
    /// Fixed magical attack additions from 50 to 500 in steps of 50. The level is ignored.
    /// </summary>
    public void CalcBuff_MagicalAttack_Add_50_Fix(SkillScriptInfo info)
    {
        int value = 50;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK_ADD, value);
    }

    public void CalcBuff_MagicalAttack_Add_100_Fix(SkillScriptInfo info)
    {
        int value = 100;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK_ADD, value);
    }

    public void CalcBuff_MagicalAttack_Add_150_Fix(SkillScriptInfo info)
    {
        int value = 150;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK_ADD, value);
    }

    public void CalcBuff_MagicalAttack_Add_200_Fix(SkillScriptInfo info)
    {
        int value = 200;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK_ADD, value);
    }

    public void CalcBuff_MagicalAttack_Add_250_Fix(SkillScriptInfo info)
    {
        int value = 250;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK_ADD, value);
    }

    public void CalcBuff_MagicalAttack_Add_300_Fix(SkillScriptInfo info)
    {
        int value = 300;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK_ADD, value);
    }

    public void CalcBuff_MagicalAttack_Add_350_Fix(SkillScriptInfo info)
    {
        int value = 350;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK_ADD, value);
    }

    public void CalcBuff_MagicalAttack_Add_400_Fix(SkillScriptInfo info)
    {
        int value = 400;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK_ADD, value);
    }

    public void CalcBuff_MagicalAttack_Add_450_Fix(SkillScriptInfo info)
    {
        int value = 450;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK_ADD, value);
    }

    public void CalcBuff_MagicalAttack_Add_500_Fix(SkillScriptInfo info)
    {
        int value = 500;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK_ADD, value);
    }

    /// <summary>
    /// 10 + 10 * skilLevel. Example: level 5 gives 60.
    /// </summary>
    public void CalcBuff_MagicalAttack_Base_Add_10(SkillScriptInfo info)
    {
        int value = 10 + info.skilLevel * 10;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK_ADD, value);
    }

    /// <summary>
    /// Base 10 with a step of 20. Example: level 5 gives 110.
    /// </summary>
    public void CalcBuff_MagicalAttack_Base_Add_20(SkillScriptInfo info)
    {
        int value = 10 + info.skilLevel * 20;
        APPLY_EFFECT(MODIFY_MAGICAL_ATTACK_ADD, value);
    }

    /// <summary>
    /// Magical defence multipliers on code 56. They send the name number, from 101 to 120 in single
    /// steps, then 123 to 200.
    /// </summary>
    public void CalcBuff_MagicalDefense_101(SkillScriptInfo info)
    {
        int value = 101;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    public void CalcBuff_MagicalDefense_102(SkillScriptInfo info)
    {
        int value = 102;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    public void CalcBuff_MagicalDefense_103(SkillScriptInfo info)
    {
        int value = 103;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    public void CalcBuff_MagicalDefense_104(SkillScriptInfo info)
    {
        int value = 104;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    public void CalcBuff_MagicalDefense_105(SkillScriptInfo info)
    {
        int value = 105;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    public void CalcBuff_MagicalDefense_106(SkillScriptInfo info)
    {
        int value = 106;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    public void CalcBuff_MagicalDefense_107(SkillScriptInfo info)
    {
        int value = 107;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    public void CalcBuff_MagicalDefense_108(SkillScriptInfo info)
    {
        int value = 108;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    public void CalcBuff_MagicalDefense_109(SkillScriptInfo info)
    {
        int value = 109;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    public void CalcBuff_MagicalDefense_110(SkillScriptInfo info)
    {
        int value = 110;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    public void CalcBuff_MagicalDefense_111(SkillScriptInfo info)
    {
        int value = 111;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    public void CalcBuff_MagicalDefense_112(SkillScriptInfo info)
    {
        int value = 112;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    public void CalcBuff_MagicalDefense_113(SkillScriptInfo info)
    {
        int value = 113;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    public void CalcBuff_MagicalDefense_114(SkillScriptInfo info)
    {
        int value = 114;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    public void CalcBuff_MagicalDefense_115(SkillScriptInfo info)
    {
        int value = 115;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    public void CalcBuff_MagicalDefense_116(SkillScriptInfo info)
    {
        int value = 116;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    public void CalcBuff_MagicalDefense_117(SkillScriptInfo info)
    {
        int value = 117;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    public void CalcBuff_MagicalDefense_118(SkillScriptInfo info)
    {
        int value = 118;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    public void CalcBuff_MagicalDefense_119(SkillScriptInfo info)
    {
        int value = 119;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    public void CalcBuff_MagicalDefense_120(SkillScriptInfo info)
    {
        int value = 120;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    public void CalcBuff_MagicalDefense_123(SkillScriptInfo info)
    {
        int value = 123;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    public void CalcBuff_MagicalDefense_125(SkillScriptInfo info)
    {
        int value = 125;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    public void CalcBuff_MagicalDefense_130(SkillScriptInfo info)
    {
        int value = 130;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    public void CalcBuff_MagicalDefense_140(SkillScriptInfo info)
    {
        int value = 140;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    public void CalcBuff_MagicalDefense_150(SkillScriptInfo info)
    {
        int value = 150;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    /// <summary>
    /// 200 is the top magical defence multiplier.
    /// </summary>
    public void CalcBuff_MagicalDefense_200(SkillScriptInfo info)
    {
        int value = 200;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    /// <summary>
    /// Named as a buff, but it sends 70, the same value as CalcDEBuff_MagicalDefense_30.
    /// </summary>
    public void CalcBuff_MagicalDefense_m30(SkillScriptInfo info)
    {
        int value = 70;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    /// <summary>
    /// The m-named magical defence debuffs send 100 minus the name number, covering the same values
    /// as the plain-numbered debuffs below.
    /// </summary>
    public void CalcDEBuff_MagicalDefense_m35(SkillScriptInfo info)
    {
        int value = 65;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    public void CalcDEBuff_MagicalDefense_m40(SkillScriptInfo info)
    {
        int value = 60;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    public void CalcDEBuff_MagicalDefense_m45(SkillScriptInfo info)
    {
        int value = 55;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    public void CalcDEBuff_MagicalDefense_m50(SkillScriptInfo info)
    {
        int value = 50;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    public void CalcDEBuff_MagicalDefense_m60(SkillScriptInfo info)
    {
        int value = 40;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    public void CalcDEBuff_MagicalDefense_m70(SkillScriptInfo info)
    {
        int value = 30;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    public void CalcDEBuff_MagicalDefense_m80(SkillScriptInfo info)
    {
        int value = 20;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    public void CalcDEBuff_MagicalDefense_m90(SkillScriptInfo info)
    {
        int value = 10;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    /// <summary>
    /// Sends 0, the same as CalcDEBuff_MagicalDefense_100.
    /// </summary>
    public void CalcDEBuff_MagicalDefense_m100(SkillScriptInfo info)
    {
        int value = 0;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    // 마법 방어력이 5% 감소한다.
    public void CalcDEBuff_MagicalDefense_5(SkillScriptInfo info)
    {
        // Same code 56 and scale as the magical defence buffs above.
        int value = 95;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    // 마법 방어력이 10% 감소한다.
    public void CalcDEBuff_MagicalDefense_10(SkillScriptInfo info)
    {
        int value = 90;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    // 마법 방어력이 15% 감소한다.
    public void CalcDEBuff_MagicalDefense_15(SkillScriptInfo info)
    {
        int value = 85;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    // 마법 방어력이 20% 감소한다.
    public void CalcDEBuff_MagicalDefense_20(SkillScriptInfo info)
    {
        int value = 80;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    // 마법 방어력이 25% 감소한다.
    public void CalcDEBuff_MagicalDefense_25(SkillScriptInfo info)
    {
        int value = 75;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    // 마법 방어력이 30% 감소한다.
    public void CalcDEBuff_MagicalDefense_30(SkillScriptInfo info)
    {
        int value = 70;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    // 마법 방어력이 35% 감소한다.
    public void CalcDEBuff_MagicalDefense_35(SkillScriptInfo info)
    {
        int value = 65;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    // 마법 방어력이 40% 감소한다.
    public void CalcDEBuff_MagicalDefense_40(SkillScriptInfo info)
    {
        int value = 60;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    // 마법 방어력이 45% 감소한다.
    public void CalcDEBuff_MagicalDefense_45(SkillScriptInfo info)
    {
        int value = 55;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    // 마법 방어력이 50% 감소한다.
    public void CalcDEBuff_MagicalDefense_50(SkillScriptInfo info)
    {
        int value = 50;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    // 마법 방어력이 55% 감소한다.
    public void CalcDEBuff_MagicalDefense_55(SkillScriptInfo info)
    {
        int value = 45;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    // 마법 방어력이 60% 감소한다.
    public void CalcDEBuff_MagicalDefense_60(SkillScriptInfo info)
    {
        int value = 40;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    // 마법 방어력이 65% 감소한다.
    public void CalcDEBuff_MagicalDefense_65(SkillScriptInfo info)
    {
        int value = 35;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    // 마법 방어력이 70% 감소한다.
    public void CalcDEBuff_MagicalDefense_70(SkillScriptInfo info)
    {
        int value = 30;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    // 마법 방어력이 75% 감소한다.
    public void CalcDEBuff_MagicalDefense_75(SkillScriptInfo info)
    {
        int value = 25;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    // 마법 방어력이 80% 감소한다.
    public void CalcDEBuff_MagicalDefense_80(SkillScriptInfo info)
    {
        int value = 20;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    // 마법 방어력이 85% 감소한다.
    public void CalcDEBuff_MagicalDefense_85(SkillScriptInfo info)
    {
        int value = 15;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    // 마법 방어력이 90% 감소한다.
    public void CalcDEBuff_MagicalDefense_90(SkillScriptInfo info)
    {
        int value = 10;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    // 마법 방어력이 95% 감소한다.
    public void CalcDEBuff_MagicalDefense_95(SkillScriptInfo info)
    {
        int value = 5;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    // 마법 방어력이 99% 감소한다.
    public void CalcDEBuff_MagicalDefense_99(SkillScriptInfo info)
    {
        // 1 is the smallest non-zero magical defence multiplier.
        int value = 1;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    // 마법 방어력이 100% 감소한다.
    public void CalcDEBuff_MagicalDefense_100(SkillScriptInfo info)
    {
        int value = 0;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE, value);
    }

    /// <summary>
    /// Additive magical defence on code 57: skilLevel times the suffix.
    /// </summary>
    public void CalcBuff_MagicalDefense_Add_1(SkillScriptInfo info)
    {
        int value = info.skilLevel * 1;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE_ADD, value);
    }

    public void CalcBuff_MagicalDefense_Add_2(SkillScriptInfo info)
    {
        int value = info.skilLevel * 2;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE_ADD, value);
    }

    public void CalcBuff_MagicalDefense_Add_3(SkillScriptInfo info)
    {
        int value = info.skilLevel * 3;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE_ADD, value);
    }

    public void CalcBuff_MagicalDefense_Add_4(SkillScriptInfo info)
    {
        int value = info.skilLevel * 4;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE_ADD, value);
    }

    public void CalcBuff_MagicalDefense_Add_5(SkillScriptInfo info)
    {
        int value = info.skilLevel * 5;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE_ADD, value);
    }

    public void CalcBuff_MagicalDefense_Add_7(SkillScriptInfo info)
    {
        int value = info.skilLevel * 7;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE_ADD, value);
    }

    public void CalcBuff_MagicalDefense_Add_8(SkillScriptInfo info)
    {
        int value = info.skilLevel * 8;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE_ADD, value);
    }

    /// <summary>
    /// Example: skilLevel 6 gives 60.
    /// </summary>
    public void CalcBuff_MagicalDefense_Add_10(SkillScriptInfo info)
    {
        int value = info.skilLevel * 10;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE_ADD, value);
    }

    public void CalcBuff_MagicalDefense_Add_14(SkillScriptInfo info)
    {
        int value = info.skilLevel * 14;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE_ADD, value);
    }

    public void CalcBuff_MagicalDefense_Add_15(SkillScriptInfo info)
    {
        int value = info.skilLevel * 15;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE_ADD, value);
    }

    public void CalcBuff_MagicalDefense_Add_27(SkillScriptInfo info)
    {
        int value = info.skilLevel * 27;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE_ADD, value);
    }

    public void CalcBuff_MagicalDefense_Add_30(SkillScriptInfo info)
    {
        int value = info.skilLevel * 30;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE_ADD, value);
    }

    public void CalcBuff_MagicalDefense_Add_40(SkillScriptInfo info)
    {
        int value = info.skilLevel * 40;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE_ADD, value);
    }

    /// <summary>
    /// Negative factor. Example: skilLevel 2 gives -108.
    /// </summary>
    public void CalcDEBuff_MagicalDefense_Add_54(SkillScriptInfo info)
    {
        int value = info.skilLevel * -54;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE_ADD, value);
    }

    /// <summary>
    /// Example: skilLevel 2 gives -160.
    /// </summary>
    public void CalcDEBuff_MagicalDefense_Add_80(SkillScriptInfo info)
    {
        int value = info.skilLevel * -80;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE_ADD, value);
    }

    /// <summary>
    /// Fixed magical defence additions from 60 to 150 in steps of 10. The level is ignored.
    /// </summary>
    public void CalcBuff_MagicalDefense_Add_60_Fix(SkillScriptInfo info)
    {
        int value = 60;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE_ADD, value);
    }

    public void CalcBuff_MagicalDefense_Add_70_Fix(SkillScriptInfo info)
    {
        int value = 70;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE_ADD, value);
    }

    public void CalcBuff_MagicalDefense_Add_80_Fix(SkillScriptInfo info)
    {
        int value = 80;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE_ADD, value);
    }

    public void CalcBuff_MagicalDefense_Add_90_Fix(SkillScriptInfo info)
    {
        int value = 90;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE_ADD, value);
    }

    public void CalcBuff_MagicalDefense_Add_100_Fix(SkillScriptInfo info)
    {
        int value = 100;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE_ADD, value);
    }

    public void CalcBuff_MagicalDefense_Add_110_Fix(SkillScriptInfo info)
    {
        int value = 110;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE_ADD, value);
    }

    public void CalcBuff_MagicalDefense_Add_120_Fix(SkillScriptInfo info)
    {
        int value = 120;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE_ADD, value);
    }

    public void CalcBuff_MagicalDefense_Add_130_Fix(SkillScriptInfo info)
    {
        int value = 130;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE_ADD, value);
    }

    public void CalcBuff_MagicalDefense_Add_140_Fix(SkillScriptInfo info)
    {
        int value = 140;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE_ADD, value);
    }

    public void CalcBuff_MagicalDefense_Add_150_Fix(SkillScriptInfo info)
    {
        int value = 150;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE_ADD, value);
    }

    /// <summary>
    /// Small negative per-level amounts. Example: skilLevel 4 gives -20.
    /// </summary>
    public void CalcDEBuff_MagicalDefense_Add_m5(SkillScriptInfo info)
    {
        int value = info.skilLevel * -5;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE_ADD, value);
    }

    public void CalcDEBuff_MagicalDefense_Add_m10(SkillScriptInfo info)
    {
        int value = info.skilLevel * -10;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE_ADD, value);
    }

    public void CalcDEBuff_MagicalDefense_Add_m15(SkillScriptInfo info)
    {
        int value = info.skilLevel * -15;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE_ADD, value);
    }

    public void CalcDEBuff_MagicalDefense_Add_m20(SkillScriptInfo info)
    {
        int value = info.skilLevel * -20;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE_ADD, value);
    }

    /// <summary>
    /// 3 + 3 * skilLevel, which is 3 * (level + 1). Example: level 4 gives 15.
    /// </summary>
    public void CalcBuff_MagicalDefense_Base_Add_3(SkillScriptInfo info)
    {
        int value = 3 + info.skilLevel * 3;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE_ADD, value);
    }

    public void CalcBuff_MagicalDefense_Base_Add_5(SkillScriptInfo info)
    {
        int value = 5 + info.skilLevel * 5;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE_ADD, value);
    }

    /// <summary>
    /// 6 + 6 * skilLevel. Example: level 4 gives 30.
    /// </summary>
    public void CalcBuff_MagicalDefense_Base_Add_6(SkillScriptInfo info)
    {
        int value = 6 + info.skilLevel * 6;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE_ADD, value);
    }

    /// <summary>
    /// 10 + 10 * skilLevel. Example: level 4 gives 50.
    /// </summary>
    public void CalcBuff_MagicalDefense_Base_Add_10(SkillScriptInfo info)
    {
        int value = 10 + info.skilLevel * 10;
        APPLY_EFFECT(MODIFY_MAGICAL_DEFENSE_ADD, value);
    }

    /// <summary>
    /// Movement changes on code 2 are raw signed counts. Buffs add 1 to 4, and info is unused.
    /// </summary>
    public void CalcBuff_Move_1(object info)
    {
        int value = 1;
        APPLY_EFFECT(MODIFY_MOVE, value);
    }

    public void CalcBuff_Move_2(object info)
    {
        int value = 2;
        APPLY_EFFECT(MODIFY_MOVE, value);
    }

    public void CalcBuff_Move_3(object info)
    {
        int value = 3;
        APPLY_EFFECT(MODIFY_MOVE, value);
    }

    public void CalcBuff_Move_4(object info)
    {
        int value = 4;
        APPLY_EFFECT(MODIFY_MOVE, value);
    }

    /// <summary>
    /// Movement debuffs send the negative of the name number. The values go -1, -2, -3, -4, -6, -8,
    /// -10.
    /// </summary>
    public void CalcDEBuff_Move_1(object info)
    {
        int value = -1;
        APPLY_EFFECT(MODIFY_MOVE, value);
    }

    public void CalcDEBuff_Move_2(object info)
    {
        int value = -2;
        APPLY_EFFECT(MODIFY_MOVE, value);
    }

    public void CalcDEBuff_Move_3(object info)
    {
        int value = -3;
        APPLY_EFFECT(MODIFY_MOVE, value);
    }

    public void CalcDEBuff_Move_4(object info)
    {
        int value = -4;
        APPLY_EFFECT(MODIFY_MOVE, value);
    }

    public void CalcDEBuff_Move_6(object info)
    {
        int value = -6;
        APPLY_EFFECT(MODIFY_MOVE, value);
    }

    public void CalcDEBuff_Move_8(object info)
    {
        int value = -8;
        APPLY_EFFECT(MODIFY_MOVE, value);
    }

    /// <summary>
    /// -10 is the largest movement reduction.
    /// </summary>
    public void CalcDEBuff_Move_10(object info)
    {
        int value = -10;
        APPLY_EFFECT(MODIFY_MOVE, value);
    }

    /// <summary>
    /// Physical attack multipliers on code 50, sending the name number from 101 to 150.
    /// </summary>
    public void CalcBuff_PhysicalAttack_101(SkillScriptInfo info)
    {
        int value = 101;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK, value);
    }

    public void CalcBuff_PhysicalAttack_102(SkillScriptInfo info)
    {
        int value = 102;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK, value);
    }

    public void CalcBuff_PhysicalAttack_103(SkillScriptInfo info)
    {
        int value = 103;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK, value);
    }

    public void CalcBuff_PhysicalAttack_104(SkillScriptInfo info)
    {
        int value = 104;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK, value);
    }

    public void CalcBuff_PhysicalAttack_105(SkillScriptInfo info)
    {
        int value = 105;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK, value);
    }

    public void CalcBuff_PhysicalAttack_106(SkillScriptInfo info)
    {
        int value = 106;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK, value);
    }

    public void CalcBuff_PhysicalAttack_107(SkillScriptInfo info)
    {
        int value = 107;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK, value);
    }

    public void CalcBuff_PhysicalAttack_108(SkillScriptInfo info)
    {
        int value = 108;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK, value);
    }

    public void CalcBuff_PhysicalAttack_109(SkillScriptInfo info)
    {
        int value = 109;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK, value);
    }

    public void CalcBuff_PhysicalAttack_110(SkillScriptInfo info)
    {
        int value = 110;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK, value);
    }

    public void CalcBuff_PhysicalAttack_111(SkillScriptInfo info)
    {
        int value = 111;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK, value);
    }

    public void CalcBuff_PhysicalAttack_112(SkillScriptInfo info)
    {
        int value = 112;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK, value);
    }

    public void CalcBuff_PhysicalAttack_113(SkillScriptInfo info)
    {
        int value = 113;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK, value);
    }

    public void CalcBuff_PhysicalAttack_114(SkillScriptInfo info)
    {
        int value = 114;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK, value);
    }

    public void CalcBuff_PhysicalAttack_115(SkillScriptInfo info)
    {
        int value = 115;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK, value);
    }

    public void CalcBuff_PhysicalAttack_116(SkillScriptInfo info)
    {
        int value = 116;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK, value);
    }

    public void CalcBuff_PhysicalAttack_117(SkillScriptInfo info)
    {
        int value = 117;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK, value);
    }

    public void CalcBuff_PhysicalAttack_118(SkillScriptInfo info)
    {
        int value = 118;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK, value);
    }

    public void CalcBuff_PhysicalAttack_119(SkillScriptInfo info)
    {
        int value = 119;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK, value);
    }

    public void CalcBuff_PhysicalAttack_120(SkillScriptInfo info)
    {
        int value = 120;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK, value);
    }

    public void CalcBuff_PhysicalAttack_123(SkillScriptInfo info)
    {
        int value = 123;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK, value);
    }

    public void CalcBuff_PhysicalAttack_125(SkillScriptInfo info)
    {
        int value = 125;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK, value);
    }

    public void CalcBuff_PhysicalAttack_130(SkillScriptInfo info)
    {
        int value = 130;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK, value);
    }

    public void CalcBuff_PhysicalAttack_135(SkillScriptInfo info)
    {
        int value = 135;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK, value);
    }

    /// <summary>
    /// 150 is the top physical attack multiplier.
    /// </summary>
    public void CalcBuff_PhysicalAttack_150(SkillScriptInfo info)
    {
        int value = 150;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK, value);
    }

    /// <summary>
    /// Additive physical attack on code 51: skilLevel times the suffix. A null info throws before
    /// anything is sent.
    /// </summary>
    public void CalcBuff_PhysicalAttack_Add_1(SkillScriptInfo info)
    {
        int value = info.skilLevel * 1;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK_ADD, value);
    }

    public void CalcBuff_PhysicalAttack_Add_2(SkillScriptInfo info)
    {
        int value = info.skilLevel * 2;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK_ADD, value);
    }

    public void CalcBuff_PhysicalAttack_Add_3(SkillScriptInfo info)
    {
        int value = info.skilLevel * 3;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK_ADD, value);
    }

    public void CalcBuff_PhysicalAttack_Add_5(SkillScriptInfo info)
    {
        int value = info.skilLevel * 5;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK_ADD, value);
    }

    public void CalcBuff_PhysicalAttack_Add_10(SkillScriptInfo info)
    {
        int value = info.skilLevel * 10;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK_ADD, value);
    }

    /// <summary>
    /// Example: skilLevel 4 gives 100.
    /// </summary>
    public void CalcBuff_PhysicalAttack_Add_25(SkillScriptInfo info)
    {
        int value = info.skilLevel * 25;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK_ADD, value);
    }

    public void CalcBuff_PhysicalAttack_Add_27(SkillScriptInfo info)
    {
        int value = info.skilLevel * 27;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK_ADD, value);
    }

    public void CalcBuff_PhysicalAttack_Add_44(SkillScriptInfo info)
    {
        int value = info.skilLevel * 44;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK_ADD, value);
    }

    public void CalcBuff_PhysicalAttack_Add_50(SkillScriptInfo info)
    {
        int value = info.skilLevel * 50;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK_ADD, value);
    }

    public void CalcBuff_PhysicalAttack_Add_88(SkillScriptInfo info)
    {
        int value = info.skilLevel * 88;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK_ADD, value);
    }

    public void CalcBuff_PhysicalAttack_Add_100(SkillScriptInfo info)
    {
        int value = info.skilLevel * 100;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK_ADD, value);
    }

    public void CalcBuff_PhysicalAttack_Add_132(SkillScriptInfo info)
    {
        int value = info.skilLevel * 132;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK_ADD, value);
    }

    public void CalcBuff_PhysicalAttack_Add_175(SkillScriptInfo info)
    {
        int value = info.skilLevel * 175;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK_ADD, value);
    }

    /// <summary>
    /// Example: skilLevel 4 gives 1052.
    /// </summary>
    public void CalcBuff_PhysicalAttack_Add_263(SkillScriptInfo info)
    {
        int value = info.skilLevel * 263;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK_ADD, value);
    }

    /// <summary>
    /// Negative factor. Example: skilLevel 4 gives -704.
    /// </summary>
    public void CalcDEBuff_PhysicalAttack_Add_176(SkillScriptInfo info)
    {
        int value = info.skilLevel * -176;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK_ADD, value);
    }

    public void CalcDEBuff_PhysicalAttack_Add_264(SkillScriptInfo info)
    {
        int value = info.skilLevel * -264;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK_ADD, value);
    }

    /// <summary>
    /// Fixed physical attack additions from 50 to 500 in steps of 50. The level is ignored.
    /// </summary>
    public void CalcBuff_PhysicalAttack_Add_50_Fix(SkillScriptInfo info)
    {
        int value = 50;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK_ADD, value);
    }

    public void CalcBuff_PhysicalAttack_Add_100_Fix(SkillScriptInfo info)
    {
        int value = 100;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK_ADD, value);
    }

    public void CalcBuff_PhysicalAttack_Add_150_Fix(SkillScriptInfo info)
    {
        int value = 150;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK_ADD, value);
    }

    public void CalcBuff_PhysicalAttack_Add_200_Fix(SkillScriptInfo info)
    {
        int value = 200;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK_ADD, value);
    }

    public void CalcBuff_PhysicalAttack_Add_250_Fix(SkillScriptInfo info)
    {
        int value = 250;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK_ADD, value);
    }

    public void CalcBuff_PhysicalAttack_Add_300_Fix(SkillScriptInfo info)
    {
        int value = 300;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK_ADD, value);
    }

    public void CalcBuff_PhysicalAttack_Add_350_Fix(SkillScriptInfo info)
    {
        int value = 350;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK_ADD, value);
    }

    public void CalcBuff_PhysicalAttack_Add_400_Fix(SkillScriptInfo info)
    {
        int value = 400;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK_ADD, value);
    }

    public void CalcBuff_PhysicalAttack_Add_450_Fix(SkillScriptInfo info)
    {
        int value = 450;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK_ADD, value);
    }

    public void CalcBuff_PhysicalAttack_Add_500_Fix(SkillScriptInfo info)
    {
        int value = 500;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK_ADD, value);
    }

    // 물리 공격력이 5% 감소한다.
    public void CalcDEBuff_PhysicalAttack_5(SkillScriptInfo info)
    {
        // On code 50 with the buffs above, so 95 sits just under their 101 floor.
        int value = 95;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK, value);
    }

    // 물리 공격력이 10% 감소한다.
    public void CalcDEBuff_PhysicalAttack_10(SkillScriptInfo info)
    {
        int value = 90;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK, value);
    }

    // 물리 공격력이 15% 감소한다.
    public void CalcDEBuff_PhysicalAttack_15(SkillScriptInfo info)
    {
        int value = 85;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK, value);
    }

    // 물리 공격력이 20% 감소한다.
    public void CalcDEBuff_PhysicalAttack_20(SkillScriptInfo info)
    {
        int value = 80;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK, value);
    }

    // 물리 공격력이 25% 감소한다.
    public void CalcDEBuff_PhysicalAttack_25(SkillScriptInfo info)
    {
        int value = 75;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK, value);
    }

    // 물리 공격력이 30% 감소한다.
    public void CalcDEBuff_PhysicalAttack_30(SkillScriptInfo info)
    {
        int value = 70;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK, value);
    }

    // 물리 공격력이 35% 감소한다.
    public void CalcDEBuff_PhysicalAttack_35(SkillScriptInfo info)
    {
        int value = 65;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK, value);
    }

    // 물리 공격력이 40% 감소한다.
    public void CalcDEBuff_PhysicalAttack_40(SkillScriptInfo info)
    {
        int value = 60;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK, value);
    }

    // 물리 공격력이 45% 감소한다.
    public void CalcDEBuff_PhysicalAttack_45(SkillScriptInfo info)
    {
        int value = 55;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK, value);
    }

    // 물리 공격력이 50% 감소한다.
    public void CalcDEBuff_PhysicalAttack_50(SkillScriptInfo info)
    {
        int value = 50;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK, value);
    }

    // 물리 공격력이 55% 감소한다.
    public void CalcDEBuff_PhysicalAttack_55(SkillScriptInfo info)
    {
        int value = 45;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK, value);
    }

    // 물리 공격력이 60% 감소한다.
    public void CalcDEBuff_PhysicalAttack_60(SkillScriptInfo info)
    {
        int value = 40;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK, value);
    }

    // 물리 공격력이 65% 감소한다.
    public void CalcDEBuff_PhysicalAttack_65(SkillScriptInfo info)
    {
        int value = 35;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK, value);
    }

    // 물리 공격력이 70% 감소한다.
    public void CalcDEBuff_PhysicalAttack_70(SkillScriptInfo info)
    {
        int value = 30;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK, value);
    }

    // 물리 공격력이 75% 감소한다.
    public void CalcDEBuff_PhysicalAttack_75(SkillScriptInfo info)
    {
        int value = 25;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK, value);
    }

    // 물리 공격력이 80% 감소한다.
    public void CalcDEBuff_PhysicalAttack_80(SkillScriptInfo info)
    {
        int value = 20;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK, value);
    }

    // 물리 공격력이 85% 감소한다.
    public void CalcDEBuff_PhysicalAttack_85(SkillScriptInfo info)
    {
        int value = 15;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK, value);
    }

    // 물리 공격력이 90% 감소한다.
    public void CalcDEBuff_PhysicalAttack_90(SkillScriptInfo info)
    {
        int value = 10;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK, value);
    }

    // 물리 공격력이 95% 감소한다.
    public void CalcDEBuff_PhysicalAttack_95(SkillScriptInfo info)
    {
        int value = 5;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK, value);
    }

    // 물리 공격력이 99% 감소한다.
    public void CalcDEBuff_PhysicalAttack_99(SkillScriptInfo info)
    {
        int value = 1;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK, value);
    }

    // 물리 공격력이 100% 감소한다.
    public void CalcDEBuff_PhysicalAttack_100(SkillScriptInfo info)
    {
        // 0 is the floor for the physical attack multiplier.
        int value = 0;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK, value);
    }

    /// <summary>
    /// Negative per-level amounts on code 51. Example: skilLevel 3 gives -15.
    /// </summary>
    public void CalcDEBuff_PhysicalAttack_Add_m5(SkillScriptInfo info)
    {
        int value = info.skilLevel * -5;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK_ADD, value);
    }

    public void CalcDEBuff_PhysicalAttack_Add_m10(SkillScriptInfo info)
    {
        int value = info.skilLevel * -10;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK_ADD, value);
    }

    /// <summary>
    /// 10 + 10 * skilLevel. Example: level 3 gives 40.
    /// </summary>
    public void CalcBuff_PhysicalAttack_Base_Add_10(SkillScriptInfo info)
    {
        int value = 10 + info.skilLevel * 10;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK_ADD, value);
    }

    /// <summary>
    /// Base 10 with a step of 20. Example: level 3 gives 70.
    /// </summary>
    public void CalcBuff_PhysicalAttack_Base_Add_20(SkillScriptInfo info)
    {
        int value = 10 + info.skilLevel * 20;
        APPLY_EFFECT(MODIFY_PHYSICAL_ATTACK_ADD, value);
    }

    /// <summary>
    /// Physical defence multipliers on code 52, sending the name number from 101 to 200.
    /// </summary>
    public void CalcBuff_PhysicalDefense_101(SkillScriptInfo info)
    {
        int value = 101;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    public void CalcBuff_PhysicalDefense_102(SkillScriptInfo info)
    {
        int value = 102;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    public void CalcBuff_PhysicalDefense_103(SkillScriptInfo info)
    {
        int value = 103;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    public void CalcBuff_PhysicalDefense_104(SkillScriptInfo info)
    {
        int value = 104;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    public void CalcBuff_PhysicalDefense_105(SkillScriptInfo info)
    {
        int value = 105;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    public void CalcBuff_PhysicalDefense_106(SkillScriptInfo info)
    {
        int value = 106;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    public void CalcBuff_PhysicalDefense_107(SkillScriptInfo info)
    {
        int value = 107;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    public void CalcBuff_PhysicalDefense_108(SkillScriptInfo info)
    {
        int value = 108;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    public void CalcBuff_PhysicalDefense_109(SkillScriptInfo info)
    {
        int value = 109;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    public void CalcBuff_PhysicalDefense_110(SkillScriptInfo info)
    {
        int value = 110;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    public void CalcBuff_PhysicalDefense_111(SkillScriptInfo info)
    {
        int value = 111;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    public void CalcBuff_PhysicalDefense_112(SkillScriptInfo info)
    {
        int value = 112;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    public void CalcBuff_PhysicalDefense_113(SkillScriptInfo info)
    {
        int value = 113;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    public void CalcBuff_PhysicalDefense_114(SkillScriptInfo info)
    {
        int value = 114;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    public void CalcBuff_PhysicalDefense_115(SkillScriptInfo info)
    {
        int value = 115;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    public void CalcBuff_PhysicalDefense_116(SkillScriptInfo info)
    {
        int value = 116;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    public void CalcBuff_PhysicalDefense_117(SkillScriptInfo info)
    {
        int value = 117;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    public void CalcBuff_PhysicalDefense_118(SkillScriptInfo info)
    {
        int value = 118;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    public void CalcBuff_PhysicalDefense_119(SkillScriptInfo info)
    {
        int value = 119;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    public void CalcBuff_PhysicalDefense_120(SkillScriptInfo info)
    {
        int value = 120;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    public void CalcBuff_PhysicalDefense_123(SkillScriptInfo info)
    {
        int value = 123;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    public void CalcBuff_PhysicalDefense_125(SkillScriptInfo info)
    {
        int value = 125;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    public void CalcBuff_PhysicalDefense_130(SkillScriptInfo info)
    {
        int value = 130;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    public void CalcBuff_PhysicalDefense_135(SkillScriptInfo info)
    {
        int value = 135;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    public void CalcBuff_PhysicalDefense_140(SkillScriptInfo info)
    {
        int value = 140;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    public void CalcBuff_PhysicalDefense_150(SkillScriptInfo info)
    {
        int value = 150;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    /// <summary>
    /// 200 doubles the neutral 100.
    /// </summary>
    public void CalcBuff_PhysicalDefense_200(SkillScriptInfo info)
    {
        int value = 200;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    // 물리 방어력이 5% 감소한다.
    public void CalcDEBuff_PhysicalDefense_5(SkillScriptInfo info)
    {
        // Same code 52 as the physical defence buffs.
        int value = 95;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    // 물리 방어력이 10% 감소한다.
    public void CalcDEBuff_PhysicalDefense_10(SkillScriptInfo info)
    {
        int value = 90;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    // 물리 방어력이 15% 감소한다.
    public void CalcDEBuff_PhysicalDefense_15(SkillScriptInfo info)
    {
        int value = 85;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    // 물리 방어력이 20% 감소한다.
    public void CalcDEBuff_PhysicalDefense_20(SkillScriptInfo info)
    {
        int value = 80;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    // 물리 방어력이 25% 감소한다.
    public void CalcDEBuff_PhysicalDefense_25(SkillScriptInfo info)
    {
        int value = 75;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    // 물리 방어력이 30% 감소한다.
    public void CalcDEBuff_PhysicalDefense_30(SkillScriptInfo info)
    {
        int value = 70;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    // 물리 방어력이 35% 감소한다.
    public void CalcDEBuff_PhysicalDefense_35(SkillScriptInfo info)
    {
        int value = 65;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    // 물리 방어력이 40% 감소한다.
    public void CalcDEBuff_PhysicalDefense_40(SkillScriptInfo info)
    {
        int value = 60;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    // 물리 방어력이 45% 감소한다.
    public void CalcDEBuff_PhysicalDefense_45(SkillScriptInfo info)
    {
        int value = 55;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    // 물리 방어력이 50% 감소한다.
    public void CalcDEBuff_PhysicalDefense_50(SkillScriptInfo info)
    {
        int value = 50;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    // 물리 방어력이 55% 감소한다.
    public void CalcDEBuff_PhysicalDefense_55(SkillScriptInfo info)
    {
        int value = 45;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    // 물리 방어력이 60% 감소한다.
    public void CalcDEBuff_PhysicalDefense_60(SkillScriptInfo info)
    {
        int value = 40;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    // 물리 방어력이 65% 감소한다.
    public void CalcDEBuff_PhysicalDefense_65(SkillScriptInfo info)
    {
        int value = 35;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    // 물리 방어력이 70% 감소한다.
    public void CalcDEBuff_PhysicalDefense_70(SkillScriptInfo info)
    {
        int value = 30;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    // 물리 방어력이 75% 감소한다.
    public void CalcDEBuff_PhysicalDefense_75(SkillScriptInfo info)
    {
        int value = 25;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    // 물리 방어력이 80% 감소한다.
    public void CalcDEBuff_PhysicalDefense_80(SkillScriptInfo info)
    {
        int value = 20;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    // 물리 방어력이 85% 감소한다.
    public void CalcDEBuff_PhysicalDefense_85(SkillScriptInfo info)
    {
        int value = 15;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    // 물리 방어력이 90% 감소한다.
    public void CalcDEBuff_PhysicalDefense_90(SkillScriptInfo info)
    {
        int value = 10;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    // 물리 방어력이 95% 감소한다.
    public void CalcDEBuff_PhysicalDefense_95(SkillScriptInfo info)
    {
        int value = 5;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    // 물리 방어력이 99% 감소한다.
    public void CalcDEBuff_PhysicalDefense_99(SkillScriptInfo info)
    {
        int value = 1;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    // 물리 방어력이 100% 감소한다.
    public void CalcDEBuff_PhysicalDefense_100(SkillScriptInfo info)
    {
        // 0 is the floor of this family.
        int value = 0;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    /// <summary>
    /// Additive physical defence on code 53: skilLevel times the suffix.
    /// </summary>
    public void CalcBuff_PhysicalDefense_Add_1(SkillScriptInfo info)
    {
        int value = info.skilLevel * 1;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE_ADD, value);
    }

    public void CalcBuff_PhysicalDefense_Add_2(SkillScriptInfo info)
    {
        int value = info.skilLevel * 2;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE_ADD, value);
    }

    public void CalcBuff_PhysicalDefense_Add_3(SkillScriptInfo info)
    {
        int value = info.skilLevel * 3;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE_ADD, value);
    }

    public void CalcBuff_PhysicalDefense_Add_4(SkillScriptInfo info)
    {
        int value = info.skilLevel * 4;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE_ADD, value);
    }

    public void CalcBuff_PhysicalDefense_Add_5(SkillScriptInfo info)
    {
        int value = info.skilLevel * 5;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE_ADD, value);
    }

    public void CalcBuff_PhysicalDefense_Add_7(SkillScriptInfo info)
    {
        int value = info.skilLevel * 7;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE_ADD, value);
    }

    public void CalcBuff_PhysicalDefense_Add_8(SkillScriptInfo info)
    {
        int value = info.skilLevel * 8;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE_ADD, value);
    }

    public void CalcBuff_PhysicalDefense_Add_10(SkillScriptInfo info)
    {
        int value = info.skilLevel * 10;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE_ADD, value);
    }

    public void CalcBuff_PhysicalDefense_Add_14(SkillScriptInfo info)
    {
        int value = info.skilLevel * 14;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE_ADD, value);
    }

    public void CalcBuff_PhysicalDefense_Add_15(SkillScriptInfo info)
    {
        int value = info.skilLevel * 15;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE_ADD, value);
    }

    public void CalcBuff_PhysicalDefense_Add_27(SkillScriptInfo info)
    {
        int value = info.skilLevel * 27;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE_ADD, value);
    }

    public void CalcBuff_PhysicalDefense_Add_30(SkillScriptInfo info)
    {
        int value = info.skilLevel * 30;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE_ADD, value);
    }

    public void CalcBuff_PhysicalDefense_Add_40(SkillScriptInfo info)
    {
        int value = info.skilLevel * 40;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE_ADD, value);
    }

    /// <summary>
    /// Negative factor. Example: skilLevel 2 gives -108.
    /// </summary>
    public void CalcDEBuff_PhysicalDefense_Add_54(SkillScriptInfo info)
    {
        int value = info.skilLevel * -54;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE_ADD, value);
    }

    public void CalcDEBuff_PhysicalDefense_Add_80(SkillScriptInfo info)
    {
        int value = info.skilLevel * -80;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE_ADD, value);
    }

    /// <summary>
    /// Fixed physical defence additions from 60 to 150 in steps of 10.
    /// </summary>
    public void CalcBuff_PhysicalDefense_Add_60_Fix(SkillScriptInfo info)
    {
        int value = 60;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE_ADD, value);
    }

    public void CalcBuff_PhysicalDefense_Add_70_Fix(SkillScriptInfo info)
    {
        int value = 70;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE_ADD, value);
    }

    public void CalcBuff_PhysicalDefense_Add_80_Fix(SkillScriptInfo info)
    {
        int value = 80;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE_ADD, value);
    }

    public void CalcBuff_PhysicalDefense_Add_90_Fix(SkillScriptInfo info)
    {
        int value = 90;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE_ADD, value);
    }

    public void CalcBuff_PhysicalDefense_Add_100_Fix(SkillScriptInfo info)
    {
        int value = 100;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE_ADD, value);
    }

    public void CalcBuff_PhysicalDefense_Add_110_Fix(SkillScriptInfo info)
    {
        int value = 110;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE_ADD, value);
    }

    public void CalcBuff_PhysicalDefense_Add_120_Fix(SkillScriptInfo info)
    {
        int value = 120;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE_ADD, value);
    }

    public void CalcBuff_PhysicalDefense_Add_130_Fix(SkillScriptInfo info)
    {
        int value = 130;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE_ADD, value);
    }

    public void CalcBuff_PhysicalDefense_Add_140_Fix(SkillScriptInfo info)
    {
        int value = 140;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE_ADD, value);
    }

    public void CalcBuff_PhysicalDefense_Add_150_Fix(SkillScriptInfo info)
    {
        int value = 150;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE_ADD, value);
    }

    /// <summary>
    /// 3 + 3 * skilLevel. Example: level 4 gives 15.
    /// </summary>
    public void CalcBuff_PhysicalDefense_Base_Add_3(SkillScriptInfo info)
    {
        int value = 3 + info.skilLevel * 3;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE_ADD, value);
    }

    /// <summary>
    /// Base 3 with a step of 6. Example: level 4 gives 27, while CalcBuff_MagicalDefense_Base_Add_6
    /// gives 30 at that level because its base is 6.
    /// </summary>
    public void CalcBuff_PhysicalDefense_Base_Add_6(SkillScriptInfo info)
    {
        int value = 3 + info.skilLevel * 6;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE_ADD, value);
    }

    // 물리 방어력이 35% 감소한다.
    public void CalcDEBuff_PhysicalDefense_m35(SkillScriptInfo info)
    {
        // Sends the same 65 as CalcDEBuff_PhysicalDefense_35 on the same code.
        int value = 65;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    // 물리 방어력이 50% 감소한다.
    public void CalcDEBuff_PhysicalDefense_m50(SkillScriptInfo info)
    {
        // Identical in value to CalcDEBuff_PhysicalDefense_50.
        int value = 50;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    // 물리 방어력이 60% 감소한다.
    public void CalcDEBuff_PhysicalDefense_m60(SkillScriptInfo info)
    {
        int value = 40;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    // 물리 방어력이 65% 감소한다.
    public void CalcDEBuff_PhysicalDefense_m65(SkillScriptInfo info)
    {
        int value = 35;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    // 물리 방어력이 70% 감소한다.
    public void CalcDEBuff_PhysicalDefense_m70(SkillScriptInfo info)
    {
        int value = 30;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    // 물리 방어력이 75% 감소한다.
    public void CalcDEBuff_PhysicalDefense_m75(SkillScriptInfo info)
    {
        int value = 25;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    // 물리 방어력이 80% 감소한다.
    public void CalcDEBuff_PhysicalDefense_m80(SkillScriptInfo info)
    {
        // Identical in value to CalcDEBuff_PhysicalDefense_80.
        int value = 20;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE, value);
    }

    /// <summary>
    /// Negative per-level physical defence amounts, listed from -10 down to -1 per level. Example:
    /// skilLevel 3 gives -30.
    /// </summary>
    public void CalcDEBuff_PhysicalDefense_Add_m10(SkillScriptInfo info)
    {
        int value = info.skilLevel * -10;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE_ADD, value);
    }

    public void CalcDEBuff_PhysicalDefense_Add_m5(SkillScriptInfo info)
    {
        int value = info.skilLevel * -5;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE_ADD, value);
    }

    public void CalcDEBuff_PhysicalDefense_Add_m2(SkillScriptInfo info)
    {
        int value = info.skilLevel * -2;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE_ADD, value);
    }

    /// <summary>
    /// Example: skilLevel 3 gives -3.
    /// </summary>
    public void CalcDEBuff_PhysicalDefense_Add_m1(SkillScriptInfo info)
    {
        int value = info.skilLevel * -1;
        APPLY_EFFECT(MODIFY_PHYSICAL_DEFENSE_ADD, value);
    }

    /// <summary>
    /// Reduction buffs on code 6 send 100 minus the name number. A reduction of 100 therefore sends
    /// 0.
    /// </summary>
    public void CalcBuff_Reduce_100(object info)
    {
        int value = 0;
        APPLY_EFFECT(MODIFY_DAMAGE_ADD, value);
    }

    /// <summary>
    /// 100 - 90 = 10.
    /// </summary>
    public void CalcBuff_Reduce_90(object info)
    {
        int value = 10;
        APPLY_EFFECT(MODIFY_DAMAGE_ADD, value);
    }

    public void CalcBuff_Reduce_85(object info)
    {
        int value = 15;
        APPLY_EFFECT(MODIFY_DAMAGE_ADD, value);
    }

    public void CalcBuff_Reduce_80(object info)
    {
        int value = 20;
        APPLY_EFFECT(MODIFY_DAMAGE_ADD, value);
    }

    public void CalcBuff_Reduce_75(object info)
    {
        int value = 25;
        APPLY_EFFECT(MODIFY_DAMAGE_ADD, value);
    }

    public void CalcBuff_Reduce_70(object info)
    {
        int value = 30;
        APPLY_EFFECT(MODIFY_DAMAGE_ADD, value);
    }

    public void CalcBuff_Reduce_65(object info)
    {
        int value = 35;
        APPLY_EFFECT(MODIFY_DAMAGE_ADD, value);
    }

    public void CalcBuff_Reduce_60(object info)
    {
        int value = 40;
        APPLY_EFFECT(MODIFY_DAMAGE_ADD, value);
    }

    public void CalcBuff_Reduce_55(object info)
    {
        int value = 45;
        APPLY_EFFECT(MODIFY_DAMAGE_ADD, value);
    }

    /// <summary>
    /// 100 - 50 = 50, the point where value and name match.
    /// </summary>
    public void CalcBuff_Reduce_50(object info)
    {
        int value = 50;
        APPLY_EFFECT(MODIFY_DAMAGE_ADD, value);
    }

    public void CalcBuff_Reduce_45(object info)
    {
        int value = 55;
        APPLY_EFFECT(MODIFY_DAMAGE_ADD, value);
    }

    public void CalcBuff_Reduce_40(object info)
    {
        int value = 60;
        APPLY_EFFECT(MODIFY_DAMAGE_ADD, value);
    }

    public void CalcBuff_Reduce_35(object info)
    {
        int value = 65;
        APPLY_EFFECT(MODIFY_DAMAGE_ADD, value);
    }

    public void CalcBuff_Reduce_30(object info)
    {
        int value = 70;
        APPLY_EFFECT(MODIFY_DAMAGE_ADD, value);
    }

    public void CalcBuff_Reduce_25(object info)
    {
        int value = 75;
        APPLY_EFFECT(MODIFY_DAMAGE_ADD, value);
    }

    /// <summary>
    /// 100 - 23 = 77. From here the reductions step by 1 or 2 rather than 5.
    /// </summary>
    public void CalcBuff_Reduce_23(object info)
    {
        int value = 77;
        APPLY_EFFECT(MODIFY_DAMAGE_ADD, value);
    }

    public void CalcBuff_Reduce_22(object info)
    {
        int value = 78;
        APPLY_EFFECT(MODIFY_DAMAGE_ADD, value);
    }

    public void CalcBuff_Reduce_20(object info)
    {
        int value = 80;
        APPLY_EFFECT(MODIFY_DAMAGE_ADD, value);
    }

    public void CalcBuff_Reduce_18(object info)
    {
        int value = 82;
        APPLY_EFFECT(MODIFY_DAMAGE_ADD, value);
    }

    public void CalcBuff_Reduce_17(object info)
    {
        int value = 83;
        APPLY_EFFECT(MODIFY_DAMAGE_ADD, value);
    }

    public void CalcBuff_Reduce_15(object info)
    {
        int value = 85;
        APPLY_EFFECT(MODIFY_DAMAGE_ADD, value);
    }

    public void CalcBuff_Reduce_14(object info)
    {
        int value = 86;
        APPLY_EFFECT(MODIFY_DAMAGE_ADD, value);
    }

    public void CalcBuff_Reduce_13(object info)
    {
        int value = 87;
        APPLY_EFFECT(MODIFY_DAMAGE_ADD, value);
    }

    public void CalcBuff_Reduce_12(object info)
    {
        int value = 88;
        APPLY_EFFECT(MODIFY_DAMAGE_ADD, value);
    }

    public void CalcBuff_Reduce_11(object info)
    {
        int value = 89;
        APPLY_EFFECT(MODIFY_DAMAGE_ADD, value);
    }

    public void CalcBuff_Reduce_10(object info)
    {
        int value = 90;
        APPLY_EFFECT(MODIFY_DAMAGE_ADD, value);
    }

    public void CalcBuff_Reduce_9(object info)
    {
        int value = 91;
        APPLY_EFFECT(MODIFY_DAMAGE_ADD, value);
    }

    public void CalcBuff_Reduce_8(object info)
    {
        int value = 92;
        APPLY_EFFECT(MODIFY_DAMAGE_ADD, value);
    }

    public void CalcBuff_Reduce_7(object info)
    {
        int value = 93;
        APPLY_EFFECT(MODIFY_DAMAGE_ADD, value);
    }

    public void CalcBuff_Reduce_6(object info)
    {
        int value = 94;
        APPLY_EFFECT(MODIFY_DAMAGE_ADD, value);
    }

    public void CalcBuff_Reduce_5(object info)
    {
        int value = 95;
        APPLY_EFFECT(MODIFY_DAMAGE_ADD, value);
    }

    public void CalcBuff_Reduce_4(object info)
    {
        int value = 96;
        APPLY_EFFECT(MODIFY_DAMAGE_ADD, value);
    }

    public void CalcBuff_Reduce_3(object info)
    {
        int value = 97;
        APPLY_EFFECT(MODIFY_DAMAGE_ADD, value);
    }

    public void CalcBuff_Reduce_2(object info)
    {
        int value = 98;
        APPLY_EFFECT(MODIFY_DAMAGE_ADD, value);
    }

    /// <summary>
    /// 100 - 1 = 99, the closest to the neutral 100.
    /// </summary>
    public void CalcBuff_Reduce_1(object info)
    {
        int value = 99;
        APPLY_EFFECT(MODIFY_DAMAGE_ADD, value);
    }

    // 피해받는 데미지가 3% 증가한다.
    public void CalcDEBuff_Reduce_3(object info)
    {
        // The damage-taken increases send 100 plus the name number, the mirror of the reduction
        // buffs above.
        int value = 103;
        APPLY_EFFECT(MODIFY_DAMAGE_ADD, value);
    }

    // 피해받는 데미지가 6% 증가한다.
    public void CalcDEBuff_Reduce_6(object info)
    {
        int value = 106;
        APPLY_EFFECT(MODIFY_DAMAGE_ADD, value);
    }

    // 피해받는 데미지가 10% 증가한다.
    public void CalcDEBuff_Reduce_10(object info)
    {
        int value = 110;
        APPLY_EFFECT(MODIFY_DAMAGE_ADD, value);
    }

    // 피해받는 데미지가 15% 증가한다.
    public void CalcDEBuff_Reduce_15(object info)
    {
        int value = 115;
        APPLY_EFFECT(MODIFY_DAMAGE_ADD, value);
    }

    // 피해받는 데미지가 20% 증가한다.
    public void CalcDEBuff_Reduce_20(object info)
    {
        int value = 120;
        APPLY_EFFECT(MODIFY_DAMAGE_ADD, value);
    }

    // 피해받는 데미지가 25% 증가한다.
    public void CalcDEBuff_Reduce_25(object info)
    {
        int value = 125;
        APPLY_EFFECT(MODIFY_DAMAGE_ADD, value);
    }

    // 피해받는 데미지가 30% 증가한다.
    public void CalcDEBuff_Reduce_30(object info)
    {
        int value = 130;
        APPLY_EFFECT(MODIFY_DAMAGE_ADD, value);
    }

    // 피해받는 데미지가 35% 증가한다.
    public void CalcDEBuff_Reduce_35(object info)
    {
        int value = 135;
        APPLY_EFFECT(MODIFY_DAMAGE_ADD, value);
    }

    /// <summary>
    /// 100 + 40 = 140, following the same rule as the commented methods above.
    /// </summary>
    public void CalcDEBuff_Reduce_40(object info)
    {
        int value = 140;
        APPLY_EFFECT(MODIFY_DAMAGE_ADD, value);
    }

    /// <summary>
    /// Unit-type advantage multipliers on code 7. They send the name number, from 110 to 150. info
    /// is unused.
    /// </summary>
    public void CalcBuff_UnitTypeAdv_110(object info)
    {
        int value = 110;
        APPLY_EFFECT(MODIFY_UNIT_TYPE_ADVANTAGE, value);
    }

    public void CalcBuff_UnitTypeAdv_112(object info)
    {
        int value = 112;
        APPLY_EFFECT(MODIFY_UNIT_TYPE_ADVANTAGE, value);
    }

    public void CalcBuff_UnitTypeAdv_115(object info)
    {
        int value = 115;
        APPLY_EFFECT(MODIFY_UNIT_TYPE_ADVANTAGE, value);
    }

    public void CalcBuff_UnitTypeAdv_118(object info)
    {
        int value = 118;
        APPLY_EFFECT(MODIFY_UNIT_TYPE_ADVANTAGE, value);
    }

    public void CalcBuff_UnitTypeAdv_120(object info)
    {
        int value = 120;
        APPLY_EFFECT(MODIFY_UNIT_TYPE_ADVANTAGE, value);
    }

    public void CalcBuff_UnitTypeAdv_125(object info)
    {
        int value = 125;
        APPLY_EFFECT(MODIFY_UNIT_TYPE_ADVANTAGE, value);
    }

    public void CalcBuff_UnitTypeAdv_130(object info)
    {
        int value = 130;
        APPLY_EFFECT(MODIFY_UNIT_TYPE_ADVANTAGE, value);
    }

    public void CalcBuff_UnitTypeAdv_135(object info)
    {
        int value = 135;
        APPLY_EFFECT(MODIFY_UNIT_TYPE_ADVANTAGE, value);
    }

    public void CalcBuff_UnitTypeAdv_140(object info)
    {
        int value = 140;
        APPLY_EFFECT(MODIFY_UNIT_TYPE_ADVANTAGE, value);
    }

    public void CalcBuff_UnitTypeAdv_145(object info)
    {
        int value = 145;
        APPLY_EFFECT(MODIFY_UNIT_TYPE_ADVANTAGE, value);
    }

    /// <summary>
    /// 150 is the highest advantage value.
    /// </summary>
    public void CalcBuff_UnitTypeAdv_150(object info)
    {
        int value = 150;
        APPLY_EFFECT(MODIFY_UNIT_TYPE_ADVANTAGE, value);
    }

    #endregion


    #region 특수 스킬

    /// <summary>
    /// Special sub-code 1 with no extra argument. paramList reaches the manager as an empty array,
    /// not null.
    /// </summary>
    public void Cancel_Active_Buff(object info)
    {
        APPLY_EFFECT(SPECIFIC_SKILL, 1);
    }

    /// <summary>
    /// Sub-code 3, also with no extra argument.
    /// </summary>
    public void Cancel_Active_Buff_Enemy(object info)
    {
        APPLY_EFFECT(SPECIFIC_SKILL, 3);
    }

    /// <summary>
    /// Sub-code 2. Sub-codes are not assigned in file order.
    /// </summary>
    public void Prohibit_Action(object info)
    {
        APPLY_EFFECT(SPECIFIC_SKILL, 2);
    }

    /// <summary>
    /// Sub-code 4 carries one extra value, 25, boxed as the single element of paramList.
    /// </summary>
    public void Suck_Enemy_Damage_25(object info)
    {
        APPLY_EFFECT(SPECIFIC_SKILL, 4, 25);
    }

    public void Suck_Enemy_Damage_50(object info)
    {
        APPLY_EFFECT(SPECIFIC_SKILL, 4, 50);
    }

    /// <summary>
    /// Same sub-code 4, with 100 as the extra value.
    /// </summary>
    public void Suck_Enemy_Damage_100(object info)
    {
        APPLY_EFFECT(SPECIFIC_SKILL, 4, 100);
    }

    /// <summary>
    /// Sub-code 5 with extra value 1. The Push_Target_N methods below send N from 2 to 6 on the
    /// same sub-code.
    /// </summary>
    public void Push_Target(object info)
    {
        APPLY_EFFECT(SPECIFIC_SKILL, 5, 1);
    }
    public void Push_Target_2(object info)
    {
        APPLY_EFFECT(SPECIFIC_SKILL, 5, 2);
    }
    public void Push_Target_3(object info)
    {
        APPLY_EFFECT(SPECIFIC_SKILL, 5, 3);
    }
    public void Push_Target_4(object info)
    {
        APPLY_EFFECT(SPECIFIC_SKILL, 5, 4);
    }
    public void Push_Target_5(object info)
    {
        APPLY_EFFECT(SPECIFIC_SKILL, 5, 5);
    }
    /// <summary>
    /// The largest extra value on sub-code 5 is 6.
    /// </summary>
    public void Push_Target_6(object info)
    {
        APPLY_EFFECT(SPECIFIC_SKILL, 5, 6);
    }

    /// <summary>
    /// Sub-code 12. The extra value is the name number times 100, so 25 becomes 2500.
    /// </summary>
    public void Critical_Chance_25(object info)
    {
        APPLY_EFFECT(SPECIFIC_SKILL, 12, 2500);
    }

    public void Critical_Chance_50(object info)
    {
        APPLY_EFFECT(SPECIFIC_SKILL, 12, 5000);
    }

    /// <summary>
    /// 100 times 100 = 10000, the same figure CalcBuff_CriticalDamage_100 sends on code 62.
    /// </summary>
    public void Critical_Chance_100(object info)
    {
        APPLY_EFFECT(SPECIFIC_SKILL, 12, 10000);
    }

    /// <summary>
    /// Sub-code 13, with the same times-100 rule as Critical_Chance: 25 becomes 2500.
    /// </summary>
    public void Avoid_Chance_25(object info)
    {
        APPLY_EFFECT(SPECIFIC_SKILL, 13, 2500);
    }

    public void Avoid_Chance_50(object info)
    {
        APPLY_EFFECT(SPECIFIC_SKILL, 13, 5000);
    }

    public void Avoid_Chance_100(object info)
    {
        APPLY_EFFECT(SPECIFIC_SKILL, 13, 10000);
    }

    /// <summary>
    /// Shares sub-code 5 with the Push_Target methods but sends -1. Only the sign of the extra
    /// value separates it from Push_Target.
    /// </summary>
    public void Pull_Target(object info)
    {
        APPLY_EFFECT(SPECIFIC_SKILL, 5, -1);
    }

    /// <summary>
    /// Sub-code 6 with no extra value. Counter_Attack and Dash_Attack below use 7 and 8 the same
    /// way.
    /// </summary>
    public void Move_Attack(object info)
    {
        APPLY_EFFECT(SPECIFIC_SKILL, 6);
    }

    public void Counter_Attack(object info)
    {
        APPLY_EFFECT(SPECIFIC_SKILL, 7);
    }

    public void Dash_Attack(object info)
    {
        APPLY_EFFECT(SPECIFIC_SKILL, 8);
    }

    /// <summary>
    /// Sub-code 9 with an index from 0 to 3 as the extra value.
    /// </summary>
    public void Drop_Buff_Object_0(object info)
    {
        APPLY_EFFECT(SPECIFIC_SKILL, 9, 0);
    }
    
    public void Drop_Buff_Object_1(object info)
    {
        APPLY_EFFECT(SPECIFIC_SKILL, 9, 1);
    }
    
    public void Drop_Buff_Object_2(object info)
    {
        APPLY_EFFECT(SPECIFIC_SKILL, 9, 2);
    }
    
    public void Drop_Buff_Object_3(object info)
    {
        APPLY_EFFECT(SPECIFIC_SKILL, 9, 3);
    }

    /// <summary>
    /// Sub-code 10 with a level-scaled extra: 3000 + 180 * skilLevel. Example: level 5 gives 3900.
    /// Reading skilLevel needs a non-null info.
    /// </summary>
    public void Shield_3000(SkillScriptInfo info)
    {
        APPLY_EFFECT(SPECIFIC_SKILL, 10, 3000 + (180 * info.skilLevel));
    }

    /// <summary>
    /// 1500 + 250 * skilLevel on the same sub-code. Example: level 5 gives 2750. At level 22 it
    /// gives 7000, which passes Shield_3000's 6960, so the larger base does not always give the
    /// larger shield.
    /// </summary>
    public void Shield_1500(SkillScriptInfo info)
    {
        APPLY_EFFECT(SPECIFIC_SKILL, 10, 1500 + (250 * info.skilLevel));
    }

    /// <summary>
    /// Sub-code 11 with extra value 1.
    /// </summary>
    public void Immune_Fire(object info)
    {
        APPLY_EFFECT(SPECIFIC_SKILL, 11, 1);
    }

    #endregion


    /// <summary>
    /// Reports a check result to the manager singleton. Each check method below calls it exactly
    /// once unless reading info throws first, in which case nothing is reported.
    /// </summary>
    private void RETURN_CHECK_RESULT(bool canActivateSkill)
    {
        SkillScriptManager.Inst.RETURN_CHECK_RESULT(canActivateSkill);
    }

    /// <summary>
    /// Reads info.level, not skilLevel. Only the exact value 999 unlocks; any other level, such as
    /// 998 or 1000, reports false.
    /// </summary>
    public void SKILL_LOCK(SkillScriptInfo info)
    {
        bool unlock = false;
        if (info.level == 999)
        {
            unlock = true;
        }
        RETURN_CHECK_RESULT(unlock);
    }

    /// <summary>
    /// Passes only when jsUnit.unit_type is 1. The letter at the end of the name plays no part in
    /// the test. A null info or jsUnit throws before a result is sent.
    /// </summary>
    public void Check_UnitType1_F(SkillScriptInfo info)
    {
        // Defaults to false, so any unit_type other than the one tested reports false.
        bool type = false;
        if (info.jsUnit.unit_type == 1)
        {
            type = true;
        }
        RETURN_CHECK_RESULT(type);
    }
    /// <summary>
    /// Same pattern as above, testing for unit_type 2.
    /// </summary>
    public void Check_UnitType2_W(SkillScriptInfo info)
    {
        bool type = false;
        if (info.jsUnit.unit_type == 2)
        {
            type = true;
        }
        RETURN_CHECK_RESULT(type);
    }
    public void Check_UnitType3_N(SkillScriptInfo info)
    {
        bool type = false;
        if (info.jsUnit.unit_type == 3)
        {
            type = true;
        }
        RETURN_CHECK_RESULT(type);
    }
    public void Check_UnitType4_D(SkillScriptInfo info)
    {
        bool type = false;
        if (info.jsUnit.unit_type == 4)
        {
            type = true;
        }
        RETURN_CHECK_RESULT(type);
    }
    /// <summary>
    /// Tests for unit_type 5. A unit_type of 0, 6 or higher fails all five unit-type checks.
    /// </summary>
    public void Check_UnitType5_L(SkillScriptInfo info)
    {
        bool type = false;
        if (info.jsUnit.unit_type == 5)
        {
            type = true;
        }
        RETURN_CHECK_RESULT(type);
    }

    /// <summary>
    /// Job checks compare jsUnit.job with a single number and report the match through
    /// RETURN_CHECK_RESULT.
    /// </summary>
    public void Check_JobType_1(SkillScriptInfo info)
    {
        bool type = false;
        if (info.jsUnit.job == 1)
        {
            type = true;
        }
        RETURN_CHECK_RESULT(type);
    }
    public void Check_JobType_2(SkillScriptInfo info)
    {
        bool type = false;
        if (info.jsUnit.job == 2)
        {
            type = true;
        }
        RETURN_CHECK_RESULT(type);
    }
    public void Check_JobType_3(SkillScriptInfo info)
    {
        bool type = false;
        if (info.jsUnit.job == 3)
        {
            type = true;
        }
        RETURN_CHECK_RESULT(type);
    }
    public void Check_JobType_4(SkillScriptInfo info)
    {
        bool type = false;
        if (info.jsUnit.job == 4)
        {
            type = true;
        }
        RETURN_CHECK_RESULT(type);
    }
    /// <summary>
    /// Passes when job is 1 or 3. A job of 2 or 4 fails it.
    /// </summary>
    public void Check_JobType_1and3(SkillScriptInfo info)
    {
        bool type = false;
        if (info.jsUnit.job == 1 || info.jsUnit.job == 3)
        {
            type = true;
        }
        RETURN_CHECK_RESULT(type);
    }
    /// <summary>
    /// Passes when job is 2 or 4, the complement of the previous check within jobs 1 to 4.
    /// </summary>
    public void Check_JobType_2and4(SkillScriptInfo info)
    {
        bool type = false;
        if (info.jsUnit.job == 2 || info.jsUnit.job == 4)
        {
            type = true;
        }
        RETURN_CHECK_RESULT(type);
    }

    /// <summary>
    /// Uses &lt;= 4, so grade 4 passes. Example: grade 3 passes and grade 5 fails.
    /// </summary>
    public void Check_Grade4_Under(SkillScriptInfo info)
    {
        bool type = false;
        if (info.jsUnit.grade <= 4)
        {
            type = true;
        }
        RETURN_CHECK_RESULT(type);
    }

    /// <summary>
    /// Uses &gt;= 4, so grade 4 passes both this check and Check_Grade4_Under, while any other
    /// grade passes exactly one of them.
    /// </summary>
    public void Check_Grade4_Over(SkillScriptInfo info)
    {
        bool type = false;
        if (info.jsUnit.grade >= 4)
        {
            type = true;
        }
        RETURN_CHECK_RESULT(type);
    }

    /// <summary>
    /// Single exit point for all effect requests. It forwards the code, the value and the optional
    /// extra arguments unchanged to SkillScriptManager.Inst.APPLY_EFFECT. When a caller passes no
    /// extras, C# supplies an empty array.
    /// </summary>
    private void APPLY_EFFECT(int buffType, int effectValue, params object[] paramList)
    {
        SkillScriptManager.Inst.APPLY_EFFECT(buffType, effectValue, paramList);        
    }
}
