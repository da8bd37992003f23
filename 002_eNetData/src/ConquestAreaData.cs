/*
 * Pairs a conquest map area's database info with its grid column and row; a null info marks an
 * empty area.
 */
using UnityEngine;

public class ConquestAreaData
{
	// from db
	private ConquestMapAreaInfo _info;

	private int _column;
	private int _row;

	public ConquestAreaData()
	{
		_info = null;
		_column = 0;
		_row = 0; 
	}

	public ConquestAreaData(ConquestMapAreaInfo info, int col, int row)
	{
		_info = info;
		_column = col;
		_row = row;
	}

	public ConquestMapAreaInfo Info { get { return _info; } }
	/// <summary>
	/// Returns 0 when no info is attached.
	/// </summary>
	public int AreaID { get { return (_info != null) ? _info.index : 0; } }

	public int Column { 
		get { return _column; }
		set { _column = value; }
	}

	public int Row { 
		get { return _row; }
		set { _row = value; }
	}

	public bool IsEmpty()
	{
		return _info == null;
	}

	public void Reset()
	{
	}
}
