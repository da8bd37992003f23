/*
 * Concrete script class that adds nothing to SinglePlayScriptBase.
 */
using UnityEngine;

public class SinglePlayScript : SinglePlayScriptBase
{
}
