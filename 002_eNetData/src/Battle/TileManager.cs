using UnityEngine;

/// <summary>
/// The scene object that holds the battle map's tiles as children; BattleFacade hands it out.
/// The grid itself is GameManager.map.
/// </summary>
public class TileManager : MonoBehaviour
{
}
