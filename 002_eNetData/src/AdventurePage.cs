/*
 * Builds one page of the adventure map inside an infinite scroll view. It chooses the normal or
 * hard field list by the selected game mode, takes the field at this scroll item's data index, and
 * instantiates one AdventureArea marker from areaPrefab for each area. A rebuild happens on Start,
 * on the scroll item's Start notification for this index, and on either RefreshItem. Each rebuild
 * destroys the markers made by the previous one. Clear points, lock state and the next-dungeon
 * effect come from the shared adventure data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdventurePage : MonoBehaviour
{
	public UITexture _stageIma;

	private List<AdventureFieldData> NormalFieldInfo;

	private List<AdventureFieldData> HardFieldInfo;

	public List<AdventureArea> areaList;

	/// <summary>
	/// Markers created by the last SetPage; they are destroyed before the next build.
	/// </summary>
	private List<Transform> areaPrefabList = new List<Transform>();

	public Transform fileds;

	public Transform areaPrefab;

	public UIInfiniteScrollItem thisItem;

	private void Awake()
	{
		if (this.areaPrefab == null)
		{
			Debug.LogError("AdventurePage:: areaPrefab is not assigned");
		}
	}

	private AdventureData adventureData()
	{
		return ns.Single<GameInfo>.Instance.Adventure;
	}

	private void Start()
	{
		this.thisItem = base.GetComponent<UIInfiniteScrollItem>();
		if (this.thisItem != null)
		{
			this.thisItem.AddEvent(new UIInfiniteScrollView.ItemNotifyCallback(this.ItemNotifyCallback));
			this.SetStageData();
		}
	}

	/// <summary>
	/// The scroll view notifies every page, so events for other data indices are ignored; only a
	/// Start event rebuilds.
	/// </summary>
	public void ItemNotifyCallback(UIInfiniteScrollItem.EventType event_type, int target_itemDataIndex)
	{
		if (this.thisItem == null)
		{
			return;
		}
		if (this.thisItem.itemDataIndex != target_itemDataIndex)
		{
			return;
		}
		UIInfiniteScrollItem.EventType eventType = event_type;
		if (eventType == UIInfiniteScrollItem.EventType.Start)
		{
			this.SetStageData();
		}
	}

	public void ReseiveMessage(GameObject obj)
	{
	}

	public void RefreshItem(Transform item)
	{
		if (this.thisItem != null)
		{
			this.SetStageData();
		}
	}

	public void RefreshItem()
	{
		if (this.thisItem != null)
		{
			this.SetStageData();
		}
	}

	private void SetStageImage(string strName)
	{
		if (this._stageIma != null)
		{
			this._stageIma.mainTexture = (BundleManager.Inst.Load(strName) as Texture);
		}
	}

	/// <summary>
	/// Reads thisItem without a null check, so every caller checks it first. Modes other than
	/// NORMAL and HARD, and an index past the end of the list, leave the page as it was.
	/// </summary>
	private void SetStageData()
	{
		this.NormalFieldInfo = ns.Single<GameInfo>.Instance.Adventure.NormalFieldList;
		this.HardFieldInfo = ns.Single<GameInfo>.Instance.Adventure.HardFieldList;
		switch (SelectAdventureUI._gameMode)
		{
		case eFieldType.NORMAL:
			if (this.NormalFieldInfo == null)
			{
				return;
			}
			if (this.NormalFieldInfo.Count > this.thisItem.itemDataIndex)
			{
				this.SetPage(this.NormalFieldInfo[this.thisItem.itemDataIndex]);
			}
			break;
		case eFieldType.HARD:
			if (this.HardFieldInfo == null)
			{
				return;
			}
			if (this.HardFieldInfo.Count > this.thisItem.itemDataIndex)
			{
				this.SetPage(this.HardFieldInfo[this.thisItem.itemDataIndex]);
			}
			break;
		}
	}

	private void DestroyAreaPrefabList()
	{
		for (int i = 0; i < this.areaPrefabList.Count; i++)
		{
			UnityEngine.Object.Destroy(this.areaPrefabList[i].gameObject);
		}
	}

	/// <summary>
	/// AreaList and FieldInfo.DungeonIndex are read side by side: area i is dungeon
	/// DungeonIndex[i].
	/// </summary>
	public void SetPage(AdventureFieldData info)
	{
		if (info == null || info.AreaList == null)
		{
			return;
		}
		this.SetStageImage(info.FieldInfo.BackImage);
		this.DestroyAreaPrefabList();
		this.areaPrefabList.Clear();
		for (int i = 0; i < info.AreaList.Count; i++)
		{
			if (!(info.AreaList[i] == null))
			{
				if (this.adventureData() != null)
				{
					Transform transform = UnityEngine.Object.Instantiate<Transform>(this.areaPrefab);
					transform.gameObject.SetActive(true);
					transform.name = "Area" + i;
					transform.parent = base.transform;
					this.areaPrefabList.Add(transform);
					AdventureArea component = transform.GetComponent<AdventureArea>();
					if (!(component == null))
					{
						int clearPoint_ = 0;
						eNetData.Common.DungeonState dungeonState = this.adventureData().GetDungeonState(info.FieldInfo.FieldType, info.FieldInfo.DungeonIndex[i]);
						if (dungeonState != null)
						{
							clearPoint_ = dungeonState.Point;
						}
						// Unlock state and field info are set before SetAreaData because it reads
						// both for the icon, the grade icons and the play count.
						component.SetClearPoint(clearPoint_);
						component.unlocked = this.adventureData().hasUnLocked_Dungeon(info.FieldInfo.Index, info.FieldInfo.FieldType, info.FieldInfo.DungeonIndex[i]);
						// The marker is reset to the origin; SetAreaData then moves it to its
						// table position when a valid one is given.
						transform.transform.localPosition = new Vector3(0f, 0f, 0f);
						component.SetFieldInfo(info.FieldInfo);
						component.SetAreaData(info.AreaList[i], this.thisItem);
						// Only the area whose dungeon index matches the user's last dungeon index
						// gets an effect: Boss 1 shows the boss effect, and any other value shows
						// the normal one. Every other area shows neither effect.
						int lastDungeonIndex_ByUserDungeonData = this.adventureData().GetLastDungeonIndex_ByUserDungeonData(info.FieldInfo.FieldType);
						if (lastDungeonIndex_ByUserDungeonData == info.FieldInfo.DungeonIndex[i])
						{
							switch (info.AreaList[i].AreaInfo.Boss)
							{
							case 0:
								component.effectNextDungeon_Normal.SetActive(true);
								component.effectNexDungeon_Boss.SetActive(false);
								break;
							case 1:
								component.effectNextDungeon_Normal.SetActive(false);
								component.effectNexDungeon_Boss.SetActive(true);
								break;
							default:
								component.effectNextDungeon_Normal.SetActive(true);
								component.effectNexDungeon_Boss.SetActive(false);
								break;
							}
						}
						else
						{
							component.effectNextDungeon_Normal.SetActive(false);
							component.effectNexDungeon_Boss.SetActive(false);
						}
					}
				}
			}
		}
	}
}
