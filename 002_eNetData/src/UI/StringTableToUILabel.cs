using UnityEngine;

/// <summary>
/// Puts the string-table text for _key into the UILabel on the same object when it starts.
/// </summary>
public class StringTableToUILabel : MonoBehaviour
{
	public string _key;

	private void Start()
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null && string.IsNullOrEmpty(_key) == false)
			label.text = StringUtil.GetString(_key);
	}
}
