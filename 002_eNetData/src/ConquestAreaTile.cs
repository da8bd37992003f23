/*
 * A single tile on the conquest map. It holds its area data and grid position, answers hit tests,
 * and redraws its sprite and overlay markers from the player's conquest state. The tile manager
 * fills it through SetAreaInfo and passes itself into RefreshUI. RefreshUI reads level, territory,
 * last-attack and revenge state once and hands those flags to the helpers for the reward icon, the
 * conquest-possible marker and the mission alarm. Conquest-possible markers copy their color tween
 * phase from the tile recorded in the manager's lastConquestPossibleAreaId, so the markers pulse
 * together.
 */
using UnityEngine;
using eNetData;

public class ConquestAreaTile : MonoBehaviour
{
    public SpriteRenderer _area = null;
    public SpriteRenderer _areaSelect = null;
    public SpriteRenderer _lastBattleFlag = null;
    public SpriteRenderer _dailyRewardItem = null;
    public TextMesh _remainTimeAndLevel = null;
    public TweenAlpha _areaTweenAlpha = null;
    public GameObject _conquestPossible = null;
    public GameObject _missionAlarm = null;

    private int _column = 0;
    private int _row = 0;

    /// <summary>
    /// Null until SetAreaInfo. RefreshUI tolerates null or empty data when reading level and ID,
    /// but the reward, conquest and alarm helpers read it directly.
    /// </summary>
    private ConquestAreaData _areaData = null;

    /// <summary>
    /// Created on first use, copying the reward icon's current property block before the grayscale
    /// value is written.
    /// </summary>
    private MaterialPropertyBlock _mpb = null;
    private GameObject _indicator = null;

    private readonly string _areaUnavailableSpriteName = "Area_Unavailable";
    private readonly string _areaRevengeSpriteName = "Area_Revenge";

    public int Column { get { return _column; } }
    public int Row { get { return _row; } }
    public ConquestAreaData Data { get { return _areaData; } }

    public bool InBound(float x, float y)
    {
        return InBound(new Vector2(x, y));
    }

    /// <summary>
    /// Circle test around the tile's world position, with a radius of half the area sprite's bounds
    /// height. The squared distance and the squared radius are both multiplied by lossyScale.x, so
    /// for a positive scale this is the plain distance test. Example: a bounds height of 2 gives
    /// radius 1, so a point 0.9 away passes and one 1.1 away fails.
    /// </summary>
    public bool InBound(Vector2 pos)
    {
        Vector2 center = new Vector2(transform.position.x, transform.position.y);
        Vector2 diff = center - pos;

        float radius = _area.bounds.size.y / 2.0f;
        float sqrMagnitude = diff.sqrMagnitude * transform.lossyScale.x;
        float sqrRadius = radius * radius * transform.lossyScale.x;
        if (sqrMagnitude <= sqrRadius)
        {
            return true;
        }
        return false;
    }

    public void Select()
    {
        if (null != _areaSelect)
        {
            _areaSelect.gameObject.SetActive(true);
        }
    }

    public void Deselect()
    {
        if (null != _areaSelect)
        {
            _areaSelect.gameObject.SetActive(false);
        }
    }

    public void Destroy()
    {
        // Calls Unity's Destroy on the tile's own GameObject, so the component goes with it.
        Destroy(gameObject);
    }

    public void SetAreaInfo(ConquestAreaData data, int col, int row)
    {
        _areaData = data;
        _column = col;
        _row = row;
    }

    /// <summary>
    /// Loads from the scConquest sprite folder under Resources. A missing sprite is logged and
    /// still assigned, leaving the area renderer without a sprite.
    /// </summary>
    private void loadAreaSprite(string spriteName)
    {
        Sprite sprite = Resources.Load<Sprite>("Sprites/Data/scConquest/" + spriteName);
        if (null == sprite)
        {
            NSDebug.DebugLogWarning(string.Format("Failed load area sprite, sprite name {0}", spriteName));
        }
        _area.sprite = sprite;
    }

