/*
 * Hub dialog for socket stones. On open it initializes the socket type, combine and amount data in
 * GameInfo and shows the alarm badge for finished stone collection. Its buttons open the collect
 * or upgrade dialog and hide this one, and those dialogs show it again when they close.
 */
using UnityEngine;

public class SocketStoneMainUI : wUIDialog 
{
    private bool _busy;
    public UISprite _alarm;

    public SocketStoneMainUI()
        : base(eUI.SocketStoneMain)
    {

    }

    public bool IsBusy()
    {
        return _busy;
    }

    private void Clear()
    {
        _busy = false;
    }

    void initialze()
    {
        ns.Single<GameInfo>.Instance.SocketType.Initialize();
        ns.Single<GameInfo>.Instance.SocketCombine.Initialize();
        ns.Single<GameInfo>.Instance.SocketAmount.Initialize();
    }

    public override void OnOpen(params object[] parameters)
    {
        base.OnOpen();

        Clear();

        initialze();

        SetAlarm();
    }

    public override void OnClose()
    {
        base.OnClose();
    }

    public void OnClick_SocketCollect()
    {
        UIManager.Instance.OpenSocketStoneCollect();
        SetVisible(false);
    }

    public override void OnRefreshUI()
    {
        base.OnRefreshUI();

        SetAlarm();
    }

    /// <summary>
    /// The badge follows the CompleteSocketStoneCollect alarm; nothing happens when no badge object
    /// is assigned.
    /// </summary>
    public void SetAlarm()
    {
        if (_alarm != null)
        {
            bool _alramVisible = ns.Single<GameInfo>.Instance.Alarm.GetAlarm(eAlarm.CompleteSocketStoneCollect);
            _alarm.gameObject.SetActive(_alramVisible);
        }
    }

    public void OnClick_SocketUpgrade()
    {
        UIManager.Instance.OpenSocketUpgrade();
        SetVisible(false);
    }

    public void OnClick_Close()
    {
        UIManager.Instance.ClosePopup(this);
    }
}
