/*
 * Base for battle input handlers. Inst finds the active controller through BattleFacade the first
 * time it is needed and keeps it. Init and Do are empty virtual hooks for subclasses, which route
 * a command either to the network or to the protected handlers here. Those handlers run the
 * command on this client: tile touches go to the selector objects, and button commands go to the
 * control UI.
 */
using UnityEngine;

public class UserCommandController : MonoBehaviour
{
    [HideInInspector]
    public static UserCommandController _instance;

	/// <summary>
	/// If the facade has no controller yet, a message is logged and null is returned, and the
	/// lookup is tried again on the next access.
	/// </summary>
	public static UserCommandController Inst
    {
        get
        {
            if (null == _instance)
            {
                _instance = BattleFacade.Inst._UserCommandController;
                if (null == _instance)
                {
                    NSDebug.DebugLog("Fail to get UserCommandController Instance");
                }
            }
            return _instance;
        }
    }

    public virtual void Init()
	{
    }

	public virtual void Do(UserCommandId cmdId, params object[] args)
    {
    }

	/// <summary>
	/// A tile touch is used for only one purpose, in this order: drop-skill placement, an
	/// instant-buff target, or plain selection; plain selection is skipped while instant-buff
	/// targets are displayed.
	/// </summary>
	protected void DO_TILE_TOUCH(int x, int y)
	{
        NSDebug.Log("DO_TILE_TOUCH", LogCat.P2P_NETWORK_TEST);

        Tile tile = GameManager.Instance.map[x][y];

        if (DropPlaceSelector.Inst.SelectedSkill_Is_DropType())
        {
            if (DropPlaceSelector.Inst.Check(tile))// 범위 밖의 타일을 눌렀을 경우에는 패스
            {
                DropPlaceSelector.Inst.Select(tile);
            }
        }
        else if (BattleObjectSelector_InstantBuff.Inst.IsTarget(tile))
        {
            BattleObjectSelector_InstantBuff.Inst.Select();
        } 
        else if (!BattleObjectSelector_InstantBuff.Inst.TargetDisplayed())
        {
            BattleObjectSelector.Inst.Select(tile, false, false);
        }
	}

	/// <summary>
	/// Selects the tile for the skill radius, and only when a unit stands on it are the facing and
	/// the radius effect updated.
	/// </summary>
	protected void TILE_TOUCH_FOR_SKILL_RADIUS(int x, int y)
	{
        NSDebug.Log("TILE_TOUCH_FOR_SKILL_RADIUS", LogCat.P2P_NETWORK_TEST);

		Tile tile = GameManager.Instance.map[x][y];
        BattleObjectSelector.Inst.Select(tile, false, true);

		Unit targetUnit = null;
		bool isSelect = GameManager.Instance.IsUnitOnTile(tile, true, out targetUnit);
		Unit currUnit = TurnManager.Instance.GetControlledUnit();

		if (isSelect == true)
	    {
			//SkillType.FROM_AOE_TO_TARGET 인 경우의 스킬 우선 타격 범위
			if ( GameManager.Instance._skillRadius.CheckOutOfRange ( tile ) == true )
			{

			}
			else
			{
				//자신의 유닛과 타일에 있는 유닛과의 방향을 계산해서 바라보게 한다.
				Vector3 myPos = currUnit.cachedTransform.position;
				Vector3 targetPos = tile.cachedTransform.position;
				
				Vector2 myPos2D = new Vector2 ( myPos.x, myPos.z );
				Vector2 targetPos2D = new Vector2 ( targetPos.x, targetPos.z );

				Vector2 currToDest = targetPos2D - myPos2D;

				// Facing uses only the XZ plane, so height does not tilt the unit; a unit at
				// (0,0,0) and a tile at (2,5,3) give look direction (2,0,3).
				currUnit.cachedTransform.rotation = Quaternion.LookRotation( new Vector3( currToDest.x, 0,currToDest.y ));

			}

			// The radius tiles are rebuilt and moved even when the tile is out of range, while the
			// facing is changed only when it is in range.
			GameManager.Instance._skillRadius.RemakeTiles();
			GameManager.Instance._skillRadius.SetPosition( tile.cachedTransform.position ); // 스킬 범위 이펙트 시점 이동

		}
	}


	protected void BUTTON_SKILL(int skillSlotIndex)
	{
        NSDebug.Log("BUTTON_SKILL", LogCat.P2P_NETWORK_TEST);
        ControlUI cui = (ControlUI)BattleUI.Instance.GetUI(BattleUI_ID.CONTROL_UI);
		cui.ClickSkillBt(skillSlotIndex);
	}

	protected void BUTTON_CANCEL_TARGET()
	{
        NSDebug.Log("BUTTON_CANCEL_TARGET", LogCat.P2P_NETWORK_TEST);
        ControlUI cui = (ControlUI)BattleUI.Instance.GetUI(BattleUI_ID.CONTROL_UI);
		cui.ClickTargetingCancel();
	}

	protected void BUTTON_END_TURN()
	{
        NSDebug.Log("BUTTON_END_TURN", LogCat.P2P_NETWORK_TEST);
        ControlUI cui = (ControlUI)BattleUI.Instance.GetUI(BattleUI_ID.CONTROL_UI);
        cui.ClickEndTurnBt();
	}

	protected void BUTTON_1_TURN_AUTO()
	{
        NSDebug.Log("BUTTON_1_TURN_AUTO", LogCat.P2P_NETWORK_TEST);
        ControlUI cui = (ControlUI)BattleUI.Instance.GetUI(BattleUI_ID.CONTROL_UI);
        cui.ClickAutoBt();
	}

	/// <summary>
	/// A normal attack goes through the same skill-button path, using the slot index it is given.
	/// </summary>
	protected void BUTTON_NORMAL_ATTACK(int skillSlotIndex)
	{
        NSDebug.Log("BUTTON_NORMAL_ATTACK", LogCat.P2P_NETWORK_TEST);
        ControlUI cui = (ControlUI)BattleUI.Instance.GetUI(BattleUI_ID.CONTROL_UI);
		cui.ClickSkillBt(skillSlotIndex);
    }

}