    /// <summary>
    /// Icon priority comes from the area's table row: last-attack icon first, then territory icon,
    /// then the default icon.
    /// </summary>
    private void loadAreaAvailableSprite(int areaId, bool isLastAttackArea, bool isTerritory)
    {
        ConquestMapAreaInfo conquestAreaInfo =
                DbManager.Instance._data_ConquestArea.GetData(areaId);
        if (null != conquestAreaInfo)
        {
            string iconFilename = string.Empty;
            if (true == isLastAttackArea)
            {
                iconFilename = conquestAreaInfo.area_icon_attack;
            }
            else if (true == isTerritory)
            {
                iconFilename = conquestAreaInfo.area_icon_territory;
            }
            else
            {
                iconFilename = conquestAreaInfo.area_icon;
            }
            loadAreaSprite(iconFilename);
        }
        else
        {
            NSDebug.DebugLogWarning(string.Format("Failed load area icon, map id {0}", areaId));
        }
    }
    
    /// <summary>
    /// All flags are computed first, then each visual is updated. isEnoughLevel needs a positive
    /// required level, so empty tiles (required level 0) count as locked. Example: user level 20
    /// with area limit 25 is locked, and a plain area then shows a gray "Lv.25" label; a limit of
    /// 10 is unlocked.
    /// </summary>
    public void RefreshUI(ConquestAreaTileManager mapController)
    {
        int limitLevel = GameInfo.Instance.User.Level;
        int requireLevel = 0;
        int areaId = 0;
        // Null or empty data leaves areaId at 0, and that 0 is what the last-attack and revenge
        // lookups then receive.
        if (null != _areaData && false == _areaData.IsEmpty())
        {
            requireLevel = _areaData.Info.limit_level;
            areaId = _areaData.AreaID;
        }

        bool isEnoughLevel = (0 < requireLevel && requireLevel <= limitLevel);

        bool isLastAttackArea = GameInfo.Instance.Conquest.LastAttackArea.CheckLastAttackArea(areaId);
        bool isTerritory = GameInfo.Instance.Conquest.Territory.CheckTerritory(_areaData);
        ConquestRevengeAreaData revengeData = GameInfo.Instance.Conquest.Revenge.FindArea(areaId);
        bool isRevengeArea = (null != revengeData);

        if (null != _area)
        {
            bool LevelIsNotEnough = !isEnoughLevel;

            // Sprite priority: unavailable when the level is short, then the revenge sprite,
            // otherwise the available icon chosen by last-attack and territory.
            if (LevelIsNotEnough)
            {
                loadAreaSprite(_areaUnavailableSpriteName);
                _area.color = Color.white;
            }
            else if (null != revengeData)
            {
                loadAreaSprite(_areaRevengeSpriteName);
                _area.color = Color.white;
            }
            else
            {
                loadAreaAvailableSprite(areaId, isLastAttackArea, isTerritory);
            }
        }

        if (null != _areaTweenAlpha)
        {
            // The alpha tween runs only on revenge areas, and its state is written only when it
            // changes.
            if (_areaTweenAlpha.enabled != isRevengeArea)
            {
                _areaTweenAlpha.enabled = isRevengeArea;
            }
        }

        if (null != _lastBattleFlag)
        {
            bool isActiveState = _lastBattleFlag.gameObject.activeSelf;
            bool isEnableState = isLastAttackArea;
            if (isActiveState != isEnableState)
            {
                _lastBattleFlag.gameObject.SetActive(isEnableState);
            }
        }

        // The shared label shows, in priority order, the revenge time left, the last-attack time
        // left, or the required level of a locked area; otherwise it is hidden.
        if (null != _remainTimeAndLevel)
        {
            if (null != revengeData)
            {
                bool isActiveState = _remainTimeAndLevel.gameObject.activeSelf;
                bool isRevengeEnableState = true;

                long remainTime = GameServer.Instance.GetRemainedTime(revengeData.EndTime);
                // An expired revenge entry keeps the label visible but blank.
                if (0 < remainTime)
                {
                    _remainTimeAndLevel.text = TimeUtil.RemainedTimeToString(remainTime);
                }
                else
                {
                    _remainTimeAndLevel.text = string.Empty;
                }
                _remainTimeAndLevel.color = Color.white;

                if (isActiveState != isRevengeEnableState)
                {
                    _remainTimeAndLevel.gameObject.SetActive(isRevengeEnableState);
                }
            }
            else if (true == isLastAttackArea)
            {
                bool isActiveState = _remainTimeAndLevel.gameObject.activeSelf;
                bool isLastAttackEnableState = true;

                // If the named timer exists but is not running, it is restarted from the stored
                // last-attack timestamp plus LAST_ATTACK_TIME, provided that moment is still in
                // the future. Otherwise the label stays blank.
                TimeTask timeTask = GameTimer.Instance.FindTask("ConquestLastAttackEnd");

                _remainTimeAndLevel.text = string.Empty;
                if (null != timeTask)
                {
                    if (true == timeTask.IsRun)
                    {
                        _remainTimeAndLevel.text = TimeUtil.RemainedTimeToString(timeTask.Remained);
                    }
                    else
                    {
                        long tableTime = GameInfo.Instance.Conquest.LastAttackArea.TimeTS;
                        if (0 < tableTime)
                        {
                            long remain = GameServer.Instance.GetRemainedTime(tableTime + ConquestLastAttackAreaData.LAST_ATTACK_TIME);
                            if (0 < remain)
                            {
                                timeTask.Remained = remain;
                                timeTask.Interval = remain;
                                timeTask.Resume();
                                _remainTimeAndLevel.text = TimeUtil.RemainedTimeToString(timeTask.Remained);
                            }
                        }
                    }
                }
                _remainTimeAndLevel.color = Color.white;

                if(isActiveState != isLastAttackEnableState)
                {
                    _remainTimeAndLevel.gameObject.SetActive(isLastAttackEnableState);
                }
            }
            else
            {
                bool isActiveState = _remainTimeAndLevel.gameObject.activeSelf;
                bool isEnableState = false;

                if (0 < requireLevel && !isEnoughLevel)
                {
                    _remainTimeAndLevel.text = string.Format("Lv.{0}", requireLevel);
                    _remainTimeAndLevel.color = Color.gray;
                    isEnableState = true;
                }

                if(isActiveState != isEnableState)
                {
                    _remainTimeAndLevel.gameObject.SetActive(isEnableState);
                }
            }
        }

        // setDailyRewardItem assigns the icon and setDailyRewardItemEffect then decides its final
        // visibility and grayscale, so this order must hold.
        setDailyRewardItem();
        setDailyRewardItemEffect(isTerritory, isEnoughLevel, (null != revengeData));
        setConquestPossible(mapController, (null != revengeData), isLastAttackArea, isEnoughLevel);
        setMissionAlarm(isEnoughLevel);
    }

