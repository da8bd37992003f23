/*
 * Plays the summon reveal for one hero. Open stores the slot, and OnOpen instantiates two effect
 * prefabs and starts RunFX. RunFX shows the first effect, spawns the hero model, waits for its
 * animator to go from att to idle, then shows the second effect and the info panel. OnUpdate steps
 * the nested model tween each frame, and OnRefreshUI writes the summon name text. Closing, whether
 * from the OK button or a finished tutorial touch, also clears the summon-effect pause flag in
 * GameInfo.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeroSummonEffectUI : wUIDialog
{
	public GameObject _modelRoot;
	public GameObject _effectRoot;
	public UIPanel _infoPanel;
	public UILabel _heroName;

	/// <summary>
	/// Effect instances parented under _effectRoot and hidden until RunFX activates them; here the
	/// second prefab name is fixed rather than chosen by a flag.
	/// </summary>
	GameObject _effect1;
	GameObject _effect2;

	HeroSlot _heroSlot;

	SummonModelAni _modelAni = new SummonModelAni();

	public HeroSummonEffectUI()
		: base(eUI.HeroSummonEffect)
	{
	}

	void Clear()
	{
		_heroSlot = null;
		_modelAni.Clear();

		if (_heroName != null)
			_heroName.text = string.Empty;
	}

	public void Open(HeroSlot hero)
	{
		// Clear runs even when the slot is rejected, so a null or empty hero leaves the dialog
		// blank and unopened.
		Clear();

		if (hero == null || hero.IsEmpty())
			return;

		_heroSlot = hero;

		Open();
	}

	public override void OnOpen(params object[] parameters)
	{
		base.OnOpen();

		// 이펙트 로딩
		GameObject prefab1 = BundleManager.Inst.Load("bd_effect.unity3d", "unit_hero_awakening01", typeof(GameObject)) as GameObject;
		if (prefab1 != null)
		{
			_effect1 = GameObject.Instantiate(prefab1) as GameObject;
			if (_effect1 != null && _effectRoot != null)
			{
				_effect1.transform.parent = _effectRoot.transform;
				_effect1.transform.localPosition = Vector3.zero;
				_effect1.transform.localScale = Vector3.one;

				_effect1.SetActive(false);
			}
		}

		GameObject prefab2 = BundleManager.Inst.Load("bd_effect.unity3d", "unit_hero_awakening02", typeof(GameObject)) as GameObject;
		if (prefab2 != null)
		{
			_effect2 = GameObject.Instantiate(prefab2) as GameObject;
			if (_effect2 != null && _effectRoot != null)
			{
				_effect2.transform.parent = _effectRoot.transform;
				_effect2.transform.localPosition = Vector3.zero;
				_effect2.transform.localScale = Vector3.one;

				_effect2.SetActive(false);
			}
		}

		if (_infoPanel != null)
			_infoPanel.gameObject.SetActive(false);

		StartCoroutine(RunFX());
	}

	public override void OnUpdate()
	{
		if (IsVisible == false)
			return;

		_modelAni.Update();
	}

	/// <summary>
	/// Unity per-frame callback, separate from OnUpdate and not gated on visibility: when the
	/// tutorial reports the OK-button touch action as finished, it closes the dialog as if OK were
	/// pressed.
	/// </summary>
	void Update()
	{
		if ( Tutorial.IsTouchActionFinished(TutorialAction.eEventTouchType.HeroSummonEffectUI_OkBtnTouch, false, true) == true )
			OnClick_Ok();
	}
	public override void OnRefreshUI()
	{
		base.OnRefreshUI();

		if (_heroSlot == null || _heroSlot.IsEmpty())
			return;

		if (_heroName != null)
		{
			_heroName.text = StringUtil.GetString("HeroSummon_Summon", _heroSlot.HeroName);
		}
	}

	private void ChangeSortingOrder(GameObject obj, int order)
	{
		if (obj == null)
			return;

		Renderer renderer = obj.GetComponent<Renderer>();
		if (renderer != null)
			renderer.sortingOrder = order;

		Renderer[] renderers = obj.GetComponentsInChildren<Renderer>();
		if (renderers != null)
		{
			int count = renderers.Length;
			for (int i = 0; i < count; ++i)
			{
				if (renderers[i] != null)
					renderers[i].sortingOrder = order;
			}
		}
	}

	private void ChangeLayersRecursively(Transform t, string name)
	{
		t.gameObject.layer = LayerMask.NameToLayer(name);
		foreach (Transform child in t)
		{
			child.gameObject.layer = LayerMask.NameToLayer(name);
			ChangeLayersRecursively(child, name);
		}
	}

	public IEnumerator RunFX()
	{
		if (_effect1 != null)
		{
			_effect1.SetActive(true);
			ChangeSortingOrder(_effect1, 505);

			SoundManager.Instance.PlayEffectSound("awaken");
		}

		yield return new WaitForSeconds(0.4f);

		CreateHeroModel();

		// If no Animator is found the coroutine stops, leaving the second effect and the info
		// panel hidden.
		Animator[] animators = GetComponentsInChildren<Animator>();

		if (animators == null || animators.Length <= 0 || animators[0] == null)
			yield break;

		// Waits frame by frame for the att state, then for idle, where it clears the IsAtt flag
		// set in CreateHeroModel.
		while (true)
		{
			AnimatorStateInfo state = animators[0].GetCurrentAnimatorStateInfo(0);

			if (state.IsName("att"))
			{
				break;
			}
			yield return null;
		}

		while (true)
		{
			AnimatorStateInfo state = animators[0].GetCurrentAnimatorStateInfo(0);

			if (state.IsName("idle"))
			{
				animators[0].SetBool("IsAtt", false);
				break;
			}
			yield return null;
		}

		if (_effect2 != null)
		{
			_effect2.SetActive(true);
			ChangeSortingOrder(_effect2, 505);
		}

		if (_infoPanel != null)
			_infoPanel.gameObject.SetActive(true);
	}

	/// <summary>
	/// Builds the model from the slot's army info: the unit info name gives the prefab name_p and
	/// the controller name.controller; any missing piece returns before a model exists.
	/// </summary>
	public void CreateHeroModel()
	{
		if (_heroSlot == null || _heroSlot.IsEmpty()  || _heroSlot.SlotArmyInfo == null || _modelRoot == null)
			return ;

		UnitInfo info = DbManager.Instance._data_unitInfo.GetUnitInfo(_heroSlot.SlotArmyInfo.model);
		if (info == null)
			return ;

		string prefab = info.name + "_p";
		string controller = info.name + ".controller";

		GameObject op = BundleManager.Inst.Load(prefab, typeof(GameObject)) as GameObject;
		if (op == null)
			return ;

		GameObject mo = GameObject.Instantiate(op) as GameObject;
		if (mo == null)
			return ;

		ChangeLayersRecursively(mo.transform, "GUI");

		mo.transform.parent = _modelRoot.transform;
		mo.transform.localScale = mo.transform.localScale * 0.25f;
		mo.transform.localRotation = new Quaternion(0, 0, 0, 0);
		mo.transform.localPosition = Vector3.zero;

		mo.AddComponent<HeroSummonEffectUnitModel>();

		UnitShader shader = mo.AddComponent<UnitShader>();
		shader.SetShader("Custom/UnitSpecularAnimRimLightNoShadow");


		shader.SetColor("_RimColor", new Color( 0.345f, 0.345f, 0.345f, 1.0f ));
		shader.SetFloat("_ColorWeight", 1.5f);
		shader.SetFloat("_Thickness1", 0.5f);
		shader.SetFloat("_Specular", 2.0f);

		float posZ = 0.0f;

		if (SceneManager.Instance.CurrSceneType == eScene.Conquest)	// 정복전에서 모델이 깨짐
			posZ = -1000.0f;
		else
			posZ = -10.0f;

		// Global shader vector, so every material reading _MainCamPos sees the new value.
		Shader.SetGlobalVector("_MainCamPos", new Vector3(200, 0, posZ));

		Animator modelAnim = mo.GetComponent<Animator>();
		if (modelAnim != null)
		{
			modelAnim.runtimeAnimatorController = BundleManager.Inst.Load(controller, typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
			modelAnim.SetBool("IsAtt", true);
		}

		// 507 keeps the model drawn above the effects at 505.
		ChangeSortingOrder(mo, 507);

		// Tweens _modelRoot, the parent, not the spawned model itself.
		_modelAni.Play(_modelRoot);
	}

	public void OnClick_Ok()
	{
		// Both close paths, the button and the tutorial check in Update, run through here, so the
		// pause flag is reset whichever one closes the dialog.
		ns.Single<GameInfo>.Instance.ItemSummon.PauseHeroSummonEffect = false;
		UnitShader.ClearMaterialList();

		UIManager.Instance.ClosePopup(this);
	}

	/// <summary>
	/// A 0.2 s real-time intro tween: slides from x -500 to 0, turns from 180 to -225 degrees, and
	/// shrinks from three times the stored scale down to it.
	/// </summary>
	class SummonModelAni
	{
		GameObject _model;
		float _startTime;
		float _endTime;
		bool _play;
		bool _done;
		Vector3 _scale = Vector3.one;

		public SummonModelAni()
		{
		}

		public void Clear()
		{
			_model = null;
			_scale = Vector3.one;
			_startTime = 0.0f;
			_endTime = 0.0f;
			_play = false;
			_done = false;
		}

		public void Play(GameObject model)
		{
			if (model == null)
				return;

			_model = model;
			_scale = model.transform.localScale;
			_startTime = Time.realtimeSinceStartup;
			_endTime = _startTime + 0.2f;
			_play = true;
			_done = false;
		}

		/// <summary>
		/// The frame that passes _endTime marks done yet still applies the t = 1 pose; at t = 0.5
		/// the root sits at x -250 with twice its stored scale.
		/// </summary>
		public void Update()
		{
			if (_model == null || _play == false || _done == true)
				return;

			float realtime = Time.realtimeSinceStartup;

			float timeGap = (_endTime - _startTime);
			if (realtime >= _endTime || timeGap <= 0.0f)
			{
				if (_model != null)
					_model.transform.localScale = _scale;

				_play = false;
				_done = true;
			}

			float elapsedTime = Mathf.Clamp((realtime - _startTime), 0.0f, timeGap);
			float t = Mathf.Clamp(elapsedTime / timeGap, 0.0f, 1.0f);


			Vector3 pos = _model.transform.localPosition;
			pos.x = Mathf.Lerp(-500f, 0f, t);
			_model.transform.localPosition = pos;

			float angle = Mathf.Lerp(180f, -225f, t);
			_model.transform.rotation = Quaternion.Euler(0f, angle, 0f);

			Vector3 scale;
			scale.x = _scale.x * Mathf.Lerp(3f, 1f, t);
			scale.y = _scale.y * Mathf.Lerp(3f, 1f, t);
			scale.z = _scale.z * Mathf.Lerp(3f, 1f, t);

			_model.transform.localScale = scale;
		}
	}
}
