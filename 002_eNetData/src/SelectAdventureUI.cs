/*
 * Drives the adventure field selection dialog, a paged scroll view with one page per field in
 * normal or hard mode. Setup chooses the mode, taken from its argument or from the mode saved in
 * PlayerPrefs, and the field to start on. OnOpen then loads both field lists, hooks the scroll
 * callbacks and calls RefeshFiled, which sizes the pager, jumps to that field and sets up the page
 * dots and tabs. Scroll callbacks and the next and previous buttons keep the dots, arrows and
 * field name and text in step with the current page. The mode lives in a static field shared by
 * all instances, and it is saved whenever a tab is clicked.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Linq;

using eNetData.Common;

using System;

public class SelectAdventureUI : wUIDialog
{
    /// <summary>
    /// Static, so the chosen mode carries over between openings and instances; Setup, the tab
    /// clicks and every refresh read or write it.
    /// </summary>
    public static eFieldType _gameMode = eFieldType.NORMAL;

    #region UI
    public UIInfiniteScrollView pageScrollView;
    public UIScrollView ScrollView;
    public GameObject FiledPosition;
    public GameObject NormalTap;
    public GameObject HardTap;

    public UISprite SprNextPage;
    public UISprite SprPrePage;

    /// <summary>
    /// Page indicator dots. Each carries a SelectAdventureUIPoint whose index decides whether it
    /// shows for the current field count.
    /// </summary>
    public GameObject[] Points;
    public GameObject ScrollBar;

    public UILabel _fieldName;
    public UILabel _fieldInfo;

    private UIGrid PointGrid;
    private UIPanel PointPanel;

    
    public SelectAdventureUI() : base(eUI.AdventureDungeon)
    {

    }

    #endregion
    #region Data
    private List<AdventureFieldData> NormalFieldInfo;
    private List<AdventureFieldData> HardFieldInfo;

    /// <summary>
    /// Number of fields in the current mode, set by SetPosPoint. It bounds SelectPoint and decides
    /// which dots RefreshPosPoint shows.
    /// </summary>
    private int _lastPageNumber;
    /// <summary>
    /// Page that RefeshFiled jumps to; a value of 0 or below opens the first page.
    /// </summary>
    private int _CurFieldNumber;
    /// <summary>
    /// Guards AddCustomEvent in RefeshFiled so the callback is registered only once per instance.
    /// </summary>
    private bool _customEventAdded = false;

    /// <summary>
    /// Above this many fields, every dot is hidden and the scroll bar is shown instead.
    /// </summary>
    private int _MaxPosPointCount = 10;

    public static string KEY_GAME_MODE = "KEY_GAME_MODE";
    #endregion

    private FieldTableInfo _fieldTableInfo;

    #region Public fuction
    /// <summary>
    /// An explicit NORMAL or HARD is used as given. Every other value, including the AUTO default,
    /// falls back to the saved mode, which is NORMAL when nothing was saved. With a table info, the
    /// start field is looked up from it; otherwise it comes from the current mode.
    /// </summary>
    public void Setup(eFieldType fieldType = eFieldType.AUTO, FieldTableInfo fieldTableInfo = null)
    {
        switch (fieldType)
        {
            case eFieldType.NORMAL:
            {
                _gameMode = fieldType;
                break;
            }
            case eFieldType.HARD:
            {
                _gameMode = fieldType;
                break;
            }
            case eFieldType.NONE:
            case eFieldType.DAYOFWEEK:
            case eFieldType.AUTO:
            default:
            {
                _gameMode = (eFieldType)PlayerPrefs.GetInt(KEY_GAME_MODE, (int)eFieldType.NORMAL);
                break;
            }
        }

        _fieldTableInfo = fieldTableInfo;
        if (_fieldTableInfo == null)
        {
            Refresh_CurFieldNumber();
        }
        else
        {
            _CurFieldNumber = GameInfo.Instance.Adventure.GetCurFieldNumber(_fieldTableInfo);
        }
    }

    private void Refresh_CurFieldNumber()
    {
        _CurFieldNumber = GameInfo.Instance.Adventure.GetCurFieldNumber(_gameMode);
    }

    /// <summary>
    /// Order matters: the field lists have to be loaded before RefeshFiled reads them, and
    /// InitFileds has to fetch the grid and panel that RefreshPosPoint uses.
    /// </summary>
    public override void OnOpen(params object[] parameters)
    {
        // 탈것이 열려있는 경우에 닫기
        UIManager.Instance.SendCommand(eUI.TroopOrganization, "CloseUI");

        NormalFieldInfo = GameInfo.Instance.Adventure.NormalFieldList;
        HardFieldInfo = GameInfo.Instance.Adventure.HardFieldList;

        InitFileds();
        RefeshFiled();

        TroopOrganizationInfo.Instance.SetupDeck(eHeroDeckType.Adventure);

        ShopPackageUI.TryOpen_EnterDungeon();

        base.OnOpen();
    }

    /// <summary>
    /// When the list for the mode is null, _lastPageNumber and the dots are left untouched. For a
    /// mode other than NORMAL or HARD, the old count is kept but the dots are still refreshed.
    /// </summary>
    public void SetPosPoint()
    {

        if (_gameMode == eFieldType.NORMAL)
        {
            if (NormalFieldInfo != null)
            {
                NSDebug.DebugLog(string.Format("NormalFieldInfo Count:{0}", NormalFieldInfo.Count));
                _lastPageNumber = NormalFieldInfo.Count;
            }
            else
            {
                return;
            }
        }
        else if (_gameMode == eFieldType.HARD)
        {
            if (HardFieldInfo != null)
            {
                NSDebug.DebugLog(string.Format("HardFieldInfo Count:{0}", HardFieldInfo.Count));
                _lastPageNumber = HardFieldInfo.Count;
            }
            else
            {
                return;
            }
        }

        RefreshPosPoint();
    }
    #endregion
    #region Private function
    /// <summary>
    /// Only the upper bound is checked: an index at or past Count leaves the name and info labels
    /// showing their previous text.
    /// </summary>
    public void SetFieldInfo(int index)
    {
        switch (_gameMode)
        {
            case eFieldType.NORMAL:
            {
                if (NormalFieldInfo == null)
                {
                    return;
                }

                if (NormalFieldInfo.Count > index)
                {
                    _fieldInfo.text = StringUtil.GetString(NormalFieldInfo[index].FieldInfo.Info);
                    _fieldName.text = StringUtil.GetString(NormalFieldInfo[index].FieldInfo.Name);
                }
                break;
            }
            case eFieldType.HARD:
            {
                if (HardFieldInfo == null)
                {
                    return;
                }

                if (HardFieldInfo.Count > index)
                {
                    _fieldInfo.text = StringUtil.GetString(HardFieldInfo[index].FieldInfo.Info);
                    _fieldName.text = StringUtil.GetString(HardFieldInfo[index].FieldInfo.Name);
                }
                break;
            }
        }
    }

    public override void Initialize()
    {
        base.Initialize();

        NormalFieldInfo = GameInfo.Instance.Adventure.NormalFieldList;
        HardFieldInfo = GameInfo.Instance.Adventure.HardFieldList;
    }
    #endregion

    #region UNITY_EVENT
    /// <summary>
    /// Checked every frame: while the tutorial reports the hard tab touch as finished,
    /// Click_HardDungeon runs.
    /// </summary>
    public override void OnUpdate()
    {
        base.OnUpdate();

        if (Tutorial.IsTouchActionFinished(TutorialAction.eEventTouchType.AdventureUI_HardTapBtnTouch))
        {
            Click_HardDungeon();
        }
    }

    /// <summary>
    /// Resets only the saved preference; the static _gameMode keeps its value until the next Setup
    /// or tab click.
    /// </summary>
    public static void Reset()
    {
        PlayerPrefs.SetInt(KEY_GAME_MODE, (int)eFieldType.NORMAL);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Saves the mode first so a later Setup with AUTO picks it up. It then recomputes the current
    /// field for the new mode and rebuilds the pager.
    /// </summary>
    public void Click_NormalDungeon()
    {
        PlayerPrefs.SetInt(KEY_GAME_MODE, (int)eFieldType.NORMAL);
        PlayerPrefs.Save();

        _gameMode = eFieldType.NORMAL;
        Refresh_CurFieldNumber();
        RefeshFiled();
    }

    public void Click_HardDungeon()
    {
        PlayerPrefs.SetInt(KEY_GAME_MODE, (int)eFieldType.HARD);
        PlayerPrefs.Save();

        _gameMode = eFieldType.HARD;
        Refresh_CurFieldNumber();
        RefeshFiled();
    }

    /// <summary>
    /// For NORMAL both tab objects are deactivated; for HARD only the normal tab stays active; any
    /// other mode leaves them as they are.
    /// </summary>
    public void SetTabButton(eFieldType type)
    {
        switch (type)
        {
            case eFieldType.NORMAL:

                NormalTap.SetActive(false);
                HardTap.SetActive(false);
                break;
            case eFieldType.HARD:
                HardTap.SetActive(false);
                NormalTap.SetActive(true);
                break;

        }
    }

    public void Click_ReceiveReward()
    {
    }

    /// <summary>
    /// Updates adventure progress, the new-stage alarm and building alarms before the popup closes.
    /// </summary>
    public void CloseUI()
    {
        // 모험 던전 멈버 최신화
        GameInfo.Instance.Adventure.SyncLastDungounIndex();

        GameInfo.Instance.Alarm.IsOpenAdventureNewStage();

        StructureManager.Instance.SetBuildingAlarm();
        UIManager.Instance.ClosePopup(this);
    }
    #endregion

    #region SCROLL
    /// <summary>
    /// All three scroll callbacks do the same work: they refresh the dots, arrows and field text
    /// from the page the scroll view reports.
    /// </summary>
    private void onDragStarted()
    {
        UpdatePoints(pageScrollView.GetCurPageNumber());
        UpdateButton(pageScrollView.GetCurPageNumber());
        SetFieldInfo(pageScrollView.GetCurPageNumber());
    }

    private void onDragFinished()
    {
        UpdatePoints(pageScrollView.GetCurPageNumber());
        UpdateButton(pageScrollView.GetCurPageNumber());
        SetFieldInfo(pageScrollView.GetCurPageNumber());
    }

    private void onStoppedMoving()
    {
        UpdatePoints(pageScrollView.GetCurPageNumber());
        UpdateButton(pageScrollView.GetCurPageNumber());
        SetFieldInfo(pageScrollView.GetCurPageNumber());
    }

    private void onMomentumMove()
    {
    }

    public void UnSelect_Points()
    {
        foreach (GameObject point in Points)
        {
            point.GetComponent<UISprite>().alpha = 0.4f;
        }
    }

    public void SelectPoint(int index)
    {
        if (index >= 0 && _lastPageNumber > index && Points.Length > index)
        {
            Points[index].GetComponent<UISprite>().alpha = 1;
        }
    }

    private void UpdatePoints(int index)
    {
        UnSelect_Points();
        SelectPoint(index);
    }

    public void UpdateButton(int index)
    {
        SprNextPage.gameObject.SetActive(pageScrollView.HasNextPage(index));
        SprPrePage.gameObject.SetActive(pageScrollView.HasPrevPage(index));
    }

    /// <summary>
    /// After the move, the field text, dots and arrows use GetCurPageNumber() + 1 as the page.
    /// </summary>
    public void Click_NextPage()
    {
        if (!pageScrollView.HasNextPage())
        {
            return;
        }

        pageScrollView.MoveToNextIndex();

        int index = pageScrollView.GetCurPageNumber() + 1;

        SetFieldInfo(index);

        UnSelect_Points();
        SelectPoint(index);
        UpdateButton(index);
    }

    public void Click_PrevPage()
    {
        if (!pageScrollView.HasPrevPage())
        {
            return;
        }

        pageScrollView.MoveToPrevIndex();

        // Mirrors Click_NextPage, using GetCurPageNumber() - 1 as the page.
        int index = pageScrollView.GetCurPageNumber() - 1;

        SetFieldInfo(index);

        UnSelect_Points();
        SelectPoint(index);
        UpdateButton(index);
    }

    public void InitFileds()
    {
        PointGrid = FiledPosition.GetComponent<UIGrid>();
        PointPanel = FiledPosition.GetComponent<UIPanel>();

        SetDragNotification();
    }

    /// <summary>
    /// Example: with 7 fields, the dots with index 0 to 6 show and the scroll bar is hidden; with
    /// 12 fields, over the limit of 10, every dot is hidden and the bar is shown.
    /// </summary>
    public void RefreshPosPoint()
    {
        foreach (GameObject point in Points)
        {
            if (point.GetComponent<SelectAdventureUIPoint>().index < _lastPageNumber)
            {
                NGUITools.SetActiveChildren(point.GetComponent<UISprite>().gameObject, true);
                point.GetComponent<UISprite>().gameObject.SetActive(true);
            }
            else
            {
                NGUITools.SetActiveChildren(point.GetComponent<UISprite>().gameObject, false);
                point.GetComponent<UISprite>().gameObject.SetActive(false);
            }

            ScrollBar.gameObject.SetActive(false);
        }

        if (_lastPageNumber > _MaxPosPointCount)
        {
            foreach (GameObject point in Points)
            {
                NGUITools.SetActiveChildren(point.GetComponent<UISprite>().gameObject, false);
                point.GetComponent<UISprite>().gameObject.SetActive(false);
            }

            ScrollBar.gameObject.SetActive(true);
        }

        // Alphabetic sorting orders the dots by object name before Reposition lays them out.
        PointGrid.sorting = UIGrid.Sorting.Alphabetic;
        PointGrid.Reposition();
        PointPanel.Refresh();

        UpdatePoints(pageScrollView.GetCurPageNumber());
    }
    #endregion
    #region default override

    /// <summary>
    /// Assigns rather than adds, so each call replaces any handlers set earlier on ScrollView.
    /// </summary>
    private void SetDragNotification()
    {
        ScrollView.onDragStarted = onDragStarted;
        ScrollView.onDragFinished = onDragFinished;
        ScrollView.onStoppedMoving = onStoppedMoving;
        ScrollView.onMomentumMove = onMomentumMove;
    }

    /// <summary>
    /// SetFieldInfo(0) writes the first field's text before the jump; the current field's text
    /// arrives only with a later scroll callback or button click.
    /// </summary>
    public void RefeshFiled()
    {
        SetFieldInfo(0);

        switch (_gameMode)
        {
            case eFieldType.NORMAL:
            {
                if (NormalFieldInfo == null)
                {
                    return;
                }

                // In test mode the pager keeps its own itemCount instead of the field list size.
                if (pageScrollView.testMode == true)
                {
                    pageScrollView.SetItemCountForJumpToIndex(pageScrollView.itemCount);
                }
                else
                {
                    pageScrollView.SetItemCountForJumpToIndex(NormalFieldInfo.Count);
                }                

                break;
            }
            case eFieldType.HARD:
            {
                if (HardFieldInfo == null)
                {
                    return;
                }

                if (pageScrollView.testMode == true)
                {
                    pageScrollView.SetItemCountForJumpToIndex(pageScrollView.itemCount);
                }
                else
                {
                    pageScrollView.SetItemCountForJumpToIndex(HardFieldInfo.Count);
                }

                break;
            }
        }

        // Zero or negative numbers jump to page 0; for example, -1 opens the first page.
        if (_CurFieldNumber > 0)
        {
            pageScrollView.JumpToIndex(_CurFieldNumber);
        }
        else
        {
            pageScrollView.JumpToIndex(0);
        }

        pageScrollView.CentOnCurChild();

        // SetPosPoint runs before UpdatePoints, so the dot bounds use the new field count.
        SetPosPoint();
        UpdatePoints(_CurFieldNumber);
        UpdateButton(_CurFieldNumber);
        SetTabButton(_gameMode);

        // The handler is added only on the first refresh, so switching tabs or reopening does not
        // add another callback.
        if (!_customEventAdded)
        {
            pageScrollView.AddCustomEvent((o1, o2) => ItemCustomNotifyCallback(o1, o2));
            _customEventAdded = true;
        }
    }

    /// <summary>
    /// The unboxing cast throws InvalidCastException if the object is not an
    /// AdventureArea.EventType. Only OnClick_Close is handled; other event types are ignored.
    /// </summary>
    public void ItemCustomNotifyCallback(object event_type_obj, object value_obj)
    {
        AdventureArea.EventType type = (AdventureArea.EventType)event_type_obj;

        switch (type)
        {
            // 팝업에서 도전하기 눌렀을때 
            case AdventureArea.EventType.OnClick_Close:
                {
                    CloseUI();
                }
                break;
        }
    }

    #endregion
}
