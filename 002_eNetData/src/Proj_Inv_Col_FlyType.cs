/// <summary>
/// Projectile flight styles: LINEAR 0, which is the default, and TURN_AROUND 1.
/// </summary>
public enum Proj_Inv_Col_FlyType
{
    LINEAR,
    TURN_AROUND,
}
