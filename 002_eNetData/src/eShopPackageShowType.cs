public enum eShopPackageShowType
{
    /// <summary>
    /// None = 0 means no package prompt; the situational triggers start at 1.
    /// </summary>
    None = 0,
    Territory,                      // 영토(아틀란티스)
    HeroInventory,                  // 인벤(XP 부족)
    NoSkillPoint,                   // 기골 부족
    Dungeon,                        // 던전(그리핀돔)
}
