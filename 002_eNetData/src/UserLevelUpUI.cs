/*
 * Level-up dialog played in two steps. Open(level) resets both step roots, fills the labels from
 * the user level table, and loads and parents the effect on first use. It then restarts the wing
 * object and shows step 1 with the effect and a sound. Two seconds of real time later, OnUpdate
 * switches to step 2, which shows the level and the level-up message. OK reports a tutorial action
 * and closes the dialog.
 */
using System;
using UnityEngine;


//==================================================================================================
//==================================================================================================
//==================================================================================================
/// <summary>
/// UI 유저 레벨 업.
/// </summary>
//==================================================================================================
public class UserLevelUpUI : wUIDialog
{
	//==================================================================================================
	//==================================================================================================
	public GameObject _wingMesh;
	public GameObject _step1_Root;
	public UILabel _step1_Level;
	public GameObject _step2_Root;
	public UILabel _step2_Level;                                            // 돌아가지 않는 레벨
	public UILabel _step2_LevelUpMessage;                                   // 레벨 업시 제공 정보
	/// <summary>
	/// Created once from an asset bundle and kept under step 1's root for later level-ups.
	/// </summary>
	private GameObject _fx;
    

    public UserLevelUpUI()
		: base(eUI.UserLevelUpEffect)
	{
	}
    /// <summary>
    /// 0 before Open, 1 during the opening effect, 2 once the message shows.
    /// </summary>
    private int _curStep;
    /// <summary>
    /// Real-time deadline for leaving step 1; zero when no switch is pending.
    /// </summary>
    private float _nextStepTime;

	//==========================================================================================
    private void Clear()
    {
        _curStep = 0;
        _nextStepTime = 0f;

        if (_step1_Root != null)
            _step1_Root.SetActive(false);

        if (_step2_Root != null)
            _step2_Root.SetActive(false);
    }

	//==================================================================================================
    private bool SetData(int level)
    {
        LordLevelInfo _userlevel = DbManager.Instance._data_UserLevel.GetData(level);
        if (null == _userlevel)
            return false;

        if (_step1_Level != null)
            _step1_Level.text = level.ToString();

        if (_step2_Level != null)
            _step2_Level.text = string.Format("Lv.{0}", level);

        if (_step2_LevelUpMessage != null)
            _step2_LevelUpMessage.text = StringUtil.GetString(_userlevel.levelUpInfo);

        return true;
    }

	//==========================================================================================
    private void ChangeSortingOrder(GameObject obj, int order)
    {
        if (obj == null)
            return;

        Renderer objRenderer = obj.GetComponent<Renderer>();
        if (objRenderer != null)
            objRenderer.sortingOrder = order;

        Renderer[] childRenderers = obj.GetComponentsInChildren<Renderer>();
        // Covers every renderer beneath the object, so the effect's child renderers get the same
        // order.
        if (childRenderers != null)
        {
            foreach (Renderer childRenderer in childRenderers)
            {
                if (childRenderer != null)
                    childRenderer.sortingOrder = order;
            }
        }
    }

	//==========================================================================================
    private void SetStep(int step)
    {
        _curStep = step;

        if (_step1_Root != null)
            _step1_Root.SetActive(step == 1);

        if (_step2_Root != null)
            _step2_Root.SetActive(step == 2);

        if (step == 1)
        {
            if (_fx != null)
            {
                _fx.SetActive(false);
                _fx.SetActive(true);
                // Toggled off and on so the effect restarts from the beginning each time, and
                // given sorting order 600 to draw above the wings at 510.
                ChangeSortingOrder(_fx, 600);
            }

            SoundManager.Instance.PlayEffectSound("levelup", false);
        }
    }

	//==========================================================================================
    public void Open(int newLevel)
    {
        Clear();

       // With no table row for the level, the dialog is not opened and both step roots stay hidden
       // after Clear.
       if (!SetData(newLevel)) return ;

        if (_fx == null)
        {
            GameObject fxPrefab = BundleManager.Inst.Load("bd_effect.unity3d", "account_levelup_main", typeof(GameObject)) as GameObject;
            if (fxPrefab != null)
            {
                _fx = Instantiate<GameObject>(fxPrefab);
                // Without a step 1 root, the effect is instantiated but stays active at its
                // default placement.
                if (_fx != null && _step1_Root != null)
                {
                    _fx.transform.parent = _step1_Root.transform;
                    _fx.transform.localPosition = Vector3.zero;
                    _fx.transform.localScale = Vector3.one;
                    _fx.SetActive(false);
                }
            }
        }

        if (_wingMesh != null)
        {
            _wingMesh.SetActive(false);
            _wingMesh.SetActive(true);
            ChangeSortingOrder(_wingMesh, 510);
        }

        // Uses real time since startup, so the two-second step is unaffected by Time.timeScale.
        _nextStepTime = Time.realtimeSinceStartup + 2f;
        SetStep(1);

        // The base Open is called last, after the data and step 1 are in place.
        Open();
    }

    public override void OnOpen(params object[] parameters)
    {
        base.OnOpen();
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        // The step timer only advances while the dialog is visible.
        if (!this.IsVisible)
            return;

        if (_curStep == 1 && Time.realtimeSinceStartup >= _nextStepTime)
        {
            // Cleared so the switch happens once; step 2 has no further timer.
            _nextStepTime = 0;
            SetStep(2);
        }
    }

    public void OnClick_Ok()
    {
        // Reports a tutorial action with false and 0 before closing.
        ns.Single<GameInfo>.Instance.Tutor.RegisterAction(false, 0);
        UIManager.Instance.ClosePopup(this);
    }
}
