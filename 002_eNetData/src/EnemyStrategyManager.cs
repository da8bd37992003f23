/*
 * Holds the data for summoning a hero unit, plus a once-only enemy summon guard. Init clears the
 * flag, CheckEnemySummon returns at once when it is set, and _SummonEnemy sets it, waits a second
 * and then starts GameManager.SummonUnit with the hero info.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using eCivilizationType = deprecated.eCivilizationType;


/// <summary>
/// Data passed to GameManager.SummonUnit: hero index, army count, skin, and byte-sized level, max
/// level and grade.
/// </summary>
public class HeroSummonInfo
{
    public int nHeroIDX;
    public int nArmyCount;
    public int nSkinIDX;
    public byte nLv;
    public byte nMaxLv;
    public byte nGrade;

    public HeroSummonInfo()
    {
    }
}


public class EnemyStrategyManager : MonoBehaviour
{
    private bool _enemySummoned;

    public void Init()
    {
        _enemySummoned = false;
    }

    public void CheckEnemySummon ()
    {
        if (_enemySummoned == true)
            return;

        bool isAllySummoned = false;
        // Scans for any summoned user unit and any dead enemy, stopping each loop at the first
        // match.
        foreach (Unit unit in GameManager.Instance._userUnits)
        {
            if (unit._summonedUnit == true)
            {
                isAllySummoned = true;
                break;
            }
        }
        
        bool isEnemyDead = false;
        foreach (Unit unit in GameManager.Instance._enemyUnits)
        {
            if (unit._stageMgr.state == UnitStateId.DEAD)
            {
                isEnemyDead = true;
                break;
            }
        }
    }

    private IEnumerator _SummonEnemy(int heroId, HeroSummonInfo heroUnit, deprecated.eCivilizationType enemyCiv)
    {
        // The flag is set before the delay, so a check made during the wait already sees it.
        _enemySummoned = true;

        yield return new WaitForSeconds(1f);

        StartCoroutine(GameManager.Instance.SummonUnit(heroId, heroUnit, enemyCiv, true));
    }
}
