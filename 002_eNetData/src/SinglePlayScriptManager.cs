/*
 * Runs scripted behaviour for single-play battles. Init creates the command manager, resets tile
 * locks and picks a script object from the current battle mode. RunScript later builds an info
 * object around the currently controlled unit. It then either calls a method of that script by
 * name through reflection or asks it to play a named JSON sequence. Scripts reach back through
 * Inst to issue commands.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class SinglePlayScriptManager : ScriptManager
{
    [HideInInspector]
    public static SinglePlayScriptManager _instance;
    public static SinglePlayScriptManager Inst
    {
        get
        {
            // Resolved lazily from BattleFacade on first use and then cached. If that lookup is
            // null, null is returned and the lookup repeats on the next access.
            if (null == _instance)
            {
                _instance = BattleFacade.Inst._SinglePlayScriptManager;
                if (null == _instance)
                {
                    // just ignore error...
                }
            }
            return _instance;
        }
    }

    [HideInInspector]
    public SinglePlayScript_CommandManager _commandMgr = null;
    [NonSerialized]
    [HideInInspector]
    public List<Tile> _availableTile;

    [NonSerialized]
    [HideInInspector]
    public bool _allTileLocked = false;


    // for Json

    SinglePlayScriptBase _scriptInst;

    public SinglePlayScriptBase scriptInst
    {
        get { return _scriptInst; }
    }

    public override void Init()
    {
        base.Init();
        
        _commandMgr = new SinglePlayScript_CommandManager();
        _commandMgr.Init(this);
        

        _availableTile = new List<Tile>();
        _allTileLocked = false;

        // for Json        
        scBattle battleScene = SceneManager.Instance.CurrScene as scBattle;
        // Tutorial battles lock all tiles and adventure battles load a script class by name; every
        // other mode gets a JSON script.
        if (battleScene._battleSceneInfo._battleMode == BattleMode.SINGLE_PLAY_TUTORIAL)
        {
            // 모든 타일 잠금
            _allTileLocked = true;

            string className = "SinglePlayScript_TutorialGlobal";
            // A null assembly name makes CreateInstance search the executing assembly. The
            // unwrapped result is null if the class does not derive from SinglePlayScriptBase.
            var objHandle = Activator.CreateInstance(null, className);
            _scriptInst = objHandle.Unwrap() as SinglePlayScriptBase;
        }            
        else if (battleScene._battleSceneInfo._battleMode == BattleMode.ADVENTURE_BATTLE)
        {
            string className = "SinglePlayScript_Adventure_Sample";
            var objHandle = Activator.CreateInstance(null, className);
            _scriptInst = objHandle.Unwrap() as SinglePlayScriptBase;
        }            
        else
        {
            _scriptInst = new SinglePlayScript_Json("babel_test");  // for test
        }
        // END for Json
    }

    public int TestFunc(int a, int b)
    {
        NSDebug.DebugLog("single play script test");
        return 0;
    }


    public int RunScript(bool isJson, string functionName, params System.Object[] paramList)
    {
        scBattle battleScene = SceneManager.Instance.CurrScene as scBattle;
        // Outside these four single-play modes nothing runs and -1 is returned.
        if (battleScene._battleSceneInfo._battleMode != BattleMode.SINGLE_PLAY_TUTORIAL   &&
            battleScene._battleSceneInfo._battleMode != BattleMode.SINGLE_PLAY	&&
            battleScene._battleSceneInfo._battleMode != BattleMode.SINGLE_PLAY_BABEL &&
            battleScene._battleSceneInfo._battleMode != BattleMode.ADVENTURE_BATTLE)
        {
            return -1;
        }

        Unit controlUnit = TurnManager.Instance.GetControlledUnit();
        SinglePlayScriptInfo info = null;
        if (functionName == "OnButtonClicked")
        {
            // These two names expect paramList[0] to hold the matching object; an object of
            // another type becomes null in the info.
            info = new SinglePlayScriptInfo_OnButtonClicked(null, controlUnit, paramList[0] as BattleUI_Element);
        }
        else if (functionName == "OnAdvBattleStart")    //DungeonTableInfo param
        {
            info = new SinglePlayScriptInfo_AdventureBattleStart(null, controlUnit, paramList[0] as DungeonTableInfo);
        }
        else
        {            
            info = new SinglePlayScriptInfo(null, controlUnit);    // tilizedMap set later at SinglePlayScript
        }
        

        // The JSON path passes only the function name; the info built above is not used there.
        if (isJson)
        {
            return _RunScript_Json(functionName, info);
        }
        return _RunScript(functionName, info);
        
    }

    int _RunScript(string functionName, SinglePlayScriptInfo info)
    {
        // GetMethod finds only a public method with this name, so hooks must be public on the
        // script's class.
        System.Reflection.MethodInfo methodInfo = _scriptInst.GetType().GetMethod(functionName);
        NSDebug.Assert(!(methodInfo == null), "methodInfo != null");

        List<System.Object> paramList = new List<object>();
        paramList.Add(info);
        // The method receives exactly one argument, the info. A void hook makes Invoke return
        // null, which Convert.ToInt32 turns into 0.
        int ret = System.Convert.ToInt32(methodInfo.Invoke(_scriptInst, paramList.ToArray()));   // don't use DynamicInvoke.  if public method don't have parameters, error occurs(undocument bug)

        return ret;
    }
    int _RunScript_Json(string functionName, SinglePlayScriptInfo info)
    {       
        return _scriptInst.PlaySequence(functionName);
    }
}
