/*
 * Fills the scroll view with one reward row for each plunder map id in the conquest area table.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ConquestMissionRewardScrollView : CommonScrollView
{
	protected override void create()
	{
		base.create();

		List<int> ids = DbManager.Instance._data_ConquestArea.getPlunderMapIds();
		foreach( int id in ids )
		{
			addScrollItem<ConquestMissionRewardScrollItem>( id );
		}
	}
}
