using UnityEngine;

/// <summary>
/// Base of the message boxes: a title, a message and OK/Cancel callbacks. Either button closes the
/// box and then runs its callback. With an alive time set, the box presses OK by itself when the
/// time runs out.
/// </summary>
public class wUISystemPopup : wUIDialog
{
	public UILabel _title;
	public UILabel _message;

	private MessageBoxOkCallback _cbOk = null;
	private MessageBoxCancelCallback _cbCancel = null;
	private float _aliveTime = 0f;
	private float _openTime = 0f;

	public wUISystemPopup(eUI id) : base(id)
	{
	}

	public void SetTitle(string title)
	{
		if (_title != null)
			_title.text = title;
	}

	public void SetMessage(string msg)
	{
		if (_message != null)
			_message.text = msg;
	}

	public void SetOkCallback(MessageBoxOkCallback cb)
	{
		_cbOk = cb;
	}

	public void SetCancelCallback(MessageBoxCancelCallback cb)
	{
		_cbCancel = cb;
	}

	/// <summary>
	/// Seconds the box stays open before it presses OK by itself; 0 keeps it open.
	/// </summary>
	public void SetAliveTime(float time)
	{
		_aliveTime = time;
	}

	/// <summary>
	/// Shows the box over the given object by moving it under that object.
	/// </summary>
	public void SetParent(GameObject parent)
	{
		if (parent == null)
			return;

		transform.parent = parent.transform;
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
	}

	public override void OnOpen(params object[] parameters)
	{
		base.OnOpen(parameters);
		_openTime = Time.realtimeSinceStartup;
	}

	public override void OnUpdate()
	{
		base.OnUpdate();

		if (_aliveTime > 0f && Time.realtimeSinceStartup - _openTime >= _aliveTime)
			OnClick_Ok();
	}

	public override void Close()
	{
		UIManager.Instance.CloseSystemPopup(this);
	}

	public virtual void OnClick_Ok()
	{
		MessageBoxOkCallback cb = _cbOk;
		Close();
		if (cb != null)
			cb();
	}

	public virtual void OnClick_Cancel()
	{
		MessageBoxCancelCallback cb = _cbCancel;
		Close();
		if (cb != null)
			cb();
	}
}
