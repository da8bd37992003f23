using UnityEngine;

/// <summary>
/// UI 버튼이 클릭된 경우를 구분합니다.
/// </summary>
public class SinglePlayScriptInfo_OnButtonClicked : SinglePlayScriptInfo
{
	private BattleUI_Element _uiElement;
	
	public SinglePlayScriptInfo_OnButtonClicked(object engine, Unit unit, BattleUI_Element uiElement) : base(engine, unit)
	{
		_uiElement = uiElement;
	}

	/// <summary>
	/// ui 오브젝트의 이름.
	/// </summary>
	public string uiObjectName
	{
		get
		{
			return _uiElement.gameObject.name;
		}
	}

}
