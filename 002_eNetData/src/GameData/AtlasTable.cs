using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A set of atlases searched by sprite name.
/// </summary>
public class AtlasTable : CustomAsset
{
	public UIAtlas[] _atlasList;

	/// <summary>
	/// Returns the first atlas that holds the sprite, or null when none does.
	/// </summary>
	public UIAtlas FindAtlas(string spName)
	{
		foreach (UIAtlas atlas in _atlasList)
		{
			if (atlas != null && atlas.GetSprite(spName) != null)
			{
				return atlas;
			}
		}
		return null;
	}
}

/// <summary>
/// Atlas materials whose textures are filled from the bundles by the material's name.
/// </summary>
public class AtlasMaterialTable : CustomAsset
{
	public List<Material> _materialList = new List<Material>();
}
