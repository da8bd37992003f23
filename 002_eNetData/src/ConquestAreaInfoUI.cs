/*
 * Popup for one conquest map area. It picks which of four sub-panels (not matching, conquest,
 * plunder, revenge) applies to the area and can start a match request from it. Setup stores the
 * area and tile manager, checkSubInfo picks the sub-type, and RefreshUI fills the panels; OnUpdate
 * polls tutorial touches and ticks the current sub-panel each frame. OnClick_Matching runs
 * AvailableMatching, may ask about the shield, then starts the RequestMatching coroutine, which
 * builds a REQ_CONQUEST_MATCH and handles the server reply. The _busy flag is set once a request
 * is committed and cleared in the response callback; while it is set, further requests are refused
 * and the NotMatching panel is chosen.
 */
using System.Collections;
using UnityEngine;
using eNetData;
using Common = eNetData.Common;
using System.Collections.Generic;

public class ConquestAreaInfoUI : wUIPopup
{
    public UILabel _areaName;
    public UILabel _areaDesc;

    /// <summary>
    /// Each sub-panel is created here and registered in _subInfos by the constructor, so all four
    /// enum keys exist for the dictionary lookup in OnUpdate.
    /// </summary>
    public ConquestAreaInfoNotMatching _notMatching = new ConquestAreaInfoNotMatching();
    public ConquestAreaInfoConquest _conquest = new ConquestAreaInfoConquest();
    public ConquestAreaInfoPlunder _plunder = new ConquestAreaInfoPlunder();
    public ConquestAreaInfoRevenge _revenge = new ConquestAreaInfoRevenge();

    /// <summary>
    /// Defaults to NotMatching, the first enum value, so OnUpdate before Setup ticks the
    /// NotMatching panel.
    /// </summary>
    private eSubType _curSubType;
    private Dictionary<eSubType, ConquestAreaInfoBase> _subInfos = new Dictionary<eSubType, ConquestAreaInfoBase>();

    private ConquestMapAreaInfo _areaInfo = null;
    private ConquestAreaTileManager _tileManager = null;

    private bool _busy = false;

    public ConquestAreaInfoUI() : base(eUI.ConquestAreaInfo)
    {
        // Dictionary.Add throws on a repeated key, so initSubInfos must run exactly once per
        // instance.
        initSubInfos();
    }

    public void Setup(ConquestMapAreaInfo areaInfo, ConquestAreaTileManager tileManager)
    {
        _areaInfo = areaInfo;
        _tileManager = tileManager;
        // checkSubInfo must run before RefreshUI, because refreshSubInfo switches on the
        // _curSubType it sets.
        checkSubInfo();
        RefreshUI();
    }

    private void initSubInfos()
    {
        _subInfos.Add(eSubType.NotMatching, _notMatching);
        _subInfos.Add(eSubType.Conquest, _conquest);
        _subInfos.Add(eSubType.Plunder, _plunder);
        _subInfos.Add(eSubType.Revenge, _revenge);
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        // A finished tutorial touch on this popup is handled like a press of the matching button;
        // the next check does the same for the close button.
        if (true == Tutorial.IsTouchActionFinished(TutorialAction.eEventTouchType.Conquest_AreaInfoUITouch, true, true))
        {
            OnClick_Matching();
        }

        if (true == Tutorial.IsTouchActionFinished(TutorialAction.eEventTouchType.Conquest_AreaInfoUIClose, false, true))
        {
            OnClick_Close();
        }

        // Ticks only the active sub-panel; the lookup cannot miss because every enum value was
        // registered.
        _subInfos[_curSubType].update();
    }

    public override void OnOpen(params object[] parameters)
    {
        base.OnOpen();

        _busy = false;
    }

    public override void OnClose()
    {
        base.OnClose();

        // _tileManager stays null until Setup; closing clears the map's selected-area highlight.
        if (_tileManager != null)
        {
            _tileManager.DeselectArea();
        }
    }

