/*
 * Drives one territory building. Init looks up its StructureInfo by type, sets up the name UI and
 * the on/off image, and starts its child animation. A tap calls OpenUI, which shows a lock popup
 * when IsOutput is 1 or the user cannot use the building yet, and otherwise opens the screen for
 * its type. StructureManager calls SetAlarm and SetBuildingColor again to refresh the badge and
 * the image. Update moves to adventure or conquest when the matching tutorial touch finishes.
 */
using UnityEngine;

public class Structure : MonoBehaviour
{
	public StruntureType _strType;

	public StructureNameUI _buildUI;

	/// <summary>
	/// Null until Init finds table data for _strType; SetBuildingColor, OpenUI and SetAlarm do
	/// nothing while it is null.
	/// </summary>
	private StructureInfo _buildingInfo;

	private Animation anim;

	public bool hsaContents = true;

	public void Init()
	{
		// The enum value of the building type is the table key.
		_buildingInfo = DbManager.Instance._data_TerritoryG.GetStructureInfo((int)_strType);
		if (_buildingInfo == null)
		{
			return;
		}
		if (null != _buildUI)
		{
			_buildUI.Setup(_strType, base.gameObject, _buildingInfo);
			SetBuildingColor();
			// IsOutput 1 hides the name UI here, and SetBuildingColor and OpenUI also use it to
			// force the off image and the preparing popup.
			if (_buildingInfo.IsOutput == 1)
			{
				_buildUI.gameObject.SetActive(false);
			}
		}
		SetAnmaitor();
	}

	private void SetAnmaitor()
	{
		// Takes the first Animation on this object or an active child and plays its default clip.
		anim = GetComponentInChildren<Animation>();
		if (anim != null)
		{
			anim.enabled = true;
			anim.Play();
		}
	}

	/// <summary>
	/// Polled each frame so that finishing a territory tutorial touch does the same thing as
	/// tapping the adventure or conquest building.
	/// </summary>
	private void Update()
	{
		if (Tutorial.IsTouchActionFinished(TutorialAction.eEventTouchType.Territory_DongeonTouch, false, true))
		{
			UIManager.Instance.OpenSelectAdventureUI(eFieldType.AUTO, null);
		}
		if (Tutorial.IsTouchActionFinished(TutorialAction.eEventTouchType.Territory_ConquestTouch, false, true))
		{
			this.ChangeScene(eScene.Conquest);
		}
	}

	public void SetBuildingColor()
	{
		if (_buildingInfo == null)
		{
			return;
		}
		UISprite sprite = base.GetComponentInChildren<UISprite>();
		UIButton button = base.GetComponent<UIButton>();
		// Uses the off image when the user cannot use the building yet or IsOutput is 1; the
		// button's normalSprite is set too, so its normal state shows the same image as the
		// sprite.
		if (!ns.Single<GameInfo>.Instance.User.BuildingAvaliable(_strType, _buildingInfo) || _buildingInfo.IsOutput == 1)
		{
			if (sprite != null)
			{
				sprite.spriteName = _buildingInfo.OffImageName;
			}
			if (button != null)
			{
				button.normalSprite = _buildingInfo.OffImageName;
			}
		}
		else
		{
			if (sprite != null)
			{
				sprite.spriteName = _buildingInfo.ImageName;
			}
			if (button != null)
			{
				button.normalSprite = _buildingInfo.ImageName;
			}
		}
	}

	/// <summary>
	/// Does nothing when there is no current scene.
	/// </summary>
	private void ChangeScene(eScene scene)
	{
		SceneBase currScene = ns.Single<SceneManager>.Instance.CurrScene;
		if (currScene != null)
		{
			currScene.ChangeScene(scene, null);
		}
	}

