/*
 * Drives the menu bar dialog. The chat button is hidden whenever ClientData says the TCP button
 * should not show; this is checked in the constructor and again on every update. The cafe button
 * is hidden during AppleReview. After initialisation, a coroutine polls the post-alarm state every
 * half second and switches the post notice to match, for as long as _bRefreshUI is true. The
 * button handlers open the guide through the platform object or forward to UIManager.
 */
using System.Collections;
using UnityEngine;

public class MenuBarHandler : wUIDialog {
	public GameObject _postNotice;
	public Platform_Hanbiton m_Platform_Hanbiton;
    public UIButton _btCafe;
    public GameObject _btChat;

    private bool _bRefreshUI = true;

    public MenuBarHandler() : base(eUI.MenuBar) {
        if (_btChat != null && ns.Single<ClientData>.Instance.ShowTCPButton == false) {
            _btChat.gameObject.SetActive(false);
        }   
    }

    public override void OnUpdate() {
        base.OnUpdate();
        if (_btChat != null && ns.Single<ClientData>.Instance.ShowTCPButton == false) {
            _btChat.gameObject.SetActive(false);
        }
    }
    
    public override void OnInitialize() {
        base.OnInitialize();

        bool appleReview = ns.Single<ClientData>.Instance.AppleReview;
        if (_btCafe != null) {
            _btCafe.gameObject.SetActive(appleReview == false);
        }

		SetOpenEffect(false);
        StartCoroutine(RefreshUI_Coroutine());
    }
    
    private IEnumerator RefreshUI_Coroutine() {
        while (_bRefreshUI) {
            bool newPostState = ns.Single<GameInfo>.Instance.Alarm.IsPostNotice();
            // SetActive is called only when the state changes, so a poll costs nothing while the
            // alarm stays the same.
            if (_postNotice.activeSelf != newPostState) {
                _postNotice.SetActive(newPostState);
            }

            yield return new WaitForSeconds(0.5f);
        }
    }

	public void OnClick_Cafe() {
        if (m_Platform_Hanbiton != null)
        {
            m_Platform_Hanbiton.OpenGameGuide();
        }
        else
        {
            NSDebug.DebugLog("m_Platform_Hanbiton == null");
        }
	}

	public void OnClick_Option() {
		UIManager.Instance.OpenGameOption();
	}

    public void OnClick_Post() {
        UIManager.Instance.OpenPostDialog();
    }
    
    public void OnClick_OpenChat() {
        UIManager.Instance.OpenChat(true);
    }
}
