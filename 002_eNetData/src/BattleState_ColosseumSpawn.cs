/*
 * Hands colosseum spawning over to GameManager. Entering the state starts a coroutine that reads
 * the spawn flag from its args and starts GameManager's next-battle preparation on this component.
 */
using System.Collections;
using System.Collections.Generic;

public class BattleState_ColosseumSpawn : BattleState
{
    public override void OnEnter(BattleStateArgs args = null)
    {
        base.OnEnter(args);

        StartCoroutine(WaitForStateEnd());
    }

    IEnumerator WaitForStateEnd()
    {
        // The args must be a BattleStateArgs_ColosseumSpawn; any other type casts to null.
        BattleStateArgs_ColosseumSpawn stateArgs = _args as BattleStateArgs_ColosseumSpawn;
        StartCoroutine(GameManager.Instance.PrepareNextColosseumBattle(stateArgs._IsSpawningEnemy));

        yield return null;
    }
}

public class BattleStateArgs_ColosseumSpawn : BattleStateArgs
{
    public bool _IsSpawningEnemy;

    public BattleStateArgs_ColosseumSpawn(bool isSpawningEnemy)
    {
        _IsSpawningEnemy = isSpawningEnemy;
    }
}
