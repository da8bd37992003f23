/*
 * Draws one dungeon icon on the day-of-week map. It takes the dungeon's table row, position,
 * remaining daily plays and lock state. initialize fills the cached indices that the click handler
 * and the reset callback reuse later. On click, zero remaining plays opens the daily-count reset
 * popup, whose success callback reruns the play-count and lock checks. Otherwise a lock or a
 * player-level check may show a message. If every check passes, the day-of-week popup closes and
 * the dungeon info UI opens.
 */
using UnityEngine;

public class DayOfWeekArea : MonoBehaviour
{
    public UISprite _dungeonIcon;
    public GameObject _resetCount;
    public UILabel _needStaminaValue;
    public GameObject _needStaminaGameObject;
    public UILabel _fightingPower;

    int _dungeonIndex;
    int _fieldIndex;
    int _fieldType;
    int _lastPlayCount;
    bool _isLock;

    /// <summary>
    /// The indices are stored before the table lookup, so the click handler and
    /// callbackReqResetCountSuccess can use them even if the row is missing.
    /// </summary>
    public void initialize(int fieldIndex, int fieldType, int dungeonIndex)
    {
        _dungeonIndex = dungeonIndex;
        _fieldIndex = fieldIndex;
        _fieldType = fieldType;

        DungeonTableInfo dungeonInfo = DbManager.Instance._data_DungeonTable.GetDungeonInfo(_dungeonIndex);
        if (dungeonInfo == null )
        {
            return;
        }

        setLocalPosition(dungeonInfo.DungeonPosition);
        checkLastPlayCount(fieldType, dungeonInfo);
        setLock(fieldIndex, fieldType, dungeonInfo);
        _fightingPower.text = StringUtil.NumberText<int>(dungeonInfo.FightingPower);
        // Sets this GameObject's name from the localized icon-name key. It does not change the
        // on-screen label.
        name = StringUtil.GetString(dungeonInfo.DungeonIconName);
    }

    void setLocalPosition(System.Collections.Generic.List<int> dungeonPosition)
    {
        Vector3 localPosition = Vector3.zero;
        // The list gives x, y and z in order. Components it does not supply stay zero, so [100,
        // -50] becomes (100, -50, 0).
        for(int i=0; i<dungeonPosition.Count; ++i)
        {
            localPosition[i] = dungeonPosition[i];
        }
        transform.localPosition = localPosition;
    }

    void checkLastPlayCount(int fieldType, DungeonTableInfo dungeonInfo)
    {
        // Both indicators are hidden and the count zeroed first, so a redraw after a reset does
        // not leave the previous state visible.
        _lastPlayCount = 0;
        _resetCount.SetActive(false);
        _needStaminaGameObject.SetActive(false);

        eNetData.Common.DungeonState dungeonState = GameInfo.Instance.Adventure.GetDungeonState(fieldType, _dungeonIndex);
        // When the server holds no state for this dungeon, both indicators stay hidden and
        // _lastPlayCount stays 0, so a click opens the reset popup.
        if( dungeonState == null) 
        {
            return;
        }

        // Remaining plays equal the daily limit minus today's clears. For example, 5 - 5 = 0 shows
        // the reset marker, while 5 - 2 = 3 shows the stamina cost. A negative result is clamped
        // to 0.
        _lastPlayCount = dungeonInfo.Day_Clear_Count - dungeonState.ClearCount;
        if (0 >= _lastPlayCount)
        {
            _lastPlayCount = 0;
            _resetCount.SetActive(true);
        }
        else
        {
            _needStaminaGameObject.SetActive(true);
            setNeedStaminaValue(dungeonInfo.Admission_Value);
        }
    }

    void setNeedStaminaValue(int staminaValue)
    {
        _needStaminaValue.text = string.Format("-{0}", staminaValue);
        // The cost turns red when the user lacks that much stamina. This only affects the display
        // and does not block the click.
        _needStaminaValue.color = GameInfo.Instance.User.HasStamina(staminaValue) ? Color.white : Color.red;
    }

    void setLock(int fieldIndex, int fieldType, DungeonTableInfo dungeonInfo)
    {
        _isLock = GameInfo.Instance.Adventure.isLockDayOfWeekDungeon(fieldIndex, fieldType, dungeonInfo.Index);
        // The sprite name is chosen from the lock flag, and _isLock is kept so the click handler
        // can refuse entry.
        _dungeonIcon.spriteName = _isLock ? "003" : "003_1";
    }

    public void OnClick_Dungeon()
    {
        // Running out of plays is checked before the lock. An exhausted dungeon therefore always
        // offers the reset popup, even while locked.
        if ( 0 >= _lastPlayCount )
        {
            openDungeonDailyClearCountUI();
            return;
        }

        if( _isLock )
        {
            UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("Pop_invisibility_entrance"));
            return;
        }

        DungeonTableInfo dungeonInfo = DbManager.Instance._data_DungeonTable.GetDungeonInfo(_dungeonIndex);
        if( dungeonInfo == null )
        {
            return;
        }

        if (GameInfo.Instance.User.Level < dungeonInfo.Limitation_PlayerLevel)
        {
            string msg = string.Format("{0}\n\n{1}", StringUtil.GetString("Pop_Limitation_PlayerLevel", dungeonInfo.Limitation_PlayerLevel.ToString()), StringUtil.GetString("Pop_Warning_Limitation_PlayerLevel"));
            UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), msg);
            return;
        }

        // The day-of-week popup is closed before the dungeon info UI opens, so only one of them is
        // on screen.
        UIManager.Instance.ClosePopup(eUI.DayOfWeekDungeon);
        UIManager.Instance.OpenDungeonInofUI(_dungeonIndex, true);
    }

    void openDungeonDailyClearCountUI()
    {
        DungeonDailyClearCountUI ui = UIManager.Instance.OpenPopup(eUI.DungeonDailyClearCountUI , false, _fieldType, _fieldIndex, _dungeonIndex) as DungeonDailyClearCountUI;
        if ( null != ui )
        {
            // When the reset request succeeds, the popup calls back here so this icon can refresh
            // without being rebuilt.
            ui.callbackReqSuccess = callbackReqResetCountSuccess;
        }
    }

    /// <summary>
    /// The dungeon row is looked up again because the cached fields hold only indices.
    /// </summary>
    public void callbackReqResetCountSuccess()
    {
        DungeonTableInfo dungeonInfo = DbManager.Instance._data_DungeonTable.GetDungeonInfo(_dungeonIndex);
        if (dungeonInfo == null)
        {
            return;
        }
        checkLastPlayCount(_fieldType, dungeonInfo);
        setLock(_fieldIndex, _fieldType, dungeonInfo);
    }
}
