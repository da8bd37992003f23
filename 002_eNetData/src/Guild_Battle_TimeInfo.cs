/*
 * Defines one guild battle time row with start and end values, plus a separate test start and end
 * pair.
 */
using System;

[Serializable]
public class Guild_Battle_TimeInfo
{
	public int guildbattle_time_index;
	public int guildbattle_time_start;
	public int guildbattle_time_end;
    public int guildbattle_time_start_test;
    public int guildbattle_time_end_test;
}
