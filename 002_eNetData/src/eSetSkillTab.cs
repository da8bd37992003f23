/// <summary>
/// Skill tabs: All is 0, then Attack, Defense and Support as 1 to 3.
/// </summary>
public enum eSetSkillTab
{
    All = 0,
    Attack,
    Defense,
    Support
}
