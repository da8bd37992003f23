/*
 * Closes the popup through the base class, then deactivates the panel.
 */
using UnityEngine;

public class ElementInfoUI : BattlePopUpPanel {
    public override void OnClose()
    {
        base.OnClose();
        SetActive(false);
    }
}
