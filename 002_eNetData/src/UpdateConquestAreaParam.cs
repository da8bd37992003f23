/*
 * Message parameter that lists conquest area ids to update; AddArea keeps them positive and
 * unique.
 */
using System.Collections.Generic;

public class UpdateConquestAreaParam : IMessageParameter
{
	private List<int> _areaList = new List<int>();
	
	public UpdateConquestAreaParam()
	{
		Clear();
	}

	public UpdateConquestAreaParam(int areaID)
	{
		Clear();
		AddArea(areaID);
	}

	public List<int> AreaList { get { return _areaList; } }

	public void Clear()
	{
		_areaList.Clear();
	}

	/// <summary>
	/// Linear search; a non-positive id is never reported as present.
	/// </summary>
	private bool HasArea(int areaID)
	{
		if (areaID > 0)
		{
			for (int i = 0; i < _areaList.Count; ++i)
			{
				if (_areaList[i] == areaID)
					return true;
			}
		}
		return false;
	}

	public void AddArea(int areaID)
	{
		if (areaID > 0 && !HasArea(areaID))
		{
			_areaList.Add(areaID);
		}
	}

	/// <summary>
	/// Each id goes through the single-id AddArea, so duplicates and non-positive ids are dropped.
	/// </summary>
	public void AddArea(List<int> areaIDs)
	{
		foreach (int areaID in areaIDs)
		{
			AddArea(areaID);
		}
	}
}
