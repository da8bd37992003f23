/// <summary>
/// Projectile states FIRE 0 to HIT 2; LAST_INDEX 3 counts them, INVALID -1.
/// </summary>
public enum ProjectileStateId
{
	INVALID = -1,
	FIRE = 0,
	FLY = 1,
	HIT = 2,
	LAST_INDEX = 3
}
