/// <summary>
/// What a single-play script function is given: the unit the event is about.
/// </summary>
public class SinglePlayScriptInfo : ScriptParam
{
	public SinglePlayScriptInfo(object engine, Unit unit) : base(engine, unit)
	{
	}
}
