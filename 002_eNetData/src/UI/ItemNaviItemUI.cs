using UnityEngine;

/// <summary>
/// One entry of the item navigation list; an IItemNaviItemPlace redraws itself against it.
/// </summary>
public class ItemNaviItemUI : MonoBehaviour
{
}