    /// <summary>
    /// Checks run in this order: no area, a pending request or too low a level gives NotMatching.
    /// Otherwise a revenge area wins over owned territory (Plunder), which wins over a tile the
    /// manager reports as neighboring (Conquest). Example: an area that is both in the revenge list
    /// and in territory shows the Revenge panel.
    /// </summary>
    private void checkSubInfo()
    {
        if (null == _areaInfo)
        {
            setSubInfo(eSubType.NotMatching);
            return;
        }

        int areaID = _areaInfo.index;
        if (_busy)
        {
            setSubInfo(eSubType.NotMatching);
            return;
        }
        if (GameInfo.Instance.User.Level < _areaInfo.limit_level)
        {
            setSubInfo(eSubType.NotMatching);
            return;
        }
        if (GameInfo.Instance.Conquest.Revenge.HasArea(areaID))
        {
            setSubInfo(eSubType.Revenge);
            return;
        }
        if (GameInfo.Instance.Conquest.Territory.CheckTerritory(areaID))
        {
            setSubInfo(eSubType.Plunder);
            return;
        }
        // This is the first check that dereferences _tileManager, so any area reaching it needs a
        // tile manager passed to Setup.
        if (_tileManager.isNeighboringTile(areaID))
        {
            setSubInfo(eSubType.Conquest);
            return;
        }
        setSubInfo(eSubType.NotMatching);
    }

    public override void OnRefreshUI()
    {
        // Without an area nothing is drawn, not even the base refresh.
        if (null == _areaInfo)
        {
            return;
        }

        base.OnRefreshUI();
        refreshSubInfo();

        if (null != _areaName)
        {
            _areaName.text = StringUtil.GetString(_areaInfo.name);
        }

        if (null != _areaDesc)
        {
            _areaDesc.text = StringUtil.GetString(_areaInfo.description);
        }
    }

    /// <summary>
    /// Checks run in order, and the first failure sets err to a localized message: no area, low
    /// level, no ticket, busy. Revenge and last-attack areas skip the ticket check. Example: a
    /// normal area with ConquestTicket 0 fails with Conquest_NoMatchCost, while the same area in
    /// the revenge list passes that check.
    /// </summary>
    private bool AvailableMatching(out string err)
    {
        err = null;

        if (null == _areaInfo)
        {
            err = StringUtil.GetString("Conquest_NoMatchAreaInfo");
            return false;
        }

        if (GameInfo.Instance.User.Level < _areaInfo.limit_level)
        {
            err = StringUtil.GetString("User_LowLevel");
            return false;
        }

        bool isRevengeArea = GameInfo.Instance.Conquest.Revenge.HasArea(_areaInfo.index);
        bool isLastAttackArea = GameInfo.Instance.Conquest.LastAttackArea.CheckLastAttackArea(_areaInfo.index);
        bool isNormalMatch = !isRevengeArea && !isLastAttackArea;
        if (true == isNormalMatch && 1 > GameInfo.Instance.User.ConquestTicket)
        {
            err = StringUtil.GetString("Conquest_NoMatchCost");
            return false;
        }

        if (_busy)
        {
            err = StringUtil.GetString("Busy");
            return false;
        }
        return true;
    }

    /// <summary>
    /// Maps a server result code to a localized message. Code 0 has its own text. Code 13 has its
    /// own text only for a last-attack or revenge target, and last-attack wins if both apply. Any
    /// other code, or 13 for a normal area, gives the generic message with the code filled in; for
    /// example 7 becomes Conquest_MatchingErrorCode with "7".
    /// </summary>
    private string GetMatchingError(int resultCode, bool isLastAttack, bool isRevenge)
    {
        if(resultCode == 0)
        {
            return StringUtil.GetString("Conquest_IsNotConquestTime");
        }
        else if(resultCode == 13)
        {
            if (true == isLastAttack || true == isRevenge)
            {
                if (true == isLastAttack)
                {
                    return StringUtil.GetString("Conquest_IsNotLastAttackArea");
                }
                else
                {
                    return StringUtil.GetString("Conquest_IsNotRevengeArea");
                }
            }
        }

        return StringUtil.GetString("Conquest_MatchingErrorCode", resultCode.ToString());
    }

