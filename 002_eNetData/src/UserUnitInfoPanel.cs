/*
 * Player-side panel for the controlled unit. At Init and on each turn enter, it shows that unit
 * when it is an ally, or any controlled unit in real-time PvP. It hides itself on turn exit, so in
 * PvE it stays hidden during enemy turns.
 */
using UnityEngine;

using III = BattleUI_ID;

//
// Player's unit info panel
//

public class UserUnitInfoPanel : UnitInfoPanel
{
    public float AllyPosX;
    public float AllyPosY;

    
    public override void Init(BattleUI battleUI, BUIElementArgs args = null)
    {
        base.Init(battleUI, args);

        Unit controlledUnit = TurnManager.Instance.GetControlledUnit();
        if (!controlledUnit.GetIsEnemy() || GameManager.Instance._isRealTimePvP)
        {
            SetUnitInfo(controlledUnit);
        }
        else
        {
            // NPC 행동
        }
       
    }

    public override void OnTurnExit()
    {
        base.OnTurnExit();

        SetActive(false);
    }

    public override void OnTurnEnter()
    {NSDebug.Log("OnTurnEnter[User]", LogCat.UNIT_INFO_PANEL);

        base.OnTurnEnter();

        Unit controlledUnit = TurnManager.Instance.GetControlledUnit();

        // The battle image position is read before the ally check, so it also updates on enemy
        // turns; HeroImage_Battle_pos needs at least two entries.
        AllyPosX = controlledUnit._heroSlot.SlotHeroInfo.HeroImage_Battle_pos[0];
        AllyPosY = controlledUnit._heroSlot.SlotHeroInfo.HeroImage_Battle_pos[1];

        if (!controlledUnit.GetIsEnemy() || GameManager.Instance._isRealTimePvP)
        {
			EnemyPanel = false;
			
            SetUnitInfo(controlledUnit);
        }
        else
        {
            // NPC 행동

        }
    }

    public override void DoAttackEff(float duration)
    {
        // An attack moves the portrait 60 units right once, with no tint.
        StartTweenEff(1, duration);
    }

    // 초상화 이동 연출
    public override void DoHitEff(float duration)
    {
        // A hit shakes the portrait left in ping-pong legs of 30% of duration, with the colour
        // tint on.
        StartTweenEff(-1, duration, true, UITweener.Style.PingPong);
    }
}
