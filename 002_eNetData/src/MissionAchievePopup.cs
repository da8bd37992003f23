/*
 * Polls the shared GameInfo each frame and shows one reward popup, favouring a pending
 * time-mission reward over an achievement reward and showing nothing during the loading scene.
 * Filling a popup copies the record's name, info, reward and icon into the labels, marks the
 * record as shown, stores its kind in state and starts the animator. Polling stops while busy, and
 * the shown code clears busy only in stopPopup. A click uses the stored kind to open the matching
 * mission screen.
 */
using UnityEngine;

public class MissionAchievePopup : MonoBehaviour
{
    /// <summary>
    /// While true, Update skips all polling; startPopup sets it and stopPopup clears it.
    /// </summary>
    private bool _busy = false; 
    public UILabel MissionNameLabel;
    public UILabel MissionInfoLabel;
    public UILabel MissionRewardLabel;
    public UILabel ReceiveResultLabel;
    public UISprite Mission_Img_Deco;
    public UISprite MissionTimeIconItem;
    public GameObject root;

    public Animator PopUpAnimator;

    /// <summary>
    /// Picks which reward screen onClick_OpenUI opens; setButton writes it each time a popup's
    /// labels are filled.
    /// </summary>
    public eMissionKind state;

    string MissionTimeIcon;
    string MissionAchiveIcon;

    void Awake()
    {
        MissionTimeIcon = "018_4";
        MissionAchiveIcon = "018_5";
        // The animator starts frozen at speed zero, so no popup animation plays until startPopup
        // raises it to one.
        PopUpAnimator.speed = 0;
        _busy = false;
    }

    private void Start()
    {
        root.SetActive(false);
    }

    void Update()
    {
        if (_busy) return;

        // 작업 체크
        if (ns.Single<GameInfo>.Instance.Alarm.IsMissionReward() && isLoadingCheck() == false)
        {
            // Mission reward is checked first, so when both rewards are pending the time-mission
            // popup wins; both branches are skipped during the loading scene.
            setMissionTimePopup(eMissionKind.MissionReward);
        }
        else if (ns.Single<GameInfo>.Instance.Alarm.IsAchieveReward() && isLoadingCheck() == false)
        {
            SetPopup(eMissionKind.AchiveReward);
        }
        else
        {
            root.SetActive(false);
        }
    }

    public bool IsBusy()
    {
        return _busy;
    }

    void SetPopup(eMissionKind missionkind)
    {
        if (missionkind == eMissionKind.AchiveReward)
        {

            if (root.activeSelf == false)
            {
                root.SetActive(true);
            }

            MissionAchieveData data = ns.Single<GameInfo>.Instance.Popup.getMissionAchieve();

            // Root is already active here, so missing data leaves it shown and returns; the next
            // frame's Update tries again.
            if (data == null)
            {
                Debug.Log("MissionAchieveData is NULL");
                return;
            }

            // IsCompletePopup lives on the data object, so each achievement record fills the popup
            // once; later frames with the same record hide the root instead.
            if(data.IsCompletePopup == false)
            {
                setButton(eMissionKind.AchiveReward);
                // An NGUI colour tag prefixes the name, followed by a new line and the level;
                // level 3 ends in "3 Level".
                MissionNameLabel.text = "[01efb4]" + StringUtil.GetString(data.GetInfo().name) + "\r\n" + data.GetInfo().level.ToString() + " Level";
                // The info text is looked up with the goal value, formatted by NumberText, as its
                // argument.
                MissionInfoLabel.text = StringUtil.GetString(data.GetInfo().info, StringUtil.NumberText(data.GetInfo().goal_value));
                MissionRewardLabel.text = data.GetInfo().reward_value1.ToString();
                ReceiveResultLabel.text = StringUtil.GetString("Mission_GotoTargetArea");

                if (MissionTimeIconItem != null)
                {
                    MissionTimeIconItem.spriteName = data.GetInfo().icon;
                }

                if (Mission_Img_Deco != null)
                {
                    Mission_Img_Deco.spriteName = MissionAchiveIcon;
                }

                startPopup();
                data.IsCompletePopup = true;
            }
            else
            {
                root.SetActive(false);
            }

        } 
    }

