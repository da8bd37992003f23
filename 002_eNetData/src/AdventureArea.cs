/*
 * Fills one dungeon marker on an adventure map page from its AdventureAreaData: the name label,
 * the on/off icon, the clear-grade icons, the map position, the representative hero and item
 * icons, and the plays left today. The owning page must set unlocked and call SetFieldInfo before
 * SetAreaData, because the icon, the grade-icon visibility and the play count read them. A click,
 * or a finished tutorial touch seen in Update, asks the shared adventure data whether entry is
 * allowed. If it is, the dungeon info UI opens and the scroll item is told to close; if not, the
 * refusal message is shown.
 */
using System;
using eNetData.Common;
using UnityEngine;

public class AdventureArea : MonoBehaviour
{
	/// <summary>
	/// Custom event sent to the owning scroll item; only OnClick_Close is sent, right after a
	/// dungeon info UI opens.
	/// </summary>
	public enum EventType
	{
		OnClick_Close,
		NONE
	}

	public AdventureAreaData areaData;

	public FieldTableInfo fieldInfo;

	public UISprite _areaImage;

	public UISprite _sprRepresentativeHeroIcon;

	public GameObject _objRepresentativeHeroIcon;

	public UISprite _sprRepresentativeItemIcon;

	public GameObject _objRepresentativeItemIcon;

	public UISprite[] clearGradeIcons;

	public int _PageNumber;

	public int _index;

	public UILabel AreaIconName;

	private Vector2_Int pos;

	/// <summary>
	/// Set by the page before SetAreaData runs; it picks the _on or _off icon and decides whether
	/// the clear-grade icons show.
	/// </summary>
	[HideInInspector]
	public bool unlocked;

	public GameObject effectNextDungeon_Normal;

	public GameObject effectNexDungeon_Boss;

	public Transform thisTransform;

	public UIInfiniteScrollItem _scrollItem;

	public UILabel lbPlayCount;

	/// <summary>
	/// Applies the area in a fixed order; SetClearCount at the end reads fieldInfo, so SetFieldInfo
	/// has to be called before this.
	/// </summary>
	public void SetAreaData(AdventureAreaData area, UIInfiniteScrollItem scrollItem = null)
	{
		this.areaData = area;
		this._scrollItem = scrollItem;
		this.SetDungeonIconName(area.AreaInfo.DungeonIconName);
		this.SetDungeonIcon(area.AreaInfo.DungeonIcon);
		this.SetClearGradeIcons();
		this.SetDungeonPosition(area.AreaInfo.DungeonPosition);
		this.SetRepresentativeHeroIcon(area.AreaInfo.representative_Hero);
		this.SetRepresentativeItemIcon(area.AreaInfo.representative_Item);
		this.SetClearCount();
	}

	public void SetRepresentativeHeroIcon(int heroID)
	{
		if (this._sprRepresentativeHeroIcon == null)
		{
			return;
		}
		if (this._objRepresentativeHeroIcon == null)
		{
			return;
		}
		// A heroID of 0 means the area has no representative hero, so both the frame object and
		// the face sprite are hidden.
		if (heroID == 0)
		{
			this._objRepresentativeHeroIcon.gameObject.SetActive(false);
			this._sprRepresentativeHeroIcon.gameObject.SetActive(false);
			return;
		}
		HeroInfo heroInfo = DbManager.Instance._data_hero.GetHeroInfo(heroID);
		if (heroInfo == null)
		{
			this._objRepresentativeHeroIcon.gameObject.SetActive(false);
			this._sprRepresentativeHeroIcon.gameObject.SetActive(false);
			return;
		}
		HeroSlot heroSlot = new HeroSlot(heroInfo);
		if (heroSlot == null)
		{
			this._objRepresentativeHeroIcon.gameObject.SetActive(false);
			this._sprRepresentativeHeroIcon.gameObject.SetActive(false);
			return;
		}
		UIUtils.SetHeroFace(this._sprRepresentativeHeroIcon, heroSlot.HeroImage);
		// Both objects show only when the sprite reports isValid after SetHeroFace, so an image
		// name the atlas lacks hides the icon rather than showing it blank.
		this._sprRepresentativeHeroIcon.gameObject.SetActive(this._sprRepresentativeHeroIcon.isValid);
		this._objRepresentativeHeroIcon.gameObject.SetActive(this._sprRepresentativeHeroIcon.isValid);
		if (this._areaImage == null)
		{
			return;
		}
		if (this._areaImage.GetAtlasSprite() == null)
		{
			return;
		}
	}

