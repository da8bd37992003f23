using UnityEngine;

/// <summary>
/// Entry of UIManager's prefab table: the Resources path of a screen's template, loaded on first
/// use and kept. A missing template gives null, and is looked up again on the next use.
/// </summary>
public class UIPrefab
{
	private string _path;
	private GameObject _prefab = null;

	public UIPrefab(string path)
	{
		_path = path;
	}

	public GameObject Prefab
	{
		get
		{
			if (_prefab == null)
				_prefab = Resources.Load(_path) as GameObject;
			return _prefab;
		}
	}
}
