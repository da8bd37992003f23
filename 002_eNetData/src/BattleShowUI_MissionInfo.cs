/*
 * Shows a mission message; when the overlay is shown with arguments, they must be mission info
 * arguments.
 */
using UnityEngine;

public class BattleShowUI_MissionInfo : BattleShowUI_Element
{
    public UILabel _msgLb;
    public UISprite _bgSp;
    public override void Show( bool show, BattleShowUI_Args args = null )
    {
        base.Show( show, args );
        
        if ( show && args != null )
        {
            BattleShowUI_MissionInfo_Args missionArgs = args as BattleShowUI_MissionInfo_Args;
            
            _msgLb.text = missionArgs._msg;
            // The background height follows the label width plus 20, so a 300-wide label gives a
            // 320-high background.
            _bgSp.height = _msgLb.width + 20;
        }
    }
}

public class BattleShowUI_MissionInfo_Args : BattleShowUI_Args
{
    public string _msg;
    
    public BattleShowUI_MissionInfo_Args( string msg )
    {
        _msg = msg;
    }
}
