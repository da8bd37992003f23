/// <summary>
/// Holds the attack value and passes the max HP on to the base info.
/// </summary>
public class AttackableObjectInfo : DestructibleObjectInfo
{
    public int _attack;

    public AttackableObjectInfo(int attack, int maxHp)
        : base(maxHp)
    {
        _attack = attack;
    }
}
