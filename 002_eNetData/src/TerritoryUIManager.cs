/*
 * Holds the territory screen's UI panels for other code, which reaches them through a scene
 * instance that is found on first use.
 */
using UnityEngine;

public class TerritoryUIManager : MonoBehaviour
{
	public ArenaUI arenaUI;

	public ArenaRewardUI arenaRewardUI;

	public ArenaMatchingUI arenaMatchingUI;

	public TerritoryUIAccountMenu territoryUIAccountMenu;

	public ContentsLockUI contentsLockUI;

	[HideInInspector]
	public static TerritoryUIManager _instance;

	/// <summary>
	/// Finds and caches the first TerritoryUIManager in the scene; when none exists, it logs and
	/// returns null.
	/// </summary>
	public static TerritoryUIManager Instance
	{
		get
		{
			if (null == _instance)
			{
				_instance = (Object.FindObjectOfType(typeof(TerritoryUIManager)) as TerritoryUIManager);
				if (null == _instance)
				{
					NSDebug.DebugLog("Fail to get TerritoryUIManager Instance");
				}
			}
			return _instance;
		}
	}
}
