using UnityEngine;

public class MissionHelper
{
	/// <summary>
	/// The first descendant of root with the given name, searched depth first; null when there is
	/// none or root is null.
	/// </summary>
	public Transform Search(Transform root, string name)
	{
		return (root != null) ? ns.ObjectUtil.FindChildWithName(root, name) : null;
	}
}
