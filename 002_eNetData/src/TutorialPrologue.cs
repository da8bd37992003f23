/*
 * Plays the tutorial prologue popup. On open it hides the skip button, reads the clip's length and
 * starts a coroutine that sets a slow game speed and the prologue music. After that length it, or
 * OnClick_Skip, sets the faster speed and arena music, marks the animation ended and closes the
 * popup.
 */
using UnityEngine;
using System.Collections;

public class TutorialPrologue : wUIPopup
{
	private float	_aniTime;
	public AnimationClip _animation;
	public GameObject	_btSkip;

	public bool _isEndAni = false;

	public TutorialPrologue() : base (eUI.TutorialPrologue)
	{

	}

	public override void OnOpen(params object[] parameters)
	{
		base.OnOpen();

		//전장 입장 시 보드 보여줌에 대한 철회.
		ns.Single<GameInfo>.Instance.Conquest.ShowDashboard = false;

		_isEndAni = false;

		if(_btSkip != null)
		{
			_btSkip.SetActive (false);
		}

		if (_animation != null)
		{
			// Without a clip _aniTime keeps its previous value, zero on first open, so the wait
			// ends at once.
			_aniTime = _animation.length;
		}

		StartCoroutine(CloseUIEndAnimation());
	}

	public float GetAniTime()
	{
		return _aniTime;
	}

	IEnumerator CloseUIEndAnimation()
	{
		BattleDebugSetting.Instance.timeScale = BattleParam.Inst._gameSpeed._speed_0;
		SoundManager.Instance.PlayBgm("groundbattlebgm", false);

		// The loading screen is hidden as the prologue starts.
		BattleUI.Instance._battleSceneLoadingUI.gameObject.SetActive(false);

		yield return new WaitForSeconds(_aniTime);

		BattleDebugSetting.Instance.timeScale = BattleParam.Inst._gameSpeed._speed_2;
		SoundManager.Instance.PlayBgm("Arenabgm", true);

		// Callers can poll this flag through GetIsEndAni.
		_isEndAni = true;

		Close ();
	}

	public void OnClick_Skip()
	{
		// Skip repeats the coroutine's ending steps at once.
		BattleDebugSetting.Instance.timeScale = BattleParam.Inst._gameSpeed._speed_2;
		SoundManager.Instance.PlayBgm("Arenabgm", true);

		_isEndAni = true;

		Close ();
	}

	public bool GetIsEndAni()
	{
		return _isEndAni;
	}
}
