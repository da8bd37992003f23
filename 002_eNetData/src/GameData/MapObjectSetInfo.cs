/// <summary>
/// Base of the settings a map object set is created with.
/// </summary>
public class MapObjectSetInfo
{
}
