using System;
using UnityEngine;

/// <summary>
/// One sound effect: its clip, volume ratio and start delay.
/// </summary>
[Serializable]
public class SoundInfo
{
	public string _id;
	public AudioClip clip;
	/// <summary>
	/// Volume multiplier, 1 means the clip's own volume.
	/// </summary>
	public float _volRatio = 1f;
	public float delay;
}

public class GameData_Sound : GameData
{
	public SoundInfo[] _dataList;

	/// <summary>
	/// Linear scan by id; null when no row has it.
	/// </summary>
	public SoundInfo GetSoundInfo(string name)
	{
		foreach (SoundInfo info in _dataList)
		{
			if (info._id == name)
			{
				return info;
			}
		}
		return null;
	}
}
