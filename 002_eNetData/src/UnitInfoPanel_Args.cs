/*
 * Passes the player info and the enemy flag that UnitInfoPanel.Init reads, alongside the prefab
 * load info.
 */
using UnityEngine;

public class UnitInfoPanel_Args : BUI_Prefab_ElementArgs
{
	public PlayerInfo    _playerInfo;
	public bool          _isEnemy;

	public UnitInfoPanel_Args(UIPrefabLoadInfo prefabInfo, PlayerInfo playerInfo, bool isEnemy) : base(prefabInfo)
	{
		_playerInfo  = playerInfo;
        _isEnemy     = isEnemy;
	}
}
