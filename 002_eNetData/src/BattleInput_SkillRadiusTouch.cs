/*
 * On release, if the skill radius display is active and the release was not on UI, raycasts the
 * BattleTile layer and sends the hit tile's grid position as a skill-radius tile command.
 */
using UnityEngine;

public class BattleInput_SkillRadiusTouch : BattleInput_Base
{
    public bool ProcessMouseButtonUp()
    {
        if (Input.GetMouseButtonUp(0))
        {
            if (GameManager.Instance._skillRadius.gameObject.activeSelf)
            {
                Tile touchedTile = null;

                if (_inputMgr._ui_hit_up == false)
                {
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

                    RaycastHit hitInfo;
                    if (Physics.Raycast(ray, out hitInfo, Mathf.Infinity, 1 << LayerMask.NameToLayer("BattleTile")))
                    {
                        touchedTile = hitInfo.collider.GetComponent<Tile>();

                        if (touchedTile != null)
                        {
                            UserCommandController.Inst.Do(UserCommandId.TILE_TOUCH_FOR_SKILL_RADIUS, touchedTile.gridPosition.x, touchedTile.gridPosition.y);
                        }
                    }
                }
            }
        }

        // Returns false on every path, so the caller goes on to its own skill-radius check.
        return false;
    }

}
