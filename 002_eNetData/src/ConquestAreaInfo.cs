/*
 * Shows one conquest map area's state in one of several panels. Each panel wraps a root
 * GameObject, and the caller drives it with setActive, refresh (given the area's data) and update
 * on every tick. The reward panels share cost and button logic: a cost of one ticket, grayed for a
 * last-attack area, and a button enabled only when the cost is met. The conquest and plunder
 * panels then fill in the reward item from different area fields, and plunder also shows how many
 * rewards remain. The revenge panel caches its area state on refresh and turns it into countdown
 * text in update.
 */
using System;
using UnityEngine;

[Serializable]
public class ConquestAreaInfoBase
{
    /// <summary>
    /// Root object that setActive shows or hides. It must be assigned before any setActive call.
    /// </summary>
    public GameObject _gameObject;
    
    public virtual void setActive(bool active)
    {
        _gameObject.SetActive(active);
    }

    /// <summary>
    /// Does nothing here. The revenge panel overrides it to redraw its countdown text on every
    /// call.
    /// </summary>
    public virtual void update()
    {
    }

    /// <summary>
    /// A no-op in the base class. Every override calls it first and then reads areaInfo itself.
    /// </summary>
    public virtual void refresh(ConquestMapAreaInfo areaInfo)
    {

    }
}

[Serializable]
public class ConquestAreaInfoNotMatching : ConquestAreaInfoBase
{
    public UILabel _description;

    public override void refresh(ConquestMapAreaInfo areaInfo)
    {
        base.refresh(areaInfo);
        setDescription(areaInfo);
    }

    private void setDescription(ConquestMapAreaInfo areaInfo)
    {
        string text = string.Empty;

        // A user level strictly below limit_level shows the low-level text. For example, level 9
        // against a limit of 10 shows it, while level 10 against 10 shows the requirement text.
        if( ns.Single<GameInfo>.Instance.User.Level < areaInfo.limit_level )
        {
            text = StringUtil.GetString("User_LowLevel");
        }
        else
        {
            text = StringUtil.GetString("ConquestMatchingUI_Conquest_Req");            
        }        

        _description.text = text;
    }
}

[Serializable]
public class ConquestAreaInfoReward : ConquestAreaInfoBase
{
    public UISprite _rewardItemIcon;
    public UILabel _rewardItemCount;    
    public UILabel _rewardItemName;

    public UISprite _costItemIcon;
    public UILabel _costItemCount;

    public UIButton _button;
    public GameObject _disable;

    /// <summary>
    /// These two flags are written only through the write-only properties below. Both refresh and
    /// isEnoughCost read them, so they must be set before refresh is called.
    /// </summary>
    private bool _isLastAttackArea = false;
    private bool _isRevengeArea = false;

    public bool isLastAttackArea
    {
        set 
        {
            _isLastAttackArea = value;
        }
    }

    public bool isRevengeArea
    {
        set
        {
            _isRevengeArea = value;
        }
    }

    /// <summary>
    /// Re-enables the cost display. Calling this after refresh undoes the grayed cost that refresh
    /// set for a last-attack area.
    /// </summary>
    public override void setActive(bool active)
    {
        base.setActive(active);
        setActiveCostItem(true);
    }

    public override void refresh(ConquestMapAreaInfo areaInfo)
    {
        base.refresh(areaInfo);
        // A last-attack area tints the ticket icon gray and hides the count label.
        setActiveCostItem(!_isLastAttackArea);
        setCostItemSprite();
        setCostCount();
        checkEnableButton();
    }

    /// <summary>
    /// Looks up the reward item by its table index. If the index is unknown, the method returns
    /// early and the previous icon, name and count stay on screen.
    /// </summary>
    public void setRewardItem(int resourceIndex, int count)
    {
        ItemInfo item = DbManager.Instance._data_Item_List.GetData(resourceIndex);
        if (item == null)
        {
            return;
        }

        _rewardItemIcon.spriteName = item.icon_resouce;
        _rewardItemName.text = StringUtil.GetString(item.name);
        _rewardItemCount.text = StringUtil.NumberText(count);
    }

