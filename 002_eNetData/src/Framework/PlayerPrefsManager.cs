/// <summary>
/// Sound volumes from the saved options: the BGM switch maps to volume 1 or 0, as at scene start.
/// </summary>
public static class PlayerPrefsManager
{
	public static float GetBGMVolume()
	{
		return ns.Single<LocalDB>.Instance.Option.BGM ? 1f : 0f;
	}
}
