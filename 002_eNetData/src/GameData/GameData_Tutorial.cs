using System;

/// <summary>
/// One tutorial step: where it runs, what it needs, and the step after it.
/// </summary>
[Serializable]
public class TutorialInfo
{
	public int step;
	public int next_step;
	public int scene_type;
	public int require_level;
	public int check_dungeon_unlock;
}

public class GameData_Tutorial : GameData
{
	public TutorialInfo[] _dataList;
}

/// <summary>
/// One action of a tutorial step; a step's actions run in priority order.
/// </summary>
[Serializable]
public class Tutorial_ActionInfo
{
	public int step;
	public int priority;
	public int event_type;
	public string event_key;
}

public class GameData_Tutorial_Action : GameData
{
	public Tutorial_ActionInfo[] _dataList;
}

/// <summary>
/// One line of a tutorial dialogue, shown in priority order for its key.
/// </summary>
[Serializable]
public class Tutorial_DialogueInfo
{
	public string key;
	public int priority;
	public int hero;
	public string text;
}

public class GameData_Tutorial_Dialogue : GameData
{
	public Tutorial_DialogueInfo[] _dataList;
}

/// <summary>
/// Where a tutorial touch marker is placed, relative to an anchor side.
/// </summary>
[Serializable]
public class Tutorial_TouchInfo
{
	public enum eType
	{
		eType_Touch,
		eType_Touch_HideFocusImg,
	}

	public string key;
	public eType type;
	public UIAnchor.Side anchor_type;
	public int posx;
	public int posy;
}

public class GameData_Tutorial_Touch : GameData
{
	public Tutorial_TouchInfo[] _dataList;
}
