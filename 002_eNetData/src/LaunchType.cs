/// <summary>
/// Launch styles with None at 0, so the default value means None.
/// </summary>
public enum LaunchType
{
	None,
	Direct,
	HighAngle,
}
