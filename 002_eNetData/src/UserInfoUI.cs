/*
 * Shows the player's name, level, experience, gold, cash, stamina and conquest tickets, and
 * redraws them every half second from the shared game-info singleton in a coroutine started at
 * initialize. The click handlers open the cash shop dialog on the matching tab.
 */
using UnityEngine;

public class UserInfoUI : wUIDialog
{
    public UILabel _userName;
    public UILabel _userLevel;
    public UILabel _userExp;
    public UILabel _gold;
    public UILabel _cash;
    public UILabel _staminaTime;
    public UILabel _staminaValue;
    public UISlider _userExpGauge;
    public UISlider _goldGauge;
    public UISlider _oracleGauge;
    public UILabel _conquestTicketTime;
    public UILabel _conquestTicketValue;

    /// <summary>
    /// Keeps the refresh coroutine looping; setting it false ends the loop after the current wait.
    /// </summary>
    private bool _bRefreshUI = true;

    public UserInfoUI()
        : base(eUI.UserInfo)
    {
    }

    public override void OnInitialize()
    {
        base.OnInitialize();

        // 오픈 애니메이션 필요없으면 이줄 추가하자
        SetOpenEffect(false);

        StartCoroutine(RefreshUI_Coroutine());        
    }

    System.Collections.IEnumerator RefreshUI_Coroutine()
    {
        while (_bRefreshUI)
        {
            // Read again on every pass rather than cached, so the labels follow whatever the
            // singleton holds now.
            UserInfo userInfo = ns.Single<GameInfo>.Instance.User;

            UIUtils.SetChargeTime("Stamina", userInfo.Stamina, userInfo.FullStamina, _staminaTime);
            UIUtils.SetChargeTime("ConquestTicket", userInfo.ConquestTicket, 10, _conquestTicketTime);

            // Ticket cap is fixed at 10 and the shown count is clamped, so 12 tickets reads
            // "10/10".
            _conquestTicketValue.text = string.Format("{0}/{1}", Mathf.Min(userInfo.ConquestTicket, 10), 10);
            _userName.text = userInfo.UserName;
            _userLevel.text = userInfo.Level.ToString();
            // The cast truncates, so an ExpRatio of 0.456 shows "45%".
            _userExp.text = string.Format("{0}%", (int)(100f * userInfo.ExpRatio));
            // Same clamp for stamina: 130 of 100 shows "100/100".
            _staminaValue.text = string.Format("{0}/{1}", userInfo.Stamina > userInfo.FullStamina ? userInfo.FullStamina : userInfo.Stamina, userInfo.FullStamina);
            _gold.text = userInfo.GoldText;
            _cash.text = userInfo.CashText;
            _userExpGauge.value = userInfo.ExpRatio;
            // The gold and oracle gauges are always drawn full.
            _goldGauge.value = 1.0f;
            _oracleGauge.value = 1.0f;

            // This wait sets the refresh rate.
            yield return new WaitForSeconds(0.5f);
        }

        yield break;
    }

    void GotoShop(eOpenShopContents shopType)
    {
    }

    public void OnClick_Account()
    {
    }

    public void OnClick_CashShop()
    {
        UIManager.Instance.OpenCashShopDialog(eCashShopTab.TAB_CASH);
    }

    #region Gold Shop
    public void OnClick_GoldShop()
    {
        UIManager.Instance.OpenCashShopDialog(eCashShopTab.TAB_GOLD);
    }
    #endregion

    public void OnClick_StaminaShop()
    {
        UIManager.Instance.OpenCashShopDialog(eCashShopTab.TAB_STAMINA);
    }

    /// <summary>
    /// Conquest tickets are sold on the ETC tab.
    /// </summary>
    public void OnClick_ConquestTicketShop()
    {
        UIManager.Instance.OpenCashShopDialog(eCashShopTab.TAB_ETC);
    }
}