	public void SetRepresentativeItemIcon(string sprite_name)
	{
		if (this._sprRepresentativeItemIcon == null)
		{
			return;
		}
		if (this._objRepresentativeItemIcon == null)
		{
			return;
		}
		// An empty name and the table value "0" both mean no item; only the outer object is hidden
		// in those cases.
		if (string.IsNullOrEmpty(sprite_name))
		{
			this._objRepresentativeItemIcon.SetActive(false);
			return;
		}
		if (string.Equals(sprite_name, "0"))
		{
			this._objRepresentativeItemIcon.SetActive(false);
			return;
		}
		this._objRepresentativeItemIcon.SetActive(true);
		this._sprRepresentativeItemIcon.gameObject.SetActive(true);
		this._sprRepresentativeItemIcon.spriteName = sprite_name;
		if (this._areaImage == null)
		{
			return;
		}
		if (this._areaImage.GetAtlasSprite() == null)
		{
			return;
		}
	}

	private void Update()
	{
		if (this.IsNull_Info())
		{
			return;
		}
		// Polled every frame: once the tutorial's first or second dungeon touch is finished, area
		// 1 or area 2 of field 1 acts as if it had been clicked.
		if (this.areaData.AreaInfo.Index == 1 && this.fieldInfo.Index == 1 && Tutorial.IsTouchActionFinished(TutorialAction.eEventTouchType.AdventureUI_1DongeonTouch, false, true))
		{
			this.OnClick_DungeonBt();
		}
		if (this.areaData.AreaInfo.Index == 2 && this.fieldInfo.Index == 1 && Tutorial.IsTouchActionFinished(TutorialAction.eEventTouchType.AdventureUI_2DongeonTouch, false, true))
		{
			this.OnClick_DungeonBt();
		}
	}

	private bool IsNull_Info()
	{
		return this.areaData == null;
	}

	/// <summary>
	/// Grade icons are visible only for unlocked areas; null slots are skipped.
	/// </summary>
	private void SetClearGradeIcons()
	{
		for (int i = 0; i < this.clearGradeIcons.Length; i++)
		{
			if (this.clearGradeIcons[i] != null)
			{
				this.clearGradeIcons[i].gameObject.SetActive(this.unlocked);
			}
		}
	}

	private void SetDungeonIconName(string DungeonIconName_)
	{
		if (this.AreaIconName != null)
		{
			this.AreaIconName.text = StringUtil.GetString(DungeonIconName_, null, null, null, null);
		}
	}

	private void SetDungeonIcon(string spriteName_)
	{
		if (this._areaImage == null)
		{
			NSDebug.DebugLogWarning("_areaImage == null");
			return;
		}
		// The sprite name is the table's base name plus a suffix, e.g. "forest" becomes
		// "forest_on" when unlocked and "forest_off" otherwise.
		if (this.unlocked)
		{
			this._areaImage.spriteName = spriteName_ + "_on";
		}
		else
		{
			this._areaImage.spriteName = spriteName_ + "_off";
		}
		this._areaImage.MakePixelPerfect();
		for (int i = 0; i < this.clearGradeIcons.Length; i++)
		{
			if (this.clearGradeIcons[i] == null)
			{
				NSDebug.DebugLogWarning("clearGradeIcons[i] == null i = " + i);
				return;
			}
			if (this._areaImage.GetAtlasSprite() == null)
			{
				NSDebug.DebugLogWarning("_areaImage.GetAtlasSprite() == null");
				return;
			}
		}
	}

