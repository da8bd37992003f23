/*
 * Shows a tutorial message: when shown with arguments, the label text is set from the tutorial
 * arguments.
 */
using UnityEngine;

public class BattleShowUI_Tutorial : BattleShowUI_Element
{
    public UILabel _msgLb;
    public override void Show( bool show, BattleShowUI_Args args = null )
    {
        base.Show( show, args );
        
        if ( show && args != null )
        {
            BattleShowUI_Tutorial_Args tutorialArgs = args as BattleShowUI_Tutorial_Args;
            
            _msgLb.text = tutorialArgs._msg;
        }
    }
}
