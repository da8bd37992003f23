/*
 * Holds effect entries; GetAssetInfo returns the first with matching id, or null.
 */
using UnityEngine;

[System.Serializable]
public class EffectTable : CustomAsset
{
	public EffectInfo[] 	_effectList;

	public EffectInfo GetAssetInfo(string assetId)
	{
		EffectInfo info=null;
		foreach(EffectInfo e in _effectList)
		{
			if(e.id==assetId)
			{
				info=e;
				break;
			}
		}
		return info;
	}



}
