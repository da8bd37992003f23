/// <summary>
/// Target kinds numbered 1 to 8; the default value 0 matches no member.
/// </summary>
public enum SkillTargetType
{
	SELF = 1,
	ALLY = 2,
	ENEMY = 3,

	ALLY_IN_RADIUS = 4,
	ENEMY_IN_RADIUS = 5,
	
	ALL_ALLIES = 6,
	ALL_ENEMIES = 7,

	ENEMY_COLLISION_HIT = 8,
}
