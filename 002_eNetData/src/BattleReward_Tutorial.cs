/*
 * Tutorial result on BattleReward_Base: setting it only hides the reward slots, and the animation
 * end shows exit.
 */
using UnityEngine;

public class BattleReward_Tutorial : BattleReward_Base
{
    public BattleReward_Tutorial()
    {

    }

    public void SetTutorialResult(BattleResultInfo info)
    {
        ResetUIs();
    }

    private void On_End_TutorialResultAnim()
    {
        _exitBt.gameObject.SetActive(true);
    }
}