    /// <summary>
    /// Hides the last-battle flag and the time/level label; both fields must be assigned.
    /// </summary>
    public void inactiveDatas()
    {
        _lastBattleFlag.gameObject.SetActive(false);
        _remainTimeAndLevel.gameObject.SetActive(false);
    }

    /// <summary>
    /// The icon starts hidden and is shown only when both the item row and its sprite load. It
    /// reads _areaData.Info, so area data must be set.
    /// </summary>
    private void setDailyRewardItem()
    {
        _dailyRewardItem.gameObject.SetActive(false);

        ItemInfo areaItemInfo = DbManager.Instance._data_Item_List.GetData(_areaData.Info.resource_index);
        if (null == areaItemInfo)
        {
            return;
        }

        _dailyRewardItem.sprite = Resources.Load<Sprite>("Sprites/Data/scConquest/" + areaItemInfo.icon_resouce);
        if (null == _dailyRewardItem.sprite)
        {
            NSDebug.DebugLogError(string.Format(
                "Failed setDailyRewardItem(), {0} is not found", areaItemInfo.icon_resouce));
            return;
        }

        _dailyRewardItem.gameObject.SetActive(true);
    }

    /// <summary>
    /// Hidden for locked or revenge areas. Otherwise it is shown with grayscale amount 0 for owned
    /// territory and 1 for any other area.
    /// </summary>
    private void setDailyRewardItemEffect(bool isTerritoryArea, bool isEnoughLevel, bool isRevengeArea)
    {
        _dailyRewardItem.gameObject.SetActive(false);

        if(false == isEnoughLevel)
        {
            return;
        }

        if (true == isRevengeArea)
        {
            return;
        }

        if (null == _mpb)
        {
            _mpb = new MaterialPropertyBlock();
            _dailyRewardItem.GetPropertyBlock(_mpb);
        }

        float glayScaleValue = isTerritoryArea ? 0.0f : 1.0f;
        _mpb.SetFloat("_GrayScaleAmount", glayScaleValue);
        _dailyRewardItem.SetPropertyBlock(_mpb);
        _dailyRewardItem.gameObject.SetActive(true);
    }

