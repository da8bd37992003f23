/// <summary>
/// Args of a battle panel built from a prefab: where and how the panel is placed.
/// </summary>
public class BUI_Prefab_ElementArgs : BUIElementArgs
{
	public UIPrefabLoadInfo _prefabInfo;

	public BUI_Prefab_ElementArgs(UIPrefabLoadInfo prefabInfo)
	{
		_prefabInfo = prefabInfo;
	}
}
