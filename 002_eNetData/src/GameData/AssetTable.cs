using UnityEngine;

/// <summary>
/// Kinds of asset listed in the asset table.
/// </summary>
public enum CustomAssetType
{
	UNIT_RANGE,
}

/// <summary>
/// An asset reference with the id and kind it is looked up by.
/// </summary>
[System.Serializable]
public class AssetInfo
{
	public string id;
	public CustomAssetType type;
	public Object asset;
}

/// <summary>
/// Assets serialized as an array and searched by id and kind.
/// </summary>
public class AssetTable : CustomAsset
{
	public AssetInfo[] _assetList;

	/// <summary>
	/// Linear scan that returns the first entry with a matching id and type, or null when none matches.
	/// </summary>
	public AssetInfo GetAssetInfo(string assetId, CustomAssetType assetType)
	{
		foreach (AssetInfo info in _assetList)
		{
			if (info.id == assetId && info.type == assetType)
			{
				return info;
			}
		}
		return null;
	}
}
