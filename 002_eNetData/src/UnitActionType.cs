/// <summary>
/// Unit action kinds numbered by position, ATTACK 0 through MOVE_ATTACK 5.
/// </summary>
public enum UnitActionType
{
	ATTACK,
	BUFF,
	PASSIVE_BUFF,
	MOVE,
	OBJECT_ATTACK,
    MOVE_ATTACK,
}