    /// <summary>
    /// Coroutine that sends one match request; after the checks it yields nothing, so the server
    /// callback drives everything that follows.
    /// </summary>
    public IEnumerator RequestMatching()
    {
        string err;
        if (false == AvailableMatching(out err))
        {
            yield break;
        }

        if (null == _areaInfo)
        {
            yield break;
        }

        // From here _busy stays true until the response callback clears it.
        _busy = true;

        // The battle type starts as OCCUPY. A revenge area switches it to REVENGE and uses the
        // revenge key as the target; a non-revenge area in own territory switches it to PLUNDER. A
        // last-attack area keeps its type but sends the last-attack area key as the target.
        Common.eConquestBattleType matchingType = Common.eConquestBattleType.OCCUPY;
        string targetKey = null;
        bool isRevenge = GameInfo.Instance.Conquest.Revenge.HasArea(_areaInfo.index);
        bool isLastAttackArea = GameInfo.Instance.Conquest.LastAttackArea.CheckLastAttackArea(_areaInfo.index);
        if (true == isRevenge)
        {
            ConquestRevengeAreaData revengeArea = GameInfo.Instance.Conquest.Revenge.FindArea(_areaInfo.index);
            if (null == revengeArea)
            {
                yield break;
            }

            matchingType = Common.eConquestBattleType.REVENGE;
            targetKey = revengeArea.RevengeKey;
        }

        if (matchingType == Common.eConquestBattleType.OCCUPY)
        {
            if (true == isLastAttackArea)
            {
                targetKey = GameInfo.Instance.Conquest.LastAttackArea.AreaKey;
            }

            if (GameInfo.Instance.Conquest.Territory.CheckTerritory(_areaInfo.index))
            {
                matchingType = Common.eConquestBattleType.PLUNDER;
            }
        }

        Common.REQ_CONQUEST_MATCH req = new Common.REQ_CONQUEST_MATCH();
        req.MapID = _areaInfo.index;
        req.MatchType = (int)matchingType;
        req.RevengeID = targetKey;

        // Only tiles reported as neighboring send grid data: the target tile's column and row,
        // plus the ID and position of the adjacent source area. Other requests leave those fields
        // unset.
        if (true == _tileManager.isNeighboringTile(_areaInfo.index))
        {
            int neightborSourceAreaID = _tileManager.getNeighboringSourceAreaID(_areaInfo.index);

            ConquestAreaTile neighborTile = _tileManager.GetTile(_areaInfo.index);
            req.MapColumn = neighborTile.Column;
            req.MapRow = neighborTile.Row;

            ConquestAreaTile neighborSourceTile = _tileManager.GetTile(neightborSourceAreaID);
            req.NeighborSourceMapID = neightborSourceAreaID;
            req.NeighborSourceMapColumn = neighborSourceTile.Column;
            req.NeighborSourceMapRow = neighborSourceTile.Row;
        }

        GameServer.Instance.Request.request_ConquestMatch(req,
            delegate (object data, Common.eResType state) {
                // A response state other than success shows a generic no-target message. Closing
                // that message reports the tutorial network step with its last flag false; the
                // success path passes true.
                if (state != Common.eResType.ERROR_SUCCESS)
                {
                    UIManager.Instance.OpenMessageBox1(
                        StringUtil.GetString("Ok"),
                        StringUtil.GetString("Conquest_NoMatchTarget"),
                        delegate() { Tutorial.SetNetworkProcess(TutorialAction.eEventTouchType.Conquest_AreaInfoUITouch, true, false); });
                }
                else
                {
                    Common.RES_CONQUEST_MATCH res = data as Common.RES_CONQUEST_MATCH;
                    if (null != res)
                    {
                        // On success the matching popup opens with the same area and target key,
                        // and this popup closes.
                        if (res.ResCode == (int)eConquestMatchErrorCode.SUCCESS)
                        {
                            ConquestMatchingUI ui = UIManager.Instance.OpenPopup(eUI.ConquestMatchingUI, false) as ConquestMatchingUI;
                            if (null != ui)
                            {
                                ui.Setup(_areaInfo, targetKey);
                            }

                            Tutorial.SetNetworkProcess(TutorialAction.eEventTouchType.Conquest_AreaInfoUITouch, true, true);
                            Close();
                        }
                        else
                        {
                            string message = GetMatchingError(res.ResCode, isLastAttackArea, isRevenge);

                            UIManager.Instance.OpenMessageBox1(
                                StringUtil.GetString("Ok"),
                                message,
                                delegate() { Tutorial.SetNetworkProcess(TutorialAction.eEventTouchType.Conquest_AreaInfoUITouch, true, false); });

                            // Result code 13 also closes this popup after showing the message;
                            // other error codes leave it open for another try.
                            if (res.ResCode == 13)
                            {
                                Close();
                            }
                        }
                    }
                }

                // Runs for every response state, so a new request is allowed once the reply
                // arrives.
                _busy = false;
            });

    }

