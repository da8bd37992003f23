/*
 * Plays background music and effect sounds through one music AudioSource and a pool of effect
 * channels. A scene change reloads the effect table (battle or common) from BundleManager.
 * PlayBgm(SceneBase) maps the scene type and battle mode to a music id, and PlayBgm(string) finds
 * that id in _bgmList, loads its clip and starts it. Effects are looked up in the loaded
 * GameData_Sound, so PlayEffectSound does nothing until Reload_SoundData has run. Volumes are
 * clamped to 0..1 and scaled by each entry's _volRatio.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    static public int MaxChannel = 4;

    public BGM_Info[] _bgmList;

    private AudioClip _bgmClip;
    public AudioSource _backGroundMusic;
    public Channel[] _effectSound;

    private BGM_Info _curBgm;
    private float _bgmVolume;
    private float _effectVolume;
    private GameData_Sound _data_sound;

    [HideInInspector]
    public static SoundManager _instance = null;
    /// <summary>
    /// Finds the scene's SoundManager on first access and caches it. If none exists it logs,
    /// returns null and searches again on the next access.
    /// </summary>
    public static SoundManager Instance
    {
        get
        {
            if (null == _instance)
            {
                _instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
                if (null == _instance)
                {
                    NSDebug.DebugLog("Fail to get SoundManager Instance");
                }
            }
            return _instance;
        }
    }

    public void OnSceneChanged(SceneBase newScene)
    {
        // 사운드 정보 reload
        Reload_SoundData(newScene is scBattle);
    }

	/// <summary>
	/// Reload_s the sound data.
	/// </summary>
	/// <param name="isBattleScene">If set to <c>true</c> is battle scene.</param>
    public void Reload_SoundData(bool isBattleScene)
    {
        // Battle and common effect tables are separate bundle assets, and the one loaded replaces
        // the previous reference.
        if (isBattleScene)
        {
            _data_sound = BundleManager.Inst.Load("GameData_Sound_Battle", typeof(GameData_Sound)) as GameData_Sound;
        }
        else
        {
            _data_sound = BundleManager.Inst.Load("GameData_Sound_Common", typeof(GameData_Sound)) as GameData_Sound;
        }
    }

    /// <summary>
    /// 각 화면에서 스안에 대한 배경음악을 적용시킨다.
    /// </summary>
    /// <param name="scene"></param>
	public void PlayBgm(SceneBase scene)
	{ 
        // Loading scenes leave whatever music is playing untouched.
        if (scene is scLoading)
            return;

		string name = string.Empty;
		if(scene is scIntro)			name = "titlebgm"; 
		else if(scene is scBattle) 	
        { 
            scBattle battle = scene as scBattle;
            if (battle._battleSceneInfo._battleMode == BattleMode.ADVENTURE_BATTLE)
            {
                SD_AdventureBattleStart battleInfo = battle.sceneData as SD_AdventureBattleStart;
                // Adventure dungeons whose index is a multiple of 10 get boss music; e.g. index 20
                // gives 20 % 10 = 0. Missing or different scene data falls to normal battle music.
                if(battleInfo != null && (battleInfo.dungeonIndex % 10) == 0)
                    name = "Battle_Bossbgm"; 
                else
                    name = "Battle_Nomalbgm"; 
                    
            }
            else if (battle._battleSceneInfo._battleMode == BattleMode.SINGLE_PLAY_TUTORIAL)
            {
                // The tutorial stops the music and leaves name empty, so the check below plays
                // nothing.
                StopBgm();
            }
            else if (battle._battleSceneInfo._battleMode == BattleMode.COLOSSEUM_BATTLE) 		name = "groundbattlebgm"; 	
            else if (battle._battleSceneInfo._battleMode == BattleMode.SINGLE_PLAY_BABEL) 		name = "babelbattlebgm"; 	
            else if (battle._battleSceneInfo._battleMode == BattleMode.REALTIME_PVP) 			name = "Arenabgm"; 	
            else name = "BattleBGM";
        }
        else if (scene is scTerritory)	name = "LandBGM"; 
        else if (scene is scConquest)	name = "ConquestBGM"; 
        else name = "BGM2"; 

        if (!string.IsNullOrEmpty(name))
        {
            PlayBgm(name);		
        }
	}

    /// <summary>
    /// 배경음악을 재생한다.
    /// </summary>
    /// <param name="id"></param>
    /// <param name="loop"></param>
    public void PlayBgm(string id, bool loop = true)
    {
        BGM_Info bgmInfo = null;
        foreach (BGM_Info bi in _bgmList)
        {
            if (bi._id == id)
            {
                bgmInfo = bi;
                break;
            }
        }

        // The same entry as the one playing returns early so the track is not restarted. An
        // unknown id gives null, which changes nothing either way.
        if (bgmInfo == _curBgm)
            return;

        if (bgmInfo != null)
        {
            _curBgm = bgmInfo;
            if (_bgmClip != null)
            {
                // The previous clip is unloaded before the new one is loaded, so only one music
                // clip is held at a time.
                Resources.UnloadAsset(_bgmClip);
                _bgmClip = null;
            }

            _bgmClip = BundleManager.Inst.Load(bgmInfo._soundFilename, typeof(AudioClip)) as AudioClip;
            if (_bgmClip != null)
            {
                // Example: a music volume of 0.8 and a _volRatio of 0.5 give 0.4.
                _backGroundMusic.volume = _bgmVolume * bgmInfo._volRatio;
                _backGroundMusic.clip = _bgmClip;
                _backGroundMusic.loop = loop;
                _backGroundMusic.Play();
            }
        }
    }

    /// <summary>
    /// 배경음악을 중지한다.
    /// </summary>
    public void StopBgm()
    {
        _curBgm = null;
        _backGroundMusic.Stop();
    }

    public void SetBGMVolume(float volume)
    {
        _bgmVolume = Mathf.Clamp(volume, 0f, 1f);
        // With no current track, the clamped volume is used without any ratio.
        _backGroundMusic.volume = (_curBgm != null) ? (_bgmVolume * _curBgm._volRatio) : _bgmVolume;
    }

    /// <summary>
    /// probability 확률에 의거하여 음원을 재생합니다.
    /// </summary>
    /// <param name="name">Name.</param>
    /// <param name="probability">Probability.</param>
    public void PlayEffRandomly(string name, int probability = 1, bool loop = false)
    {
        // The int overload of Random.Range excludes its max, so probability 4 draws 0..3 and plays
        // only on 0 (one chance in four). Probability 1 always plays.
        int nRand = Random.Range(0, probability);
        if (nRand == 0)
        {
            PlayEffectSound(name, loop);
        }
    }

    /// <summary>
    /// 음원을 재생한다.
    /// </summary>
    /// <param name="name"></param>
    /// <param name="loop"></param>
    public void PlayEffectSound(string name, bool loop = false)
    {
        if (name == null || name == string.Empty)
            return;

        if (_data_sound == null)
        {
            NSDebug.DebugLog("Not found _data_sound");
            return;
        }

        SoundInfo info = _data_sound.GetSoundInfo(name);
        if (info == null)
        {
            NSDebug.DebugLog("Not found SoundInfo");
            return;
        }

        // Looping play takes over every channel, even ones already playing, and gives each the
        // same clip. If the clip is missing, the loop stops at the first channel after setting its
        // id and loop flag.
        if (loop)
        {
            foreach (Channel channel in _effectSound)
            {
                channel._soundId = name;
                channel._audioSrc.loop = true;
                if (info.clip == null)
                {
                    NSDebug.DebugLogError(name + " : Not found SoundClip");
                    break;
                }
                channel._audioSrc.clip = info.clip;
                channel._audioSrc.volume = _effectVolume * info._volRatio;
                channel._audioSrc.Play();
            }
        }
        else
        {
            float time;
            // One-shot play uses only the first idle channel. If every channel is busy, the sound
            // is dropped.
            foreach (Channel channel in _effectSound)
            {
                if (channel._audioSrc.isPlaying)
                    continue;

                channel._soundId = name;
                channel._audioSrc.loop = false;
                if (info.clip != null)
                {
                    channel._audioSrc.volume = _effectVolume * info._volRatio;
                    channel._audioSrc.clip = info.clip;
                    if (info.delay > 0f)
                    {
                        time = info.delay;
                        // The delay is in game time, and dividing by timeScale turns it into real
                        // seconds; e.g. a delay of 1 at timeScale 2 waits 0.5 s. At timeScale 0
                        // the raw delay is used.
                        if (Time.timeScale > 0f)
                            time /= Time.timeScale;
                        channel._audioSrc.PlayDelayed(time);
                    }
                    else
                        channel._audioSrc.Play();
                }
                else
                {
                    NSDebug.DebugLogError(name + " : Not found SoundClip");
                }
                // Stops after the first idle channel whether or not the clip was found.
                break;
            }
        }

        return;
    }

    /// <summary>
    /// 재생중인 음원을 중지한다.
    /// </summary>
    /// <param name="name"></param>
    public void StopEffectSound(string name = null)
    {
        // With a name, only channels tagged with that id stop. With null, every effect channel
        // stops.
        if (name != null)
        {
            foreach (Channel channel in _effectSound)
            {
                if (channel._soundId == name)
                {
                    channel._audioSrc.loop = false;
                    channel._soundId = null;
                    channel._audioSrc.Stop();
                }
            }
        }
        else
        {
            foreach (Channel channel in _effectSound)
            {
                channel._audioSrc.loop = false;
                channel._soundId = null;
                channel._audioSrc.Stop();
            }
        }
    }

    public void SetEffectVolume(float volume)
    {
        _effectVolume = Mathf.Clamp(volume, 0f, 1f);
        for (int i = 0; i < _effectSound.Length; i++)
        {
            // Sets the plain effect volume on each channel without any _volRatio. The ratio is
            // applied again on the next PlayEffectSound.
            _effectSound[i]._audioSrc.volume = _effectVolume;
        }
    }

    public void ResetAudio()
    {
        StopBgm();
        StopEffectSound();
    }
}
