/// <summary>
/// Contract for objects whose state can be put back through Reset.
/// </summary>
public interface GameInfoEntity
{
    void Reset();
}
