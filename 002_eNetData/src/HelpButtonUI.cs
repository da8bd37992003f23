/*
 * Opens the legacy paged help popup when this button is clicked.
 */
using UnityEngine;

public class HelpButtonUI : MonoBehaviour {

    public void OnClick_Help()
    {
        UIManager.Instance.OpenPopup(eUI.Help_Old);
    }

}
