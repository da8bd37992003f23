/*
 * Button handler that toggles the elemental info panel on through BattleUI.
 */
using UnityEngine;

public class ElementalUI : BattleUI_Element {
    public void OnClick_OpenElementalInfo()
    {
        BattleUI.Instance.GetUI(BattleUI_ID.ELEMENTALINFO_UI).Toggle(true);
    }
}
