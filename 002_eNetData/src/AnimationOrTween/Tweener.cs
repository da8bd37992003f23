/*
 * Declares the tween enums: the input events that can trigger a tween, the play direction, and how
 * tweening treats disabled targets and when it disables them.
 */
using UnityEngine;

namespace AnimationOrTween
{
    public enum Trigger
    {
        OnClick,
        OnHover,
        OnPress,
        OnHoverTrue,
        OnHoverFalse,
        OnPressTrue,
        OnPressFalse,
        OnActivate,
        OnActivateTrue,
        OnActivateFalse,
        OnDoubleClick,
        OnSelect,
        OnSelectTrue,
        OnSelectFalse,
    }

    /// <summary>
    /// Reverse is -1 and Forward is +1, so a direction can be used as a sign; Toggle is zero.
    /// </summary>
    public enum Direction { Reverse = -1, Toggle = 0, Forward = 1, }
    public enum EnableCondition { DoNothing = 0, EnableThenPlay = 1, IgnoreDisabledState = 2, }
    public enum DisableCondition { DisableAfterReverse = -1, DoNotDisable = 0, DisableAfterForward = 1, }
}
