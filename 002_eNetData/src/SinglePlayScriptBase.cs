/*
 * Base for single-play scripts. Its command methods hand their arguments to the command manager
 * held by SinglePlayScriptManager and return 0. The virtual notifier methods are empty hooks that
 * a subclass overrides. SinglePlayScriptManager.RunScript calls a hook by name with a single info
 * object, or calls PlaySequence for JSON scripts.
 */
using UnityEngine;

public class SinglePlayScriptBase
{
    // for JSON
    public virtual void Init() { }   
    /// <summary>
    /// The default returns 0, and RunScript returns whatever this gives when isJson is set.
    /// </summary>
    public virtual int PlaySequence(string sequenceName)
    {
        return 0;
    }
    // END for JSON

    public int LOCK_TILE(params System.Object[] paramList)
    {
        // Each forwarding command reaches _commandMgr through SinglePlayScriptManager.Inst, so the
        // manager's Init must have run first; the result is 0.
        SinglePlayScriptManager.Inst._commandMgr.LOCK_TILE(paramList);
        return 0;
    }
    public int TOGGLE_UI(params System.Object[] paramList)
    {
        SinglePlayScriptManager.Inst._commandMgr.TOGGLE_UI(paramList);
        return 0;
    }
    public int TOGGLE_CONTROL_BUTTON(params System.Object[] paramList)
    {
        SinglePlayScriptManager.Inst._commandMgr.TOGGLE_CONTROL_BUTTON(paramList);
        return 0;
    }
    public int SHOW_UI_FX(params System.Object[] paramList)
    {
        SinglePlayScriptManager.Inst._commandMgr.SHOW_UI_FX(paramList);
        return 0;
    }
    public int SHOW_FX(params System.Object[] paramList)
    {
        SinglePlayScriptManager.Inst._commandMgr.SHOW_FX(paramList);
        return 0;
    }
    public int MESSAGE(params System.Object[] paramList)
    {
        SinglePlayScriptManager.Inst._commandMgr.MESSAGE(paramList);
        return 0;
    }
    public int MESSAGE_OFF(params System.Object[] paramList)
    {
        SinglePlayScriptManager.Inst._commandMgr.MESSAGE_OFF(paramList);
        return 0;
    }
    public int SET_PERMANANT_HIDE(params System.Object[] paramList)
    {
        SinglePlayScriptManager.Inst._commandMgr.SET_PERMANANT_HIDE(paramList);
        return 0;
    }
    public int WAIT(params System.Object[] paramList)
    {
        NSDebug.Assert(false, "NOT IMPLEMENTED");
        return 0;
    }
    public int SET_AUTO(params System.Object[] paramList)
    {
        SinglePlayScriptManager.Inst._commandMgr.SET_AUTO(paramList);
        return 0;
    }
    public int FOCUS(params System.Object[] paramList)
    {
        SinglePlayScriptManager.Inst._commandMgr.FOCUS(paramList);
        return 0;
    }
    public int DLG(params System.Object[] paramList)
    {
        SinglePlayScriptManager.Inst._commandMgr.DLG(paramList);
        return 0;
    }

    // notifier
    public virtual void OnBattleStart(SinglePlayScriptInfo info) { }
    /// <summary>
    /// These hooks do nothing unless a subclass overrides them. Reflection invokes them with one
    /// info argument, and their void result reaches the caller as 0.
    /// </summary>
    public virtual void OnTileSelected(SinglePlayScriptInfo info) { }
    public virtual void OnUnitMoveExit(SinglePlayScriptInfo info) { }
    public virtual void OnEnemySelected(SinglePlayScriptInfo info) { }
    public virtual void OnUnitAttackEnter(SinglePlayScriptInfo info) { }
    public virtual void OnTurnEnter(SinglePlayScriptInfo info) { }
    /// <summary>
    /// RunScript builds the SinglePlayScriptInfo_OnButtonClicked argument for this hook from its
    /// first parameter.
    /// </summary>
    public virtual void OnButtonClicked(SinglePlayScriptInfo_OnButtonClicked info){ }
    public virtual void OnClickChangeCharacter(SinglePlayScriptInfo info) { }
}
