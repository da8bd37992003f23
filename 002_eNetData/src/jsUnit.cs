/*
 * Exposes a battle Unit to a script engine as read-only lowercase properties. Most values are read
 * live from the unit on each access, while HeroInfo is captured once in the constructor.
 */
using UnityEngine;

public class jsUnit : ScriptParamBase
{
	private Unit _unit = null;
	private HeroInfo _heroInfo = null;

	public jsUnit(object engine, Unit unit)
		:base(engine)
	{
		// unit must be non-null here; unit_type later reads this snapshot.
		HeroInfo heroInfo = unit._unitVars.GetHeroInfo();
		
		_heroInfo = heroInfo;
		_unit = unit;
	}

	// 필요한 경우 스크립트에게 인스턴스 프로퍼티를 굳이 만들어 노출한다.
	public bool isEnemy
	{
		get { return _unit.GetIsEnemy(); }
	}

	public int job
	{
		get { return _unit._armyInfo.job; }
	}

	public int unit_type
	{
		get { return _heroInfo.unit_type; }
	}

	public int grade
	{
		get { return _unit._unitVars.GetGrade(); }
	}

	public int max_grade
	{
		get { return _unit._unitVars.GetMaxGrade(); }
	}

	public int level
	{
		get { return _unit._unitVars.GetLevel(); }
	}

	public int max_level
	{
		get { return _unit._unitVars.GetMaxLevel(); }
	}
}
