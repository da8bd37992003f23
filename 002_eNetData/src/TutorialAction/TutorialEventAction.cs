/*
 * Declares two tutorial enums: one names the UI touch a tutorial step can wait for, and the other
 * names the kind of step, such as opening UI, dialogue, a delay, a touch wait or a touch block.
 */
namespace TutorialAction
{
    /// <summary>
    /// None is -1, so Conquest_AreaTouch gets 0 and every later member counts up by one from there.
    /// </summary>
    public enum eEventTouchType 
    {
        None = -1,
        Conquest_AreaTouch, // 정벌전.
        Conquest_AreaInfoUITouch,
        Conquest_MatchingUIClose,
        Conquest_TerritoryBtnClose,
        Conquest_ClassTouch,
        Conquest_RankUIClose,
        Conquest_ShowBuffUITouch,

        Territory_DongeonTouch,
        Territory_ConquestTouch,
        Territory_HeroTouch,
        Territory_ItemTouch,

        AdventureUI_1DongeonTouch,
        AdventureUI_2DongeonTouch,
        DungeonUIDetailInfo_NextBtnTouch,
        AdventureDeckUI_HeroPosBtTouch,
        HeroPosInfoUI_Close,
        AdventureDeckUI_BattleStartBtTouch,

        AdventureUI_HardTapBtnTouch,

        AdventureDeckUI_Hero4SlotTouch,
        HeroInventoryUI_1SlotTouch,
        HeroInventoryUI_2SlotTouch,
        HeroInventoryUI_4SlotTouch,
        HeroInventoryUI_1SlotSummonTouch,
        HeroInventoryUI_Close,

        HeroInfoUI_SkillTapTouch,
        HeroInfoUI_1SlotSkillTouch,

        HeroInfoUI_Material1Touch,
        HeroInfoUI_HeroEnchantBtnTouch,
        HeroInfoUI_SoulStoneTouch,
        HeroEnchantEffectUI_OkBtnTouch,
        HeroSummonEffectUI_OkBtnTouch,

        ItemNaviUI_GotoBtnTouch,
        ItemNaviUI_Close,

        ItemInventoryUI_EquipItemTouch,
        ItemInventoryUI_UseItemTouch,

        ItemInventoryUI_1SlotItemTouch,
        ItemInventoryUI_EquipBtnTouch,
        ItemEquipUI_1SlotHeroTouch,
        ItemEquipmentConfirmUI_OKBtnTouch,

        ItemSelllUI_OKBtnTouch,

        ItemInventoryUI_EnchantBtnTouch,
        ItemInfuseUI_1SlotItemTouch,

        ItemInventoryUI_Close,

        ItemInventoryUI_SellBtnTouch,

        HeroInfoUI_Close,
        
        Conquest_AreaInfoUIClose,
        Conquest_DefenseDeckBtnTouch,
        Conquest_AttackDeckBtnTouch,
        Conquest_ShowBuffUIClose,

        HeroInventoryUI_AllHeroesTabTouch,

        Territory_PersuadeTouch,
        HeroPersuadeUI_Close,
        HeroPersuadeUI_Back_OpenBtnTouch,

        /// <summary>
        /// Members after this point take the next implicit numbers; inserting one earlier would
        /// shift the numeric value of every member that follows it.
        /// </summary>
        HeroInventoryUI_3SlotTouch,
        HeroEnchantUI_OK,
    }

    public enum eEventType
    {
        /// <summary>
        /// None is 0 here, unlike eEventTouchType, so a default-initialized field of this type
        /// already equals None and OpenUI is 1.
        /// </summary>
        None = 0,

        OpenUI,         // UI 열기
        Dialogue,       // 대화 내용 보여주기
        DelayTime,      // 지연시간
        Touch,          // 터치 대기
        TouchBlock,     // 터치 차단
        CloseUI,        // UI 닫기
    }
}
