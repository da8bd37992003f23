/// <summary>
/// Callback that receives one int, passed as invenIndex, and returns nothing.
/// </summary>
public delegate void HeroInventorySlotItemClickCallback(int invenIndex);
