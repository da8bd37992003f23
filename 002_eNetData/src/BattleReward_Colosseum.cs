/*
 * Colosseum result view: SetColosseumResult changes nothing, and the animation-end handler reveals
 * the exit button.
 */
using UnityEngine;

public class BattleReward_Colosseum : MonoBehaviour
{
    public GameObject _btnExitObj;
    public UILabel _colPointLb;
    public UILabel _acqPointLb;
    public UILabel _succesiveWinBonusLb;

    public void SetColosseumResult(BattleResultInfo battleResultInfo)
    {
    }

    void On_End_ColosseumResultAnim()
    {
        _btnExitObj.SetActive(true);
    }
}