    private void setCostItemSprite()
    {
        // The cost icon comes from a fixed item index. If that item is missing, a warning is
        // logged and the old sprite is kept.
        ItemInfo item = DbManager.Instance._data_Item_List.GetData(61001);
        if (item == null)
        {
            NSDebug.DebugLogWarning("Not found conquest ticket item");
            return;
        }

        UIUtils.SetSprite(_costItemIcon, item.atlas, item.icon_resouce);
    }

    private void setCostCount()
    {
        // The cost is fixed at one ticket. The same constant in isEnoughCost has to match this
        // value, or the label and the button will disagree.
        int conquestTicketValue = 1;

        if (isEnoughCost())
        {
            _costItemCount.text = string.Format("x {0}", StringUtil.NumberText(conquestTicketValue));
        }
        else
        {
            // An NGUI color tag wraps the text, so a cost the user cannot pay shows red.
            _costItemCount.text = string.Format("[FF0000]x {0}[-]", StringUtil.NumberText(conquestTicketValue));
        }
    }

    private bool isEnoughCost()
    {       
        // Revenge and last-attack areas count as affordable no matter how many tickets the user
        // has. Their button is therefore enabled even with zero tickets.
        if (_isRevengeArea || _isLastAttackArea)
        {
            return true;
        }

        int conquestTicketValue = 1;

        if (ns.Single<GameInfo>.Instance.User.ConquestTicket >= conquestTicketValue)
        {
            return true;
        }

        return false;
    }

    private void checkEnableButton()
    {
        // The button's enabled state comes from the same check that colors the cost label, so the
        // two always agree.
        _button.isEnabled = isEnoughCost();
    }

    private void setActiveCostItem(bool active)
    {
        // The icon is tinted gray rather than hidden, while the count label is hidden entirely.
        _costItemIcon.color = (active == true) ? Color.white : Color.gray;
        _costItemCount.gameObject.SetActive(active);
    }
}

[Serializable]
public class ConquestAreaInfoConquest : ConquestAreaInfoReward
{
    /// <summary>
    /// Toggles the button component and shows the _disable overlay whenever the button is turned
    /// off.
    /// </summary>
    public void setActiveButton(bool enable)
    {
        _button.enabled = enable;
        _disable.SetActive(!enable);
    }

    public override void setActive(bool active)
    {
        base.setActive(active);

        // Only activation resets the button. Deactivating the panel leaves the button's last state
        // unchanged.
        if (active == true)
        {
            setActiveButton(active);
        }
    }

    public override void refresh(ConquestMapAreaInfo areaInfo)
    {
        base.refresh(areaInfo);
        // The reward comes from resource_index and resource_value. Because base.refresh runs
        // first, the cost and button are already set at this point.
        setRewardItem(areaInfo.resource_index, areaInfo.resource_value);
    }
}

[Serializable]
public class ConquestAreaInfoPlunder : ConquestAreaInfoReward
{
    public UILabel _lastRewardCount;
    public UILabel _disableText;
    public GameObject _nothingRewardItem;
    public GameObject _missionRewardItem;

    public  void setActiveDisable(bool disable, string text)
    {
        _disable.SetActive(disable);
        _disableText.text = text;
    }

    public override void setActive(bool active)
    {
        base.setActive(active);
        // Activating the panel hides the disable overlay and clears its text.
        setActiveDisable(false, string.Empty);
    }   

    public override void refresh(ConquestMapAreaInfo areaInfo)
    {
        base.refresh(areaInfo);
        setRewardItem(areaInfo.plunder_item_index, areaInfo.plunder_item_value);
        setLastRewardCount(areaInfo);
        // A plunder_item_index of 0 shows the "nothing" placeholder in place of the reward item.
        setActiveRewardItem((0 == areaInfo.plunder_item_index) ? false : true);
    }

    private void setActiveRewardItem(bool existItem)
    {
        _missionRewardItem.SetActive(existItem);
        _nothingRewardItem.SetActive(!existItem);
    }

