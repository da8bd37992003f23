/// <summary>
/// Same values as eSetSkillTab, except that 0 is None instead of All.
/// </summary>
public enum eSetSkillType
{
    None = 0,
    Attack,
    Defense,
    Support
}
