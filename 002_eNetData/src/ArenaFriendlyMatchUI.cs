/// <summary>
/// Dialog for arena friendly matches. Opening it also opens the chat panel, and closing it closes
/// chat before closing the popup. Both match buttons store a temporary PIN on GameGlobal and then
/// call BattleStart on the open TroopOrganization popup. The host-registration button stores the
/// name of the FriendlyMatchRegistHost enum value, and the start button stores an empty string. If
/// no TroopOrganization popup is open, either button stores the PIN and does nothing else.
/// </summary>
public class ArenaFriendlyMatchUI : wUIDialog
{
    public ArenaFriendlyMatchUI() : base(eUI.ArenaFriendlyMatch)
    {
    }

    public override void OnRefreshUI()
    {
        base.OnRefreshUI();
    }

    public override void OnOpen(params object[] parameters)
    {
        base.OnOpen(new object[0]);
        this.OnClick_OpenChatUI();
    }

    public void OpenUI(eArenaMode type)
    {
        this.Open(new object[0]);
    }

    public void OnClick_Close()
    {
        UIManager.Instance.CloseChat();
        UIManager.Instance.ClosePopup(this);
    }

    public void OnClick_OpenChatUI()
    {
        UIManager.Instance.OpenChat(false);
    }

    public void OnClick_FriendlyMatchRegistHostBt()
    {
        GameGlobal.Inst.SetFriendlyMatchInfoTempPIN(ArenaMatchingUI.eUIType.FriendlyMatchRegistHost.ToString());
        this.BattleStart();
    }

    public void OnClick_FriendlyMatchStartBt()
    {
        GameGlobal.Inst.SetFriendlyMatchInfoTempPIN(string.Empty);
        this.BattleStart();
    }

    private void BattleStart()
    {
        TroopOrganizationUI troopOrganizationUI = UIManager.Instance.FindPopup(eUI.TroopOrganization) as TroopOrganizationUI;
        if (troopOrganizationUI == null)
        {
            return;
        }
        troopOrganizationUI.BattleStart();
    }
}
