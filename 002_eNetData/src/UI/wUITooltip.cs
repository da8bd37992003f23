/// <summary>
/// The single tooltip UIManager shows at a time. UIManager closes it on the next release of the
/// mouse button or touch, or when the tooltip sets IsClose itself.
/// </summary>
public class wUITooltip : wUIElement
{
	private bool _isClose = false;

	public bool IsClose
	{
		get { return _isClose; }
		protected set { _isClose = value; }
	}
}
