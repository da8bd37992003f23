using System;
using UnityEngine;

/// <summary>
/// Projectile settings of one skill slot. Empty values fall back to the unit's own settings.
/// </summary>
[Serializable]
public class UnitProjectileInfo
{
	public LaunchType launchtype;
	public GameObject projectileModel;
	public GameObject projectile_inv;
	public float highAnglePrj_speed;
	public float highAnglePrj_angle;
}

/// <summary>
/// One unit model row, looked up by the model name.
/// </summary>
[Serializable]
public class UnitInfo
{
	public string name;
	public int memberCount;
	public float moveSpeed;
	public float colliderRadius;
	public Vector3 colliderPos;
	public float ui_offset_y;
	public int firePosCount;

	public GameObject projectile;
	public GameObject projectileModel;
	public LaunchType launchtype;
	public float highAnglePrj_speed;
	public float highAnglePrj_angle;
	public UnitProjectileInfo prjInfo_0;
	public UnitProjectileInfo prjInfo_1;
	public UnitProjectileInfo prjInfo_2;
	public UnitProjectileInfo prjInfo_3;

	public float buff_skill1_wait;
	public float buff_skill2_wait;

	public string fx_fd_Hit_id;
	public string fx_fd_Dead_id;
	public string HitSoundID;
	public string MoveSoundID;
	public string voiceAttack;
	public string voiceSkill;
	public string voiceSskill1;
	public string voiceSskill2;
	public string voiceHit;
	public string voiceCriticalHit;
}

public class GameData_Unit : GameData
{
	public UnitInfo[] _dataList;

	/// <summary>
	/// Linear scan by model name; null when no row has it.
	/// </summary>
	public UnitInfo GetUnitInfo(string modelName)
	{
		foreach (UnitInfo info in _dataList)
		{
			if (info.name == modelName)
			{
				return info;
			}
		}
		return null;
	}
}
