using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One-line messages over the center anchor: common messages and notices, each from its own
/// template. A new message of a kind replaces the one showing; each removes itself after its
/// time, or after DefaultTime when given 0.
/// </summary>
public class LineMessageManager
{
	private const float DefaultTime = 3f;

	private GameObject _pfMessage = null;
	private GameObject _pfNotice = null;
	private UIAnchor _anchor = null;

	private List<GameObject> _messages = new List<GameObject>();
	private List<GameObject> _notices = new List<GameObject>();

	public void Initialize(GameObject pfMessage, GameObject pfNotice)
	{
		_pfMessage = pfMessage;
		_pfNotice = pfNotice;
	}

	public void Setup(UIAnchor anchor)
	{
		_anchor = anchor;
	}

	/// <summary>
	/// Drops the references; the message objects go away with the scene.
	/// </summary>
	public void Clear()
	{
		_anchor = null;
		_messages.Clear();
		_notices.Clear();
	}

	public void ShowMessage(string msg, float time)
	{
		Show(_pfMessage, _messages, msg, time);
	}

	public void ShowNotice(string msg, float time)
	{
		Show(_pfNotice, _notices, msg, time);
	}

	public void DestroyOldMessages()
	{
		DestroyAll(_messages);
	}

	private void Show(GameObject prefab, List<GameObject> list, string msg, float time)
	{
		if (prefab == null || _anchor == null || string.IsNullOrEmpty(msg))
			return;

		DestroyAll(list);

		GameObject obj = Object.Instantiate(prefab);
		obj.layer = LayerMask.NameToLayer("GUI");
		obj.transform.parent = _anchor.transform;
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition = Vector3.zero;

		UILabel label = obj.GetComponentInChildren<UILabel>();
		if (label != null)
			label.text = msg;

		list.Add(obj);
		_anchor.StartCoroutine(RemoveAfter(obj, list, time > 0f ? time : DefaultTime));
	}

	private IEnumerator RemoveAfter(GameObject obj, List<GameObject> list, float time)
	{
		yield return new WaitForSeconds(time);
		list.Remove(obj);
		if (obj != null)
			Object.Destroy(obj);
	}

	private void DestroyAll(List<GameObject> list)
	{
		for (int i = 0; i < list.Count; ++i)
		{
			if (list[i] != null)
				Object.Destroy(list[i]);
		}
		list.Clear();
	}
}
