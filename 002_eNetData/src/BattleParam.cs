/*
 * Holds the battle tuning values, grouped into serializable setting classes that are all reached
 * through one BattleParam component fetched from BattleFacade. Most classes are plain data with
 * defaults. Two compute values from live battle state: the turn skip time from the current phase
 * in TurnManager, and the auto-battle zoom-out limit from the map size in BattleMapLoader. The
 * lookup methods search the configured arrays by id or hero id and return the first match.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class P2PBattleSetting
{
	/// <summary>
	/// Picks a time by 1-based phase. With the list [5, 8, 12], phase 2 gives 8, and phase 5, past
	/// the end, gives the last entry 12; an empty list, or a phase of 0 or below, falls back to 10
	/// seconds.
	/// </summary>
	public float _turnSkipTime
	{
		get{
			float retSkipTime = 10.0f;
			int currPhase = TurnManager.Instance._phase;

			if(_turnSkipTimeList.Count > 0 && currPhase > _turnSkipTimeList.Count)
				retSkipTime = _turnSkipTimeList[_turnSkipTimeList.Count - 1];
			else if(_turnSkipTimeList.Count > 0 && currPhase > 0)
				retSkipTime = _turnSkipTimeList[currPhase - 1];

			return retSkipTime;
		}
	}

    /// <summary>
    /// Per-phase skip times, read at index phase minus one.
    /// </summary>
    public List<float> _turnSkipTimeList;
}

[System.Serializable]
public class UnitActionTimeSetting
{
    public float _time_dialogue_begin = 3f;
    public float _time_dialogue_base = 3f;
    public float _time_dialogue_action = 3f;
    public float _time_dialogue_attack = 3f;
    public float _time_dialogue_hit = 3f;
    public float _time_dialogue_friend_spawn = 2f;

    public float _time_hitState_duration = 1.5f;
    public float _time_buffState_duration = 1.5f;
}

[System.Serializable]
public class BattleParam_FriendSpawn
{
    public string _friend_spawn_dialogue;
    public string _friend_spawn_msg;
    public string _enemy_spawn_msg;

    public string _str_no_available_slot;
    public string _str_no_more_spawn;
}

[System.Serializable]
public class BattleParam_GameSpeed
{
    public float _speed_0 = 1.0f;
    public float _speed_1 = 1.5f;
    public float _speed_2 = 2.0f;
    public float _speed_4 = 4.0f;

    public float _unitMoveSpeed_move_shortcuttarget = 10f;
    public float _unitMoveSpeed_clickTargetingCancel = 20f;
}

[System.Serializable]
public class AutoBattleCameraSetting
{
    public float _zoom_speed;
    public float _zoomOut_max;

    /// <summary>
    /// Scales the configured maximum by the map's x size relative to the default map size, so a map
    /// 1.5 times the default width allows 1.5 times the zoom-out.
    /// </summary>
    public float zoomOut_max_by_mapSize
    {
        get
        {
            Vector2 mapSize = BattleMapLoader.Instance.GetMapSize();
            return _zoomOut_max * (mapSize.x / BattleCommonDefine.DEFAULT_MAP_SIZE);
        }
    }
}

[System.Serializable]
public class EncounterCameraSetting
{
    public string _id;
    public EncounterCameraFocus _focus;
    public float _zoom_end;
    public float _zoom_speed;
}

[System.Serializable]
public class CameraShakeSetting
{
    public string _id;
    public float _shake_duration;
    public float _shake_intensity;

    /// <summary>
    /// New instances get a 0.3-second shake at intensity 0.2 unless serialized values replace them.
    /// </summary>
    public CameraShakeSetting()
    {
        _shake_duration = 0.3f;
        _shake_intensity = 0.2f;
    }
}

[System.Serializable]
public class BattleParam_Etc
{
	public string	_skillNameDummy;
	public string	_skillDescDummy;
    public string	_itemAcquisionMsg;
}

[System.Serializable]
public class BattleParam_UnitTypeDamage
{
    public float _fadeout_duration;
    public float _y_Move;
    public float _damageLb_duration = 2.5f;

    public Color _basicColor;
    public Color _fireColor;
    public Color _waterColor;
    public Color _natureColor;
    public Color _darkColor;
    public Color _lightColor;

    public string _fireSoundId;
    public string _waterSoundId;
    public string _natureSoundId;
    public string _darkSoundId;
    public string _lightSoundId;

    public Color _healingColor;
    public string _healingSoundId;

    public string _healingFxId;
    public string _criticalFxId;
    public string _avoidFxId;
}

[System.Serializable]
public class  BattleParam_AI_Buff
{
    public float _hpRate_NeedHeal = 0.75f;
}

[System.Serializable]
public class NewHeroModelSetting
{
    public List<int> heroIdList;
    public string modelName;
    public string desc;
}

[System.Serializable]
public class SkillShowSetting
{
    // 스킬 시전 시 사용하는 fx
    public string _p1_bg_skill_fx = "G_bg_skill_blue";
    public string _p2_bg_skill_fx = "G_bg_skill_red";
}

[System.Serializable]
public class AI_Setting
{
    public int _keeperNoActionCountMax = 3;
}

public class BattleParam : MonoBehaviour
{
    [HideInInspector]
    public static BattleParam _instance;

    public P2PBattleSetting _p2pBattleSetting;
    public UnitActionTimeSetting _unitActionTimeSetting;
    public BattleParam_FriendSpawn _friendSpawn;
    public BattleParam_GameSpeed _gameSpeed;
    public AutoBattleCameraSetting _autoBattleCamSetting;
    public EncounterCameraSetting[] _encounterCamSettingList;
    public CameraShakeSetting[] _cameraShakeSettingList;
    public BattleParam_Etc _etc;
    public BattleParam_UnitTypeDamage _unitTypeDamage;
    public BattleParam_AI_Buff _AI_Buff;
    public NewHeroModelSetting[] _newHeroModelSettingList;
    public SkillShowSetting _skillShowSetting;

	public List<int> _heroesWhoHasCastAni;

    public AI_Setting _AI_Setting;

    /////////////////////////////////////////////////////
    // property : begine
    /////////////////////////////////////////////////////                           
    public static BattleParam Inst
    {
        get
        {
            if (null == _instance)
            {
                _instance = BattleFacade.Inst._BattleParam;
                if (null == _instance)
                    NSDebug.DebugLog("Fail to get BattleParam Instance");
            }
            return _instance;
        }
    }
    /////////////////////////////////////////////////////
    // property : end
    /////////////////////////////////////////////////////



    public EncounterCameraSetting GetEncounterCamSetting(string settingId)
    {
        // Searches the configured array in order and returns the first entry whose id equals
        // settingId, or null when none match, so callers must handle a missing setting.
        EncounterCameraSetting retSetting = null;
        foreach(EncounterCameraSetting paramSetting in _encounterCamSettingList)
        {
            if(paramSetting._id == settingId)
            {
                retSetting = paramSetting;
                break;
            }
        }

        return retSetting;
    }

    /// <summary>
    /// Runs the same first-match search as GetEncounterCamSetting over the shake settings, and
    /// returns null for an unknown id.
    /// </summary>
    public CameraShakeSetting GetCamShakeSetting(string shakeId)
    {
        CameraShakeSetting retSetting = null;
        foreach (CameraShakeSetting paramSetting in _cameraShakeSettingList)
        {
            if (paramSetting._id == shakeId)
            {
                retSetting = paramSetting;
                break;
            }
        }

        return retSetting;
    }

    /// <summary>
    /// Returns the model of the first setting whose hero id list contains heroId. A hero listed in
    /// several settings gets the earliest one, and an unlisted hero gets an empty string.
    /// </summary>
    public string GetNewHeroModel(int heroId)
    {
        foreach (NewHeroModelSetting paramSetting in _newHeroModelSettingList)
        {
            if (paramSetting.heroIdList.Contains(heroId))
                return paramSetting.modelName;
        }

        return string.Empty;
    }
}
