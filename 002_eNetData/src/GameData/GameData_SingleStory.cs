using System;
using System.Collections.Generic;

/// <summary>
/// One line of a stage's story dialogue. Types 0 and 1 speak from a hero slot, type 2 shows an image.
/// </summary>
[Serializable]
public class DialogueInfo
{
	public int Stage_Index;
	public int Dialogue_Type;
	public int Slot_Number;
	public string Image_Name;
	public string Dialogue_StringKey;
}

public class GameData_SingleStory : GameData
{
	public DialogueInfo[] _dataList;

	/// <summary>
	/// The stage's lines in table order; null when the stage has none.
	/// </summary>
	public List<DialogueInfo> GetStageDialogueList(int stageIndex)
	{
		List<DialogueInfo> list = null;
		foreach (DialogueInfo info in _dataList)
		{
			if (info.Stage_Index == stageIndex)
			{
				if (list == null)
				{
					list = new List<DialogueInfo>();
				}
				list.Add(info);
			}
		}
		return list;
	}
}
