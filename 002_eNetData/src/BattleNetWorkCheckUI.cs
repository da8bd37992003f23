/*
 * Declares a battle UI element type that adds no members to BattleUI_Element.
 */
using UnityEngine;

public class BattleNetWorkCheckUI : BattleUI_Element
{
}
