/*
 * Test skill asset holding lists of skill ids for each hero, plus a list of skill definitions.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


[Serializable]
public class HeroTestSkillInfo
{
    public int _heroId;
    public List<int> _testSkillList;
}

[Serializable]
public class scBattle_TestSkillData : ScriptableObject
{
    public List<HeroTestSkillInfo> _testHeroSkillInfoList;
    public List<SkillInfo> _dataList;
}
