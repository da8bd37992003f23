/*
 * Flags enum for tutorial state whose only member, NONE, is zero.
 */
using System;

namespace eNetData.Common
{
    [Flags]
    public enum eTutorialState : int
    {
        NONE          = 0,
    }
}
