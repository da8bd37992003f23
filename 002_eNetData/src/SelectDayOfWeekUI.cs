using System.Collections.Generic;
using UnityEngine;

//
// 요일 별 지역
//

/// <summary>
/// 전체 모험 스테이지 선택 UI
/// </summary>
public class SelectDayOfWeekUI : wUIDialog
{
	public UITexture _stageTexture;
	public UILabel _title;
	public UILabel _info;
	public UILabel _reward;
	public GameObject _areaParent;
	public GameObject _areaObject;
	private List<DayOfWeekArea> _areas = new List<DayOfWeekArea>();

	public SelectDayOfWeekUI() : base(eUI.DayOfWeekDungeon)
	{
	}
	
	// 이번주의 던전
	public void setDayOfToday(int day)
	{
		// Either lookup failing shows an error box and closes the popup, so nothing below runs
		// with missing data.
		WeekFieldTableInfo weekFieldTableInfo = DbManager.Instance._data_WeekFieldTable.getDataByDay(day);
		if(null == weekFieldTableInfo)
		{
			NSDebug.DebugLogError("Failed setDayOfToday(), Failed find week field data");
			openNotExistDungeonMsgBox();
			CloseUI();
			return;
		}
		
		FieldTableInfo fieldInfo = DbManager.Instance._data_FieldTable.GetFieldInfo(weekFieldTableInfo.fieldindex);
		if( null == fieldInfo)
		{
			NSDebug.DebugLogError("Failed setDayOfToday(), Failed find field table data");
			openNotExistDungeonMsgBox();
			CloseUI();
			return;
		}
		
		// 스테이지 이미지
		_stageTexture.mainTexture = BundleManager.Inst.Load(fieldInfo.BackImage) as Texture;

		// 스테이지 정보
		this._title.text = StringUtil.GetString(fieldInfo.Name);						// 스테이지 타이틀
		this._info.text = StringUtil.GetString(weekFieldTableInfo.name);				// 스테이지 문구
		
		string rewardInfo = "";
		rewardInfo = StringUtil.GetString(weekFieldTableInfo.string_sub);				// 보상 장비 이름
		this._reward.text = rewardInfo;
		
		// The adventure deck, as SelectAdventureUI sets it up: the ticket clear and its result read the work deck.
		TroopOrganizationInfo.Instance.SetupDeck(eHeroDeckType.Adventure);
		// 지역 정보 초기화
		initAreas(fieldInfo);
	}
	
	// par 지역 정보 초기화
	private void initAreas(FieldTableInfo fieldInfo)
	{
		NSDebug.Assert(null != this._areaObject, "Failed InitAreas(), _areaObject is null");
		
		// One area object is made per dungeon index; an empty list leaves the area parent with no
		// children.
		int cnt = fieldInfo.DungeonIndex.Count;
		
		for(int i=0; i<cnt; i++)
		{
			GameObject areaObj = GameObject.Instantiate(this._areaObject) as GameObject;
			if(null == areaObj)
				continue;
				
			// Reparenting can change the local scale, so the prefab's scale is saved here and put
			// back afterwards.
			Vector3 prevScale = areaObj.transform.localScale;
			
			// area 지정
			areaObj.transform.parent = this._areaParent.transform;
			areaObj.transform.localScale = prevScale;
			
			DayOfWeekArea area = areaObj.GetComponent<DayOfWeekArea>();
			// An instance without DayOfWeekArea stays under the parent but is neither initialized
			// nor tracked in _areas.
			if (null == area)
				continue;
			area.initialize(fieldInfo.Index, fieldInfo.FieldType, fieldInfo.DungeonIndex[i]);
			this._areas.Add(area);
		}
	}
	
	// 던전 정보 없음 (유효하지 않는 던전)
	private void openNotExistDungeonMsgBox()
	{
        UIManager.Instance.OpenMessageBox1(
			StringUtil.GetString("error"),
    		StringUtil.GetString("System_Coupon_Msg11"),//설정오류
			null
		);
	}
	
	// UI 닫기
	public void CloseUI()
	{
		UIManager.Instance.ClosePopup(this);
	}
}
