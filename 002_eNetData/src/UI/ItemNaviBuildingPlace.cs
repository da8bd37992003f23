using UnityEngine;

/// <summary>
/// A territory building whose content gives the navigated item: shown by the building's name, gone
/// to as a touch on the building would.
/// </summary>
public class ItemNaviBuildingPlace : IItemNaviItemPlace
{
	private StruntureType _type;

	public ItemNaviBuildingPlace(StruntureType type)
	{
		_type = type;
	}

	/// <summary>
	/// The building opens its content, or its lock notice; only an open, unlocked building counts
	/// as the move going ahead. Outside the territory there is no building to go to.
	/// </summary>
	public bool goTo()
	{
		foreach (Structure building in Object.FindObjectsOfType<Structure>())
		{
			if (building._strType != _type)
				continue;

			building.OpenUI();
			StructureInfo info = DbManager.Instance._data_TerritoryG.GetStructureInfo((int)_type);
			return info != null && info.IsOutput != 1 && ns.Single<GameInfo>.Instance.User.BuildingAvaliable(_type, info);
		}
		return false;
	}

	public void refresh(ItemNaviItemUI naviItem)
	{
		StructureInfo info = DbManager.Instance._data_TerritoryG.GetStructureInfo((int)_type);
		naviItem._placeName.text = (info != null ? StringUtil.GetString(info.Name) : string.Empty);
	}
}
