/*
 * Turns drags into camera scrolling and ignores them during FRIEND_SPAWN. A large enough drag
 * either switches the camera into its scroll state or restarts the running scroll, always with the
 * delta reversed.
 */
using UnityEngine;

public class FlickSensor : MonoBehaviour {
    void OnDrag(Vector2 delta)
    {
        if (BattleStateManager.Instance.state == BattleStateId.FRIEND_SPAWN)
        {
            return;
        }

        BattleCameraController camera = GameManager.Instance._battleCamCtrl;
        float m = delta.sqrMagnitude;
        // A squared length over 20 means a drag longer than about 4.47 units; shorter drags are
        // ignored.
        if (camera != null && m > (5f * 4))
        {
            if (camera.state != BattleCamStateId.SCROLL)
            {
                camera.ChangeState(
                    BattleCamStateId.SCROLL,
                    new BattleCamStateArgs_Scroll(delta * -1f));
            }
            else if (camera.state == BattleCamStateId.SCROLL)
            {
                BattleCamState_Scroll state =
                    camera.GetStateComp(BattleCamStateId.SCROLL) as BattleCamState_Scroll;
                state.StartScroll(delta * -1f);
            }
        }
    }
}
