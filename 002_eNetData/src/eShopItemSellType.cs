/// <summary>
/// Sell types Normal, Promotion, Package and PackageOnDay, numbered 0 to 3.
/// </summary>
public enum eShopItemSellType
{
    Normal = 0,
    Promotion,
    Package,
    PackageOnDay,
}
