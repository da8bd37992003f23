using UnityEngine;
using System.Linq;

/// <summary> 건물 간판 정보 </summary>
public class StructureNameUI : MonoBehaviour
{
	public UISprite _backImageSp;										///< 간판 이미지 스프라이트
	public UILabel _buildingNameLb;										///< 건물 이름 레이블
	private StructureInfo _strInfo = null;								///< 건물 정보

	public GameObject alarmObj = null;
	public GameObject newAlarmObj = null;

	///< 건물 이름의 컬러값
	public Color nameColor = new Color();

	/// <summary> 초기화 </summary>
	public void Setup(StruntureType strType, GameObject obj, StructureInfo info)
	{
		if (null == obj)
			return;

		// The sign is shown only when a building object is given; with null it stays in its
		// current state.
		gameObject.SetActive(true);

		this._strInfo = info;

		//가능한지 여부를 세팅한다
		this.SetUIInfo(ns.Single<GameInfo>.Instance.User.BuildingAvaliable(strType, this._strInfo) ? true : false);

	}

	//해당 건의가 있는지 알려주는 빨간색 느낌표
	public void SetAlarm(bool flag)
	{
		if (alarmObj)
			alarmObj.SetActive(flag);
	}

	public void SetNewAlarm(bool flag)
	{
		if (newAlarmObj)
			newAlarmObj.SetActive(flag);
	}

	/// <summary>
	/// Does nothing until Setup has stored building info; unavailable buildings get a gray name
	/// instead of nameColor.
	/// </summary>
	public void SetUIInfo(bool bActive = false)
	{
		if (this._strInfo == null)
			return;

		//기본 스트링에 각종정보를 조합한다
		string strInfo = StringUtil.GetString(_strInfo.Name);

		this._buildingNameLb.text = strInfo;
		if (bActive)
		{
			this._buildingNameLb.color = this.nameColor;
		}
		else
		{
			this._buildingNameLb.color = Color.gray;
		}
	}
}
