using System.Collections;

/// <summary>
/// Message box with an item sprite and a progress bar. StartProgress fills the bar, then closes
/// the box and runs the progress callback.
/// </summary>
public class MessageBoxWithProgress : wUISystemPopup
{
	public UISprite _itemSprite;
	public UISlider _progress;

	private MessageBoxOkCallback _cbProgress = null;

	public MessageBoxWithProgress() : base(eUI.MessageBoxWithProgress) {}

	public void SetProgressCallback(MessageBoxOkCallback cb)
	{
		_cbProgress = cb;
	}

	public void SetItemSptite(string spriteName)
	{
		if (_itemSprite != null)
			_itemSprite.spriteName = spriteName;
	}

	public void StartProgress()
	{
		StartCoroutine(Progress());
	}

	private IEnumerator Progress()
	{
		yield return StartCoroutine(UIUtils.Animate_SliderUpdate(_progress, 0f, 1f));

		MessageBoxOkCallback cb = _cbProgress;
		Close();
		if (cb != null)
			cb();
	}
}
