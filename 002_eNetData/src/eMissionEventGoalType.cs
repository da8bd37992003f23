/// <summary>
/// Nine mission goal kinds, numbered implicitly from 0 to 8.
/// </summary>
public enum eMissionEventGoalType
{
    E_GOAL_TYPE_CONTENT,
    E_GOAL_TYPE_KILLMONSTER,
	E_GOAL_TYPE_OBTAINMONSTER,
	E_GOAL_TYPE_KILLBOSS,
	E_GOAL_TYPE_OBTAINITEM,
	E_GOAL_TYPE_UPGRADEITEM,
	E_GOAL_TYPE_STONE,
	E_GOAL_TYPE_RECALLHERO,
	E_GOAL_TYPE_OBTAINHERO,
}
