/*
 * Shows the buff that matches the player's current territory area count, read again on each
 * refresh, with two fallback texts when the buff table returns no entry; a button opens the buff
 * info UI.
 */
using UnityEngine;

public class ConquestReviewUIBuff : ConquestReviewUISubBase
{
    public UILabel _buffLevel;
    public UILabel _ability;


    public override void initialize()
    {
        base.initialize();
    }

    private void setData()
    {
        int myAreaCount = ns.Single<GameInfo>.Instance.Conquest.Territory.AreaCount;
        BuffInfo buffInfo = DbManager.Instance._data_ConquestBuff.GetBuffToTerritoryCount(myAreaCount);

        // No buff for this area count, so both labels show their empty-state strings.
        if (buffInfo == null)
        {
            _buffLevel.text = StringUtil.GetString("ConquestUI_Buff_Empty_1");
            _ability.text = StringUtil.GetString("ConquestUI_Buff_Empty_2");
            return;
        }

        _buffLevel.text = StringUtil.GetString(buffInfo.BuffName_StringKey);
        _ability.text = StringUtil.GetString(buffInfo.BuffDiscription_StringKey);
    }

    #region override

    public override void refresh()
    {
        setData();
    }

    #endregion override

    #region button

    public void OnClickShowBuffUI()
    {
        UIManager.Instance.OpenConquestBuffInfoUI();
    }

    #endregion button
}
