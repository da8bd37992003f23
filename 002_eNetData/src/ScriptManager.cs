/*
 * Base component with empty virtual Init and Uninit hooks and a hidden log field.
 */
using UnityEngine;

public class ScriptManager : MonoBehaviour {
    [HideInInspector] 
    public string _logMsg;

    public virtual void Init() {
    }

    public virtual void Uninit() {
    }
}
