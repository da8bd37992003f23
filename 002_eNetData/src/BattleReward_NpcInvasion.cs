/*
 * NPC invasion result: setting it blanks the honor label; the animation-end handler shows the exit
 * button.
 */
using UnityEngine;

public class BattleReward_NpcInvasion : MonoBehaviour
{
    public UILabel _honorPointLb;
    public GameObject _btnExitObj;

    public void SetNpcInvasionResult(BattleResultInfo battleResultInfo)
    {
        _honorPointLb.text = string.Empty;
    }
    void On_End_NpcInvasionResultAnim()
    {
        _btnExitObj.SetActive(true);
    }
}
