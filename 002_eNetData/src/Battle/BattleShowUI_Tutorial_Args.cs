/// <summary>
/// Battle show-UI arguments carrying one tutorial message string, given at construction.
/// </summary>
public class BattleShowUI_Tutorial_Args : BattleShowUI_Args
{
	public string _msg;

	public BattleShowUI_Tutorial_Args(string msg)
	{
		_msg = msg;
	}
}
