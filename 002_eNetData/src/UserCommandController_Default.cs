/// <summary>
/// Command controller whose Init and Do do nothing, so any command passed to it is ignored.
/// </summary>
public class UserCommandController_Default : UserCommandController
{
    public override void Init()
    {
    }

    public override void Do(UserCommandId cmdId, params object[] args)
	{
    }
}