	/// <summary>
	/// Needs exactly two ints, x then y; e.g. [120, -40] places the marker at local (120, -40, 0).
	/// Any other input keeps the position the page gave it.
	/// </summary>
	private void SetDungeonPosition(System.Collections.Generic.List<int> DungeonPosition_)
	{
		if (DungeonPosition_ == null)
		{
			NSDebug.DebugLog("area.AreaInfo.DungeonPosition == null");
			return;
		}
		if (DungeonPosition_.Count != 2)
		{
			NSDebug.DebugLog("area.AreaInfo.DungeonPosition.Count != 2");
			return;
		}
		this.pos = new Vector2_Int(DungeonPosition_[0], DungeonPosition_[1]);
		this.thisTransform = base.GetComponent<Transform>();
		this.thisTransform.localPosition = new Vector3((float)this.pos.x, (float)this.pos.y, 0f);
	}

	public void SetFieldInfo(FieldTableInfo field_info)
	{
		this.fieldInfo = field_info;
	}

	public void OnClick_DungeonBt()
	{
		if (this.IsNull_Info())
		{
			return;
		}
		string message = null;
		// AvailableDungeon decides entry and may fill message with the reason; a refusal with an
		// empty message shows nothing.
		if (ns.Single<GameInfo>.Instance.Adventure.AvailableDungeon(this.fieldInfo, this.areaData.AreaInfo, out message))
		{
			UIManager.Instance.OpenDungeonInofUI(this.areaData.AreaInfo.Index, false);
			if (this._scrollItem != null)
			{
				AdventureArea.EventType eventType = AdventureArea.EventType.OnClick_Close;
				this._scrollItem.SendCustomEvent(eventType, null);
			}
		}
		else if (!string.IsNullOrEmpty(message))
		{
			UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok", null, null, null, null), message, (MessageBoxOkCallback)null);
		}
	}

	private bool isUnlockedDungeon()
	{
		return this.unlocked;
	}

	/// <summary>
	/// True when the user's level reaches the dungeon's level limit, e.g. level 10 against a limit
	/// of 12 gives false; it is also false when user or dungeon data is missing.
	/// </summary>
	private bool isPossibleEntryLevel()
	{
		if (this.IsNull_Info())
		{
			return false;
		}
		UserInfo user = ns.Single<GameInfo>.Instance.User;
		if (user == null)
		{
			NSDebug.DebugLog("UserInfo user == null");
			return false;
		}
		DungeonTableInfo areaInfo = this.areaData.AreaInfo;
		if (areaInfo == null)
		{
			NSDebug.DebugLog("dungeunInfo== null");
			return false;
		}
		int level = user.Level;
		int limitation_PlayerLevel = areaInfo.Limitation_PlayerLevel;
		return level >= limitation_PlayerLevel;
	}

	/// <summary>
	/// Marks the first count grade icons as earned after clamping count to 0..3; e.g. count 2 gives
	/// icons 0 and 1 the first sprite name and every other icon the second. Icons past index 2 can
	/// never be marked earned.
	/// </summary>
	public void SetClearPoint(int count)
	{
		if (this.clearGradeIcons == null)
		{
			return;
		}
		int num = Mathf.Clamp(count, 0, 3);
		for (int i = 0; i < this.clearGradeIcons.Length; i++)
		{
			if (!(this.clearGradeIcons[i] == null))
			{
				if (i < num)
				{
					this.clearGradeIcons[i].spriteName = "pop_img_019";
				}
				else
				{
					this.clearGradeIcons[i].spriteName = "pop_img_018";
				}
			}
		}
	}

	/// <summary>
	/// Shows the plays left today as Day_Clear_Count minus ClearCount, e.g. 5 - 2 = 3; when the
	/// dungeon has no state, the label shows 0.
	/// </summary>
	private void SetClearCount()
	{
		if (this.IsNull_Info())
		{
			return;
		}
		DungeonState dungeonState = ns.Single<GameInfo>.Instance.Adventure.GetDungeonState(this.fieldInfo.FieldType, this.areaData.AreaInfo.Index);
		int num = 0;
		if (dungeonState != null)
		{
			num = dungeonState.ClearCount;
			int day_Clear_Count = this.areaData.AreaInfo.Day_Clear_Count;
			num = day_Clear_Count - num;
		}
		if (this.lbPlayCount != null)
		{
			this.lbPlayCount.text = num.ToString();
		}
	}
}
