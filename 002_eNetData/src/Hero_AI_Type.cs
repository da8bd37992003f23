/// <summary>
/// Hero AI kinds BASIC 1, KEEPER 2, HELPER 3; default value 0 matches none.
/// </summary>
public enum Hero_AI_Type
{
	BASIC = 1,
	KEEPER,
	HELPER,
};
