/*
 * Serializable monster row: Hero_ID, level, grade and enchant level, BaseStrength and BaseCarisma
 * with their type fields, and nine STAT_ values. It ends with two special skill ids sharing a
 * single Skill_level field.
 */
using System;

[Serializable]
public class MonsterInfo{
	public int		Index			        ;
	public int		Hero_ID					;
	public int		level					;
	public int		Hero_Grade				;
	public int		Enchant_level			;
	
	public int		BaseStrength		    ;
	public int		BaseCarisma			    ;
	public int		StrengthType            ;
	public int		CarismaType             ;

	public int		STAT_Physical_DMG	    ;
	public int		STAT_Magical_DMG	    ;
	public int		STAT_Physical_DEF	    ;
	public int		STAT_Magical_DEF	    ;
	public int		STAT_HP				    ;
	public int		STAT_Critical		    ;
	public int		STAT_Avoid			    ;
	public int		STAT_MP				    ;
	public int		STAT_CriticalDamage		;
	
	public int		Special_Skill1		    ;
	public int		Special_Skill2		    ;
	public int		Skill_level				;
}