    private void setLastRewardCount(ConquestMapAreaInfo areaInfo)
    {
        long resetTime = ns.Single<GameInfo>.Instance.Conquest.Plunder.getResetTime(areaInfo.index);
        int Plunder = ns.Single<GameInfo>.Instance.Conquest.Plunder.getRewardCount(areaInfo.index);
        long currentTime = GameServer.Instance.CurrentServerTime();

        // Once the reset time has passed, the count of rewards already taken is treated as zero.
        if (resetTime < currentTime)
        {
            Plunder = 0;
        }

        // Worked example: with plunder_reward_count 3 and one taken before the reset, 2 remain.
        // Once the reset time has passed, all 3 remain again.
        int reward = areaInfo.plunder_reward_count - Plunder;
        // The result is clamped to zero, so a taken count above the limit never shows a negative
        // number. A count of zero also grays the reward icon.
        reward = Mathf.Max(0, reward);
        _lastRewardCount.text = StringUtil.GetString("ConquestMatchingUI_Plunder_Count", StringUtil.NumberText(reward));

        _rewardItemIcon.color = (reward == 0) ? Color.gray : Color.white;
    }
}

[Serializable]
public class ConquestAreaInfoRevenge : ConquestAreaInfoBase
{
    public UILabel  _lastRevengeTime;
    /// <summary>
    /// Caches the last-attack check from refresh; update reads it every tick.
    /// </summary>
    private bool _lastAttackArea = false;
    /// <summary>
    /// Null when the area has no revenge entry, in which case update falls back to the last-attack
    /// timer.
    /// </summary>
    private ConquestRevengeAreaData _revengeArea = null;

    public override void refresh(ConquestMapAreaInfo areaInfo)
    {
        base.refresh(areaInfo);


        int areaNum = areaInfo.index;
        _revengeArea = ns.Single<GameInfo>.Instance.Conquest.Revenge.FindArea(areaNum);
        
        _lastAttackArea = ns.Single<GameInfo>.Instance.Conquest.LastAttackArea.CheckLastAttackArea(areaNum);
    }

    public override void update()
    {
        base.update();

        // A revenge entry takes precedence over the last-attack timer. An expired revenge entry
        // shows blank text.
        if (_revengeArea != null)
        {
            long remainedTime = GameServer.Instance.GetRemainedTime(_revengeArea.EndTime);
            if (remainedTime > 0)
            {
                _lastRevengeTime.text = TimeUtil.RemainedTimeToString(remainedTime);
            }
            else
            {
                _lastRevengeTime.text = string.Empty;
            }
        }
        else if (_lastAttackArea == true)
        {
            _lastRevengeTime.text = string.Empty;
            // The last-attack timer is found by name. If no task with that name exists, the text
            // stays blank.
            TimeTask task = GameTimer.Instance.FindTask("ConquestLastAttackEnd");
            if (task != null)
            {
                if (task.IsRun == true)
                {
                    _lastRevengeTime.text = TimeUtil.RemainedTimeToString(task.Remained);
                }
                else
                {
                    // If the task is not running, the countdown is rebuilt from the stored
                    // timestamp plus LAST_ATTACK_TIME. For example, a timestamp of 1000 plus 600
                    // is the end point 1600 passed to GetRemainedTime. A timestamp of zero or less
                    // skips this step.
                    long lastAttackEndTimeTs = ns.Single<GameInfo>.Instance.Conquest.LastAttackArea.TimeTS;
                    if (0 < lastAttackEndTimeTs)
                    {
                        long remainedTime = GameServer.Instance.GetRemainedTime(lastAttackEndTimeTs + ConquestLastAttackAreaData.LAST_ATTACK_TIME);
                        if (0 < remainedTime)
                        {
                            // Remained and Interval are both set to the recovered time before
                            // resuming, so the task counts down from that value.
                            task.Remained = remainedTime;
                            task.Interval = remainedTime;
                            task.Resume();

                            _lastRevengeTime.text = TimeUtil.RemainedTimeToString(task.Remained);
                        }
                    }    
                }    
            }   
        }
    }
}
