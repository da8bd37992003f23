/// <summary>
/// Matching states 0 to 7, INVALID -1; LAST_INDEX 8 equals the count of states.
/// </summary>
public enum MatchingStateId
{
	INVALID = -1,
	CONNECTION_TEST = 0,
	INITIALIZATION = 1,
	FIND_HOST = 2,
	CONNECT_TO_HOST = 3,
	START_HOST = 4,
	TCP_INITIALIZATION = 5,
	TCP_FIND_USER = 6,
	TCP_MATCH_COMPLETED = 7,
	LAST_INDEX = 8,
}