	public void OpenUI()
	{
		if (this._buildingInfo == null || this._strType == StruntureType.BD_NONE)
		{
			return;
		}
		if (this._buildingInfo.IsOutput == 1)
		{
			string title = StringUtil.GetString("Mission_Prepare", null, null, null, null);
			string contentsText = StringUtil.GetString("Guild_PrepareContents", null, null, null, null);
			TerritoryUIManager.Instance.contentsLockUI.OpenUI(title, contentsText, base.transform.position, 1f);
		}
		else if (!ns.Single<GameInfo>.Instance.User.BuildingAvaliable(this._strType, this._buildingInfo))
		{
			string unlockContents = StringUtil.GetString(this._buildingInfo.Name, null, null, null, null);
			// The unlock message receives the building's required user level as its first
			// argument.
			string contentsText = StringUtil.GetString("Mission_UnlockUserLevel", this._buildingInfo.UserLevel.ToString(), null, null, null);
			TerritoryUIManager.Instance.contentsLockUI.OpenUI(unlockContents, contentsText, base.transform.position, 1f);
		}
		else
		{
			switch (this._strType)
			{
			case StruntureType.BD_CATTLE:
				NSDebug.DebugLog("BD_CATTLE, RAYCAST HIT");
				UIManager.Instance.OpenSelectAdventureUI(eFieldType.AUTO, null);
				break;
			case StruntureType.BD_WEEKDAYUNGEON:
				NSDebug.DebugLog("BD_WEEKDAYUNGEON, RAYCAST HIT");
				UIManager.Instance.OpenSelectDayOfWeekUI();
				break;
			case StruntureType.BD_COLOSEUM:
				NSDebug.DebugLog("BD_Colosseum, RAYCAST HIT");
				UIManager.Instance.OpenColosseumMainUI();
				break;
			case StruntureType.BD_TRADE:
				NSDebug.DebugLog("BD_TRADE, RAYCAST HIT");
				UIManager.Instance.OpenPopup(eUI.Trade, false, new object[0]);
				break;
			case StruntureType.BD_ITEMSUMMON:
				NSDebug.DebugLog("BD_ITEMSUMMON, RAYCAST HIT");
				UIManager.Instance.OpenItemSummonUI();
				break;
			case StruntureType.BD_CONQUEST:
				this.ChangeScene(eScene.Conquest);
				break;
			case StruntureType.BD_ARENA:
				UIManager.Instance.OpenSelectArenaUI();
				NSDebug.DebugLog("BD_ARENA, RAYCAST HIT");
				break;
			case StruntureType.BD_ADV_TOWER:
				UIManager.Instance.OpenAdvTowerUI();
				NSDebug.DebugLog("BD_ADV_TOWER, RAYCAST HIT");
				break;
			case StruntureType.BD_EXPLORE:
				NSDebug.DebugLog("BD_EXPLORE, RAYCAST HIT");
				UIManager.Instance.OpenExploreUI();
				break;
			case StruntureType.BD_GUILD:
				NSDebug.DebugLog("BD_GUILD, RAYCAST HIT");
				UIManager.Instance.OpenPopup(eUI.Guild, false, new object[0]);
				break;
			case StruntureType.BD_APPOINT:
				NSDebug.DebugLog("BD_APPOINT, RAYCAST HIT");
				UIManager.Instance.OpenPopup(eUI.HeroPersuade, false, new object[0]);
				break;
			// Types without a screen of their own get the same preparing popup as IsOutput
			// buildings.
			default:
			{
				string title = StringUtil.GetString("Mission_Prepare", null, null, null, null);
				string contentsText = StringUtil.GetString("Guild_PrepareContents", null, null, null, null);
				TerritoryUIManager.Instance.contentsLockUI.OpenUI(title, contentsText, base.transform.position, 1f);
				break;
			}
			}
		}
	}

	public void SetAlarm()
	{
		if (this._buildingInfo == null)
		{
			return;
		}
		bool showAlarm = false;
		switch (this._strType)
		{
		case StruntureType.BD_CATTLE:
			showAlarm = ns.Single<GameInfo>.Instance.Alarm.GetBuildingAlarm(eBuildingAlarm.Adventure_NewStage);
			this._buildUI.SetAlarm(showAlarm);
			break;
		case StruntureType.BD_ITEMSUMMON:
			showAlarm = ns.Single<GameInfo>.Instance.Alarm.GetAlarm(eAlarm.Item_FreeGet);
			// The free item alarm stays hidden until the user reaches the building's level; e.g.
			// building level 15 and user level 10 show no badge.
			if (this._buildingInfo.UserLevel > ns.Single<GameInfo>.Instance.User.Level)
			{
				showAlarm = false;
			}
			this._buildUI.SetAlarm(showAlarm);
			break;
		case StruntureType.BD_TRADE:
			showAlarm = ns.Single<GameInfo>.Instance.Alarm.GetAlarm(eAlarm.CompleteSocketStoneCollect);
			this._buildUI.SetAlarm(showAlarm);
			break;
		// There is no SetAlarm call for these types, so their badge keeps whatever state it
		// already had.
		case StruntureType.BD_CONQUEST:
		case StruntureType.BD_ARENA:
			break;
		default:
			break;
		}
	}
}
