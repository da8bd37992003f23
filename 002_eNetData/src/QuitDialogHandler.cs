/*
 * Quit popup: OK quits and closes it, Cancel only closes it, and Link notifies the game server
 * before opening a store page.
 */
using UnityEngine;

public class QuitDialogHandler : wUIDialog {
	public QuitDialogHandler() : base(eUI.Quit) {
	}

    public void OnOk() {
        Application.Quit();

        UIManager.Instance.ClosePopup(this);
    }
    
    public void OnCancel() {
        UIManager.Instance.ClosePopup(this);
    }

    public void OnLink() {
        GameServer.Instance.Request.request_GameLinkNotify(100);
        Application.OpenURL("market://details?id=com.hanbitsoft.theherosway.kakao");
    }
}
