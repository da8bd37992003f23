using UnityEngine;

/// <summary>
/// Battle panel instantiated from a prefab; PreInit puts it under the parent, position and scale
/// that its load info gives.
/// </summary>
public class BUI_Prefab_Element : BattleUI_Element
{
	public override void PreInit(BattleUI battleUI, BattleUI_ID uiId, BUIElementArgs args = null)
	{
		BUI_Prefab_ElementArgs prefabArgs = args as BUI_Prefab_ElementArgs;
		if (prefabArgs != null && prefabArgs._prefabInfo != null)
		{
			UIPrefabLoadInfo info = prefabArgs._prefabInfo;
			transform.parent = info._parent;
			transform.localPosition = info._pos;
			transform.localScale = info._scale;
		}

		base.PreInit(battleUI, uiId, args);
	}
}
