/*
 * Sort choice panel inside the hero inventory: each sort button calls Sort, which hands the type
 * to the parent HeroInventoryUI.OnSort and then hides the panel.
 */
using UnityEngine;

public class HeroInventoryUI_Sort : wUIElement
{

    public void Sort(eHeroSortType sortType)
    {
        var heroInventoryUI = GetComponentInParent<HeroInventoryUI>();
        if (heroInventoryUI != null)
        {
            heroInventoryUI.OnSort(sortType);
        }

        // The panel hides even when no parent dialog is found.
        SetVisible(false);
    }

    #region UI Event

    public void OnClick_LevelSort()
    {
        Sort(eHeroSortType.Level);
    }

    public void OnClick_AttributeSort()
    {
        Sort(eHeroSortType.Attribute);
    }

    public void OnClick_BattleTypeSort()
    {
        Sort(eHeroSortType.BattleType);
    }

    public void OnClick_EnchantSort()
    {
        Sort(eHeroSortType.Enchant);
    }

    /// <summary>
    /// Hides the panel without changing the sort.
    /// </summary>
    public void OnClick_Blind()
    {
        SetVisible(false);
    }
    #endregion UI Event

}
