/*
 * Collects every Structure under up to four territory layer objects and passes calls on to each of
 * them. SetBuilding runs each building's Init, SetBuildingAlarm refreshes the badges and
 * SetBuildingLockState refreshes the on/off images. Init has to run first, because the other
 * methods only walk the list it builds.
 */
using System.Collections.Generic;
using UnityEngine;

public class StructureManager : MonoBehaviour
{
	[HideInInspector]
	public static StructureManager _instance;

	public Shader _grayScale;

	public GameObject _territoryObject_Layer1;

	public GameObject _territoryObject_Layer2;

	public GameObject _territoryObject_Layer3;

	public GameObject _territoryObject_Layer4;

	/// <summary>
	/// Filled only by Init; the three methods that pass calls on walk this list.
	/// </summary>
	private List<Structure> buildingList = new List<Structure>();

	/// <summary>
	/// Finds the first StructureManager in the loaded scenes and caches it. When none exists, it
	/// logs, returns null and searches again on the next access.
	/// </summary>
	public static StructureManager Instance
	{
		get
		{
			if (null == _instance)
			{
				_instance = (Object.FindObjectOfType(typeof(StructureManager)) as StructureManager);
				if (null == _instance)
				{
					NSDebug.DebugLog("Fail to get StructureManager Instance");
				}
			}
			return _instance;
		}
	}

	/// <summary>
	/// The layers are read in order. A null layer stops the scan, so later layers are skipped and
	/// the buildings gathered so far are initialized. Calling Init twice adds every building to the list twice.
	/// </summary>
	public void Init()
	{
		// Without the first layer, nothing is collected and SetBuilding is not called.
		if (_territoryObject_Layer1 == null)
		{
			return;
		}
		// GetComponentsInChildren includes the layer object itself and skips inactive children, so
		// buildings that are hidden when Init runs are never added.
		Structure[] componentsInChildren = _territoryObject_Layer1.GetComponentsInChildren<Structure>();
		Structure[] array = componentsInChildren;
		for (int i = 0; i < array.Length; i++)
		{
			Structure item = array[i];
			buildingList.Add(item);
		}
		if (_territoryObject_Layer2 == null)
		{
			this.SetBuilding();
			return;
		}
		componentsInChildren = _territoryObject_Layer2.GetComponentsInChildren<Structure>();
		array = componentsInChildren;
		for (int j = 0; j < array.Length; j++)
		{
			Structure item2 = array[j];
			buildingList.Add(item2);
		}
		if (_territoryObject_Layer3 == null)
		{
			this.SetBuilding();
			return;
		}
		componentsInChildren = _territoryObject_Layer3.GetComponentsInChildren<Structure>();
		array = componentsInChildren;
		for (int k = 0; k < array.Length; k++)
		{
			Structure item3 = array[k];
			buildingList.Add(item3);
		}
		if (_territoryObject_Layer4 == null)
		{
			this.SetBuilding();
			return;
		}
		componentsInChildren = _territoryObject_Layer4.GetComponentsInChildren<Structure>();
		array = componentsInChildren;
		for (int l = 0; l < array.Length; l++)
		{
			Structure item4 = array[l];
			buildingList.Add(item4);
		}
		this.SetBuilding();
	}

	public void SetBuilding()
	{
		foreach (Structure current in this.buildingList)
		{
			current.Init();
		}
	}

	public void SetBuildingAlarm()
	{
		foreach (Structure current in this.buildingList)
		{
			current.SetAlarm();
		}
	}

	public void SetBuildingLockState()
	{
		foreach (Structure current in this.buildingList)
		{
			current.SetBuildingColor();
		}
	}

	private void Update()
	{
	}
}
