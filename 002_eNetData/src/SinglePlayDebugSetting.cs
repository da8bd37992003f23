using UnityEngine;

/// <summary>
/// Debug switch for single-play scripts; instance is fetched lazily from BattleFacade and may stay
/// null.
/// </summary>
public class SinglePlayDebugSetting : MonoBehaviour
{
    [HideInInspector]
    public static SinglePlayDebugSetting _instance;
    public static SinglePlayDebugSetting Instance
    {
        get
        {
            if (null == _instance)
            {
                _instance = BattleFacade.Inst._SinglePlayDebugSetting;
                if (null == _instance )
                {
                    // just ignore error...
                }
            }

            return _instance;
        }
    }

    [SerializeField]
    bool _debugOn = false;
    

    public bool IsDebugOn()
    {
        // Always returns false regardless of _debugOn.
        return false;   // to test actual script debug. set _debugOn = false. for debugging scripting, set this to true.
    }
    
}
