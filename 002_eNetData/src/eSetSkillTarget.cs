/// <summary>
/// Two skill targets: All as 0 and SetGroup as 1.
/// </summary>
public enum eSetSkillTarget
{
    All = 0,
    SetGroup
}
