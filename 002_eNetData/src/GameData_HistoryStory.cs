/*
 * Story rows, each with Story_Num and Step plus hero, main text, background image and dialogue key
 * fields.
 */
using System;

[Serializable]
public class HistoryStoryInfo{
	public int		Story_Num				;
	public int		Step					;
	public string	MainString				;
	public int		Hero_ID					;
	public string	Hero_Image				;
	public string	Back_Image				;
	public string	Dialogue_StringKey		;
}

public class GameData_HistoryStory : GameData
{
	public HistoryStoryInfo[] _dataList;

}
