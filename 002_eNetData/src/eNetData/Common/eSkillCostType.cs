/*
 * Names what a skill costs to use: nothing, or MP.
 */
namespace eNetData.Common 
{
    public enum eSkillCostType
    {
        NONE = 0,
        MP = 1,
    }
}
