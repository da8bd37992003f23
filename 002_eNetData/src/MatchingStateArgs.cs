/*
 * Empty base type for arguments passed to a matching state's OnEnter.
 */
using UnityEngine;

public class MatchingStateArgs
{
}
