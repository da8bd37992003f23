/*
 * Battle UI element type that adds nothing to BattleUI_Element.
 */
using UnityEngine;

public class FriendSummonInfoUI : BattleUI_Element
{
}
