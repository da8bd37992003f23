using System;
using System.Collections.Generic;
using UnityEngine;

public class BattleDebugSetting : MonoBehaviour
{
    [HideInInspector]
    public static BattleDebugSetting _instance;

    [SerializeField]
    private bool _debugOn;

    [SerializeField]
    [HideInInspector]
    private bool _all_AI;

    [SerializeField]
    private bool _ignoreEnchantLevel;

    [SerializeField]
    private bool _forceSkill;

    [SerializeField]
    private bool _testUnitModel;

    public List<string> _userUnitModelList;
    public List<string> _enemyUnitModelList;

    [SerializeField]
    private bool _drawTileInfoText;

    [SerializeField]
    private bool _off_Idle02Anim;

    [SerializeField]
    private bool _off_skillShow;

    [SerializeField]
    private bool _testCoopAttack;

    public scBattle_TestSkillData _testSkillData;

    [SerializeField]
    private float _timeScale = 1f;

    public int _AI_SkillRate = 8;

    public static BattleDebugSetting Instance
    {
        get
        {
            if (null == _instance)
            {
                _instance = BattleFacade.Inst._BattleDebugSetting;
                if (null == _instance) NSDebug.DebugLog("Fail to get BattleDebugSetting Instance");
            }
            return _instance;
        }
    }

    public bool IsDebugOn()
    {
#if DEBUG
        return _debugOn;
#else
        return false;
#endif
    }

    public bool all_AI
    {
        get { return _all_AI; }
        set { _all_AI = value; }
    }

    public float timeScale
    {
        get { return _timeScale; }
        set
        {
            _timeScale = value;
            Time.timeScale = _timeScale;
        }
    }

    public bool ignoreEnchantLevel
    {
        get { return IsDebugOn() && _ignoreEnchantLevel; }
    }

    public bool forceSkill
    {
        get { return IsDebugOn() && _forceSkill; }
    }

    public bool testUnitModel
    {
        get { return IsDebugOn() && _testUnitModel; }
    }

    public string GetUnitModel(int numbering, bool isEnemy)
    {
        if (!isEnemy)
        {
            return _userUnitModelList[numbering];
        }
        else
        {
            return _enemyUnitModelList[numbering];
        }
    }

    public bool drawTileInfoText
    {
        get { return IsDebugOn() && _drawTileInfoText; }
    }

    public bool off_Idle02Anim
    {
        get { return IsDebugOn() && _off_Idle02Anim; }
    }

    public bool off_skillShow
    {
        get { return IsDebugOn() && _off_skillShow; }
    }

    public bool testCoopAttack
    {
        get { return IsDebugOn() && _testCoopAttack; }
    }

    public SkillInfo GetTestSkillInfo(int heroId, int skillSlotIndex)
    {
        if (IsDebugOn() == false)
        {
            return null;
        }

        SkillInfo skill = null;

        foreach (HeroTestSkillInfo heroSkillInfo in _testSkillData._testHeroSkillInfoList)
        {
            if (heroSkillInfo._heroId == heroId)
            {
                int skillIndex = heroSkillInfo._testSkillList[skillSlotIndex];

                if (0 <= skillIndex && skillIndex < _testSkillData._dataList.Count)
                {
                    skill = _testSkillData._dataList[skillIndex];
                    break;
                }
            }
        }

        return skill;
    }
}
