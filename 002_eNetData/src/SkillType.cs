/// <summary>
/// NONE is -1, so the default value 0 is PASSIVE rather than NONE.
/// </summary>
public enum SkillType
{
	NONE = -1,
	PASSIVE = 0,
	ATTACK = 1,
	ACTIVE_BUFF = 2,
	ARMY_FEATURE = 3
}