    // 타임 미션 팝업, 타임 미션 보상 버튼
    void setMissionTimePopup(eMissionKind missionkind)
    {
        if (missionkind == eMissionKind.MissionReward)
        {
            if (root.activeSelf == false)
            {
                root.SetActive(true);
            }

            MissionTimeData data = ns.Single<GameInfo>.Instance.Popup.getMissionTime();
            if (data == null)
            {
                Debug.Log("MissionTimeData is NULL");
                return;
            }

            if (data.IsCompletePopup == false)
            {
                setButton(eMissionKind.MissionReward);
                MissionNameLabel.text = "[01efb4]" + StringUtil.GetString(data.GetInfo().name);
                MissionInfoLabel.text = StringUtil.GetString(data.GetInfo().info, StringUtil.NumberText(data.GetInfo().goal_value));
                MissionRewardLabel.text = data.GetInfo().reward_value1.ToString();
                ReceiveResultLabel.text = StringUtil.GetString("Mission_GotoTargetArea");

                if (MissionTimeIconItem != null)
                {
                    MissionTimeIconItem.spriteName = data.GetInfo().icon;
                }

                if (Mission_Img_Deco != null)
                {
                    Mission_Img_Deco.spriteName = MissionTimeIcon;
                }

                startPopup();
                data.IsCompletePopup = true;
            }
            else if(ns.Single<GameInfo>.Instance.Alarm.IsAchieveReward() && isLoadingCheck() == false )
            {
                SetPopup(eMissionKind.AchiveReward);
            }
            else
            {
                root.SetActive(false);
            }
        }
    }

    void startPopup()
    {
        _busy = true;
        // The first popup after firstStart is hidden at once instead of played; the flag is cleared
        // so later popups animate.
        if (ns.Single<GameInfo>.Instance.MissionAchi.firstStart == false)
            PopUpAnimator.speed = 1;
        else
            stopPopup();
        ns.Single<GameInfo>.Instance.MissionAchi.firstStart = false;
    }

    void stopPopup()
    {
        _busy = false;
        PopUpAnimator.speed = 0;
        root.SetActive(false);
    }

    public void setButton(eMissionKind missionkind)
    {
        if (missionkind == eMissionKind.AchiveReward)
        {
            state = eMissionKind.AchiveReward;
        }
        else if (missionkind == eMissionKind.MissionReward)
        {
            state = eMissionKind.MissionReward;
        }
        else
        {
            Debug.Log("eMissionKind missionkind is null");
        }
    }

    public void onClick_OpenUI()
    {
        // Clicks are ignored while the item summon dialog exists and its result view is active.
        if (UIManager.Instance.FindDialog(eUI.ItemSummon) != null)
        {
            if(UIManager.Instance.FindDialog(eUI.ItemSummon).gameObject.transform.GetComponent<ItemSummonUI>()._result.isActiveAndEnabled == true)
            {
                return;
            }
        }

        // Each branch closes the other mission popup, if it is found, before opening its own
        // screen.
        switch (state)
        {
            case eMissionKind.AchiveReward:
                if (UIManager.Instance.FindPopup(eUI.Mission) != null)
                {
                    UIManager.Instance.FindPopup(eUI.Mission).Close();
                }
                UIManager.Instance.OpenMissionAchieve();
                break;
            case eMissionKind.MissionReward:
                if (UIManager.Instance.FindPopup(eUI.MissionAchieve) != null)
                {
                    UIManager.Instance.FindPopup(eUI.MissionAchieve).Close();
                }
                UIManager.Instance.OpenMissionDialog();
                break;
            default:
                Debug.Log("emissionkind State is null");
                break;
        }     
    }  

    /// <summary>
    /// True only while the current scene is scLoading; Update holds reward popups back until then.
    /// </summary>
    bool isLoadingCheck()
    {
        bool isLoading = false;
        if (ns.Single<SceneManager>.Instance.CurrScene is scLoading == true)
        {
            isLoading = true;
        }
        else
        {
            isLoading = false;
        }

        return isLoading;
    }
}
