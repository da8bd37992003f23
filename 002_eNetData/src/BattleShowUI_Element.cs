/*
 * Base battle overlay: Show stores the arguments and sets the object's active state from the flag.
 */
using UnityEngine;

public class BattleShowUI_Element : MonoBehaviour
{
    protected BattleShowUI_Args _args;
    
    public virtual void Show( bool show, BattleShowUI_Args args = null )
    {
        _args = args;
        
        this.gameObject.SetActive(show);
    }
}

public class BattleShowUI_Args
{
}
