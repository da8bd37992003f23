/*
 * Handles a friend unit joining mid-battle. After a half-second delay it loads the new unit into
 * the player's unit info panel, kept hidden, and walks the unit to the tile nearest the first
 * other ally. It then puts the controlled unit back in that panel and switches to PLAY.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleState_FriendSpawn : BattleState
{
    /// <summary>
    /// Set from the state args on entry; it holds the unit that just spawned.
    /// </summary>
    public Unit _cameraFocusingUnit;


    public BattleState_FriendSpawn() : base()
    {

    }

    public override void OnEnter(BattleStateArgs args = null)
    {
        base.OnEnter(args);

        StartCoroutine(WaitForStateEnd());
    }

    private IEnumerator WaitForStateEnd()
    {
        // Reads the base state's _args rather than a parameter, so OnEnter must have been given a
        // BattleStateArgs_FriendSpawn.
        BattleStateArgs_FriendSpawn stateArgs = _args as BattleStateArgs_FriendSpawn;
        _cameraFocusingUnit = stateArgs._spawnedUnit;

        yield return new WaitForSeconds(0.5f);

        UnitInfoPanel userUnitInfoPanel = BattleUI.Instance.GetUI(BattleUI_ID.UNIT_INFO_PANEL_ME) as UnitInfoPanel;
        userUnitInfoPanel.SetUnitInfo(stateArgs._spawnedUnit);
        userUnitInfoPanel.SetActive(false);

        yield return StartCoroutine(this.MoveFriendToAllies(stateArgs._spawnedUnit));

        Unit conUnit = TurnManager.Instance.GetControlledUnit();
        userUnitInfoPanel.SetUnitInfo(conUnit);

        _stageMgr.ChangeState(BattleStateId.PLAY);
    }

    private IEnumerator MoveFriendToAllies(Unit friendUnit)
    {
        // The ally list includes the friend itself, so once it is removed an empty list means
        // there is no other ally and no move.
        List<Unit> allyUnits = GameManager.Instance.GetAllyUnits(friendUnit, true);
        //소환유닛만 있는 경우가 있기 때문에 유닛리스트에 한번포함되면 count수는 1이다.
        if (allyUnits.Count > 0)
        {
            Vector2 mapSize = BattleMapLoader.Instance.GetMapSize();
            // 프렌드 유닛을 제거하고 다음 유닛에 대한 횟수따진다.
            allyUnits.Remove(friendUnit);

            if (allyUnits.Count > 0)
            {
                // The first remaining ally in the list is the one the friend moves toward.
                Tile destTile = GameManager.Instance._tileFinder.FindNearestTileFromTarget(allyUnits[0].GetCurrentTile(), friendUnit, friendUnit.gridPosition, (int)mapSize.x);

                bool moveFinished = false;
                friendUnit._controller.StartMove(destTile, () => { moveFinished = true; }, UnitActionArgs_Move.MoveType.Move);

                // Polls every frame until the move callback fires; if it never fires, the state
                // never reaches PLAY.
                while (moveFinished == false)
                {
                    yield return null;
                }
            }
        }
    }

    public override void OnExit()
    {

        base.OnExit();
    }
}

public class BattleStateArgs_FriendSpawn : BattleStateArgs
{
    public Unit _spawnedUnit;
    public BattleStateArgs_FriendSpawn(Unit spawnedUnit)
    {
        _spawnedUnit = spawnedUnit;
    }
}
