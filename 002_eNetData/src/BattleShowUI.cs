/*
 * Central switch for battle overlays: callers pass one of the integer ids to ShowUI, which
 * forwards the show flag and arguments to the matching element. The instance is fetched lazily
 * from BattleFacade, and Awake builds the skill overlay as a clone parented under the
 * SkillShowPanel object.
 */
using UnityEngine;

public class BattleShowUI : MonoBehaviour
{
    public const int SKILL = 0;
    public const int TUTORIAL = 1;
    public const int MAiNMISSION = 2;
    public const int SUBMISSION = 3;
    
    [HideInInspector]
    public static BattleShowUI _instance;
    public GameObject _blackScreenUI;
    
    public BattleShowUI_Skill _skillShowUI;
    public BattleShowUI_Tutorial _tutorialShowUI;
    
    public BattleShowUI_MissionInfo _missionShowUI;
    public BattleShowUI_MissionInfo _submissionShowUI;
    BattleShowUI_Skill SkillUI;
    /// <summary>
    /// Returns the cached instance, or takes it from BattleFacade on first use; logs and returns
    /// null when none is available.
    /// </summary>
    public static BattleShowUI Instance
    {
        get
        {
            if ( null == _instance )
            {
                _instance = BattleFacade.Inst._BattleShowUI;
                if ( null == _instance )
                {
                    NSDebug.DebugLog("Fail to get BattleShowUI Instance");
                }
            }
            return _instance;
        }
    }
    
    void Awake()
    {
        // SKILL calls go to this hidden clone, placed 150 units below the panel centre, not to the
        // _skillShowUI prefab field.
        SkillUI = Instantiate(_skillShowUI) as BattleShowUI_Skill;
        SkillUI.transform.parent =  GameObject.Find("SkillShowPanel").GetComponent<Transform>().transform;
        SkillUI.transform.localPosition = new Vector3(0, -150, 0);
        SkillUI.transform.localScale = Vector3.one;
        SkillUI.gameObject.SetActive(false);
    }
    public void ShowUI( int uiId, bool show, BattleShowUI_Args args = null )
    {
        // Ids outside 0 to 3 are ignored.
        switch ( uiId )
        {
            case SKILL:
                SkillUI.Show(show, args);
                break;
            case TUTORIAL:
                _tutorialShowUI.Show(show, args);
                break;
            case MAiNMISSION:
                _missionShowUI.Show(show, args);
                break;
            case SUBMISSION:
                _submissionShowUI.Show(show, args);
                break;
        }
    }
}
