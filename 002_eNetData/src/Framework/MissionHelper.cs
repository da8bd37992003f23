using UnityEngine;

public class MissionHelper
{
	/// <summary>
	/// The first descendant of root with the given name, searched depth first (root itself
	/// included); null when there is none.
	/// </summary>
	public Transform Search(Transform root, string name)
	{
		if (root == null)
		{
			return null;
		}
		if (root.name == name)
		{
			return root;
		}
		for (int i = 0; i < root.childCount; ++i)
		{
			Transform found = Search(root.GetChild(i), name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}
}
