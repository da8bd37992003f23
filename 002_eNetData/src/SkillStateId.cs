/// <summary>
/// Skill states READY 0 to PHASE_LOCK 3; LAST_INDEX 4 equals their count, INVALID -1.
/// </summary>
public enum SkillStateId
{
	INVALID = -1,
	READY = 0,
	COOL_TIME = 1,
	ACTIVATED = 2,
	PHASE_LOCK = 3,
	LAST_INDEX = 4
}
