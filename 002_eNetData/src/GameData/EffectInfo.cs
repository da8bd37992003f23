/// <summary>
/// One effect entry: the id it is asked by and the name of the object loaded for it.
/// </summary>
[System.Serializable]
public class EffectInfo
{
	public string id;
	public string name;
}