    /// <summary>
    /// Called by the button and by the tutorial touch in OnUpdate. A failed check shows a message
    /// only when err is non-empty.
    /// </summary>
    public void OnClick_Matching()
    {
        string err;
        if (false == AvailableMatching(out err))
        {
            if (false == string.IsNullOrEmpty(err))
            {
                UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), err);
            }
            return;
        }

        bool ClientShield = GameInfo.Instance.Conquest.Shield;
        // When the shield is active and the player is level 15 or above, a two-button box must be
        // confirmed before the request starts, and cancelling does nothing. Below level 15, or
        // with no shield, the request starts at once.
        bool IsShieldReleaseAsk = (GameInfo.Instance.User.Level < 15) ? true : false;

        if (ClientShield && !IsShieldReleaseAsk)
        {
            UIManager.Instance.OpenMessageBox2(StringUtil.GetString("Ok"), StringUtil.GetString("Conquest_ReleaseShieldAsk"),
                () => { StartCoroutine(RequestMatching()); },
                () => { });
        }
        else
        {
            StartCoroutine(RequestMatching());
        }
    }

    public void OnClick_Close()
    {
        Close();
    }

    private enum eSubType
    {
        NotMatching,
        Conquest,
        Plunder,
        Revenge,
    }

    /// <summary>
    /// Visibility is reset first: NotMatching and Revenge are hidden, while Conquest and Plunder
    /// are shown and receive the current last-attack and revenge flags. The switch then adjusts for
    /// the chosen type: the Conquest type shows the plunder panel in its disabled form with a
    /// requirement text, and the Plunder type hides the conquest panel's button.
    /// </summary>
    private void setSubInfo(eSubType subType)
    {
        _notMatching.setActive(false);
        _revenge.setActive(false);
        _conquest.setActive(true);
        _plunder.setActive(true);

        _curSubType = subType;

        bool isLastAttackArea = null != _areaInfo && GameInfo.Instance.Conquest.LastAttackArea.CheckLastAttackArea(_areaInfo.index);
        // This revenge flag also requires the end time to be in the future, unlike the HasArea
        // check in checkSubInfo.
        bool isRevengeArea = null != _areaInfo && IsRevengeArea();
        _conquest.isLastAttackArea = isLastAttackArea;
        _conquest.isRevengeArea = isRevengeArea;
        _plunder.isLastAttackArea = isLastAttackArea;
        _plunder.isRevengeArea = isRevengeArea;

        switch (subType)
        {
            case eSubType.NotMatching:
                _notMatching.setActive(true);
                break;
            case eSubType.Revenge:
                _revenge.setActive(true);
                break;
            case eSubType.Conquest:
                _plunder.setActiveDisable(true, StringUtil.GetString("ConquestMatchingUI_Plunder_Req2"));
                break;
            case eSubType.Plunder:
                _conquest.setActiveButton(false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Callers guard _areaInfo against null. The result is true only while GetRemainedTime for the
    /// revenge end time is positive, so an expired entry returns false.
    /// </summary>
    private bool IsRevengeArea()
    {
        ConquestRevengeAreaData revengeArea = GameInfo.Instance.Conquest.Revenge.FindArea(_areaInfo.index);
        if (null != revengeArea)
        {
            long remainEndTime = GameServer.Instance.GetRemainedTime(revengeArea.EndTime);
            if (0 < remainEndTime)
            {
                return true;
            }
        }
        return false;
    }

    private void refreshSubInfo()
    {
        // Conquest and Plunder are refreshed every time because setSubInfo always leaves them
        // visible; the other two are refreshed only when current.
        _conquest.refresh(_areaInfo);
        _plunder.refresh(_areaInfo);
        switch (_curSubType)
        {
            case eSubType.NotMatching:
                _notMatching.refresh(_areaInfo);
                break;
            case eSubType.Revenge:
                _revenge.refresh(_areaInfo);
                break;
        }
    }
}