    /// <summary>
    /// The marker appears only when there is a tile manager, the area is neither revenge nor
    /// last-attack, the manager reports it as neighboring, and the level is enough. Any failed
    /// condition leaves it hidden.
    /// </summary>
    private void setConquestPossible(
        ConquestAreaTileManager areaTileManager,
        bool isRevengeArea,
        bool isLastAttackArea,
        bool isEnoughLevel)
    {
        _conquestPossible.SetActive(false);

        if (null == areaTileManager)
        {
            return;
        }

        if(true == isRevengeArea)
        {
            return;
        }

        if(true == isLastAttackArea)
        {
            return;
        }

        if(false == areaTileManager.isNeighboringTile(Data.AreaID))
        {
            return;
        }

        if(false == isEnoughLevel)
        {
            return;
        }

        _conquestPossible.SetActive(true);
        syncConquestPossbleTween(areaTileManager);
    }

    /// <summary>
    /// When the manager's ID is 0, the first tile to get here records itself and keeps its own
    /// phase. Later tiles copy tweenFactor from the recorded tile while its marker is active.
    /// </summary>
    private void syncConquestPossbleTween(ConquestAreaTileManager areaTileManager)
    {
        if (areaTileManager.lastConquestPossibleAreaId == 0)
        {
            areaTileManager.lastConquestPossibleAreaId = _areaData.AreaID;
            return;
        }

        ConquestAreaTile lastTile = areaTileManager.GetTile(areaTileManager.lastConquestPossibleAreaId);
        if(null == lastTile)
        {
            return;
        }

        if(false == lastTile._conquestPossible.activeSelf)
        {
            return;
        }

        TweenColor lastTweenColor = lastTile._conquestPossible.GetComponent<TweenColor>();
        NSDebug.Assert(null != lastTweenColor, "lastTweenColor component is null");

        TweenColor curTweenColor = this._conquestPossible.GetComponent<TweenColor>();
        NSDebug.Assert(null != curTweenColor, "curTweenColor component is null");

        curTweenColor.tweenFactor = lastTweenColor.tweenFactor;
    }

    /// <summary>
    /// Shows the alarm on an owned, unlocked area that has a plunder item, unless the reward count
    /// has reached plunder_reward_count before the reset time. Once the reset time has passed, the
    /// count is not checked. Example: max 3, current 3, reset still ahead gives hidden.
    /// </summary>
    private void setMissionAlarm(bool isEnoughLevel)
    {
        _missionAlarm.SetActive(false);

        if(false == isEnoughLevel)
        {
            return;
        }

        if(false == GameInfo.Instance.Conquest.Territory.CheckTerritory(Data.AreaID))
        {
            return;
        }

        long serverTime = GameServer.Instance.CurrentServerTime();
        long plunderTime = GameInfo.Instance.Conquest.Plunder.getResetTime(Data.AreaID);
        if (plunderTime > serverTime) // 오늘 털기 보상을 이미 받았는지 체크
        {
            int maxRewardCnt = Data.Info.plunder_reward_count;
            int curRewardCnt = GameInfo.Instance.Conquest.Plunder.getRewardCount(Data.AreaID);
            if (curRewardCnt >= maxRewardCnt)
            {
                return;
            }
        }

        if(_areaData.Info.plunder_item_index == 0)
        {
            return;
        }

        _missionAlarm.SetActive(true);
    }

    /// <summary>
    /// Loads the indicator prefab from the bd_effect bundle and parents it at the tile's origin
    /// with unit scale; a failed load does nothing.
    /// </summary>
    public void createIndicator()
    {
        GameObject indicatorPrefab = BundleManager.Inst.Load("bd_effect.unity3d", "conquestmission_indicator", typeof(GameObject)) as GameObject;
        if (null == indicatorPrefab)
        {
            return;
        }
        _indicator = Instantiate(indicatorPrefab);
        _indicator.transform.parent = this.gameObject.transform;
        _indicator.transform.localPosition = Vector3.zero;
        _indicator.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Destroys the indicator if present and clears the reference, so calling this again is
    /// harmless.
    /// </summary>
    public void clearIndicator()
    {
        if (null == _indicator)
        {
            return;
        }
        GameObject.DestroyObject(_indicator);
        _indicator = null;
    }
}
