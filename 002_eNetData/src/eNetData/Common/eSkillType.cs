/*
 * Distinguishes action skills, value 0, from passive skills, value 1.
 */
namespace eNetData.Common 
{
    public enum eSkillType
    {
        ACTION = 0,
        PASSIVE = 1,
    }
}
