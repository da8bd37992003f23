/*
 * Plays a hero grade-up reveal. Open stores the old and new hero slots and the success flag, then
 * OnOpen instantiates two effect prefabs and starts the RunFX coroutine. RunFX shows the first
 * effect and spawns the new hero's model under _modelRoot. It waits for the model's animator to
 * pass through the att state and back to idle, then shows the second effect, the info panel and
 * the grade stars one by one. OnUpdate drives the nested GradeModelAni and GradeAni tweens each
 * frame, and OnRefreshUI fills in the name, the battle score or failure message, and the star
 * sprites.
 */
using UnityEngine;
using System.Collections;

public class HeroGradeUpEffectUI : wUIDialog
{
	public GameObject _modelRoot;
	public GameObject _effectRoot;
	public UIPanel _infoPanel;
	public UILabel _heroName;
	public UILabel _message;
	public GameObject _messageRoot;
	public UISprite[] _grade;

	/// <summary>
	/// Instances of the two effect prefabs, parented under _effectRoot and kept hidden until RunFX
	/// turns them on; which prefab the second one comes from depends on _isSuccessNextGradeUp.
	/// </summary>
	GameObject _effect1;
	GameObject _effect2;

	HeroSlot _oldHeroSlot;
	HeroSlot _newHeroSlot;

	GradeModelAni _modelAni = new GradeModelAni();
	/// <summary>
	/// Filled by RunFX only after the model animation reaches idle; until then it is empty, so
	/// OnUpdate skips the star step.
	/// </summary>
	System.Collections.Generic.List<GradeAni> _gradeStars = new System.Collections.Generic.List<GradeAni>();
	/// <summary>
	/// Set once every star reports done, which stops OnUpdate from stepping the stars; Clear resets
	/// it.
	/// </summary>
	bool _gradeAnimationDone = false;
	/// <summary>
	/// Clear does not reset this; Open assigns it before calling Open(), and that order matters
	/// because OnOpen reads it through getEffectPrefab2Name.
	/// </summary>
	bool _isSuccessNextGradeUp = false;

	public HeroGradeUpEffectUI()
		: base(eUI.HeroGradeUpEffect)
	{
	}

	/// <summary>
	/// Resets per-showing state and hides every grade sprite, so each star stays hidden until its
	/// GradeAni.Play activates it.
	/// </summary>
	void Clear()
	{
		_oldHeroSlot = null;
		_newHeroSlot = null;
		_modelAni.Clear();

		_gradeStars.Clear();
		_gradeAnimationDone = false;

		if (_heroName != null)
			_heroName.text = string.Empty;
		if (_message != null)
			_message.text = string.Empty;
		if (_messageRoot != null)
			_messageRoot.SetActive(false);

		if(_grade != null)
			for(int i = 0; i < _grade.Length; ++i)
				if(_grade[i] != null)
					_grade[i].gameObject.SetActive(false);
	}

	/// <summary>
	/// Clear runs first, so a rejected call still leaves the dialog blank; if either slot is null
	/// or empty the dialog is not opened at all.
	/// </summary>
	public void Open(HeroSlot oldHero, HeroSlot newHero, bool isSuccessNextGradeUp)
	{
		Clear();

		if (oldHero == null || oldHero.IsEmpty() || newHero == null || newHero.IsEmpty())
			return;

		_oldHeroSlot = oldHero;
		_newHeroSlot = newHero;

		this._isSuccessNextGradeUp = isSuccessNextGradeUp;

		Open();
	}

	/// <summary>
	/// Each call instantiates fresh effect instances and restarts RunFX; the info panel is hidden
	/// here and only shown by RunFX after the model animation.
	/// </summary>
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

		GameObject prefab2 = BundleManager.Inst.Load("bd_effect.unity3d", getEffectPrefab2Name(), typeof(GameObject)) as GameObject;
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

	string getEffectPrefab2Name()
	{
		return _isSuccessNextGradeUp ? "unit_hero_awakening02" : "unit_hero_awakening03";
	}

	/// <summary>
	/// Runs only while visible. The model tween steps every frame; stars are stepped only while
	/// they are playing, and the done scan stops at the first unfinished star.
	/// </summary>
	public override void OnUpdate()
	{
		if (IsVisible == false)
			return;

		_modelAni.Update();

		if (_gradeAnimationDone == false && _gradeStars.Count > 0)
		{
			foreach(GradeAni ani in _gradeStars)
				if (ani.IsPlay() == true)
					ani.Run();

			bool allDone = true;
			foreach (GradeAni ani in _gradeStars)
			{
				if (ani.IsDone() == false)
				{
					allDone = false;
					break;
				}
			}
			if (allDone == true)
				_gradeAnimationDone = true;
		}
	}

	/// <summary>
	/// Returns without touching the labels if either slot is missing, leaving whatever Clear set.
	/// </summary>
	public override void OnRefreshUI()
	{
		base.OnRefreshUI();

		if (_oldHeroSlot == null || _oldHeroSlot.IsEmpty() || _newHeroSlot == null || _newHeroSlot.IsEmpty())
			return;

		if (_heroName != null)
		{
			_heroName.text = StringUtil.GetString("HeroGradeUp_GradeFormat", _newHeroSlot.HeroName, StringUtil.NumberText(_newHeroSlot.Grade));
		}

		// On success the score message appears only if the score rose, e.g. from 1200 to 1350; an
		// equal or lower score leaves the message root hidden.
		if (_isSuccessNextGradeUp == true)
		{
			int oldCombatScore = _oldHeroSlot.BattleScore;
			int newCombatScore = _newHeroSlot.BattleScore;

			if (newCombatScore > oldCombatScore)
			{
				if (_message != null)
				{
					_message.text = StringUtil.GetString("HeroGradeUp_BattleScoreFormat", StringUtil.NumberText(oldCombatScore), StringUtil.NumberText(newCombatScore));
				}

				if (_messageRoot != null)
					_messageRoot.SetActive(true);
			}

		}
		else // 승급 실패
		{
			_messageRoot.SetActive(true);
			_message.text = StringUtil.GetString("Hero_Enchant_UP_Fail_MSG");
		}

		if (_grade != null)
		{
			// Sprites with an index below the new grade get one sprite name and the rest get the
			// other; with grade 3 and five sprites, indices 0 to 2 get pop_img_011 and 3 to 4 get
			// pop_img_010.
			int grade = _newHeroSlot.Grade;

			for (int i = 0; i < _grade.Length; i++)
			{
				if (_grade[i] != null)
					_grade[i].spriteName = (i < grade ? "pop_img_011" : "pop_img_010");
			}
		}
	}

	/// <summary>
	/// Sets the sorting order on the object's own renderer and on every renderer beneath it;
	/// GetComponentsInChildren also returns the object's own renderer.
	/// </summary>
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

	/// <summary>
	/// Moves the whole hierarchy to the named layer by recursing into every child transform.
	/// </summary>
	private void ChangeLayersRecursively(Transform t, string name)
	{
		t.gameObject.layer = LayerMask.NameToLayer(name);
		foreach (Transform child in t)
		{
			child.gameObject.layer = LayerMask.NameToLayer(name);
			ChangeLayersRecursively(child, name);
		}
	}

	/// <summary>
	/// Order of the reveal: first effect and sound, a 0.4 s wait, then the model.
	/// </summary>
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

		// Uses the first Animator found under this dialog; if there is none, the coroutine ends
		// here, so the second effect, the info panel and the stars are never shown.
		Animator[] animators = GetComponentsInChildren<Animator>();

		if (animators == null || animators.Length <= 0 || animators[0] == null)
			yield break;

		// Polls once per frame until the animator enters att, then until it returns to idle, where
		// the IsAtt flag set in CreateHeroModel is cleared.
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


		if (_grade != null)
		{
			for (int i = 0; i < _grade.Length; i++)
			{
				if (_grade[i] != null)
				{
					// Each star starts at three times its size; GradeAni.Run shrinks it back to 1.
					_grade[i].transform.localScale = new Vector3(3, 3, 3);
					_gradeStars.Add(new GradeAni(_grade[i]));
				}
			}


			// Stars start 0.1 s apart, each with a 0.1 s shrink measured on realtimeSinceStartup,
			// while the gaps between starts use WaitForSeconds, which follows scaled time.
			for (int i = 0; i < _gradeStars.Count; i++)
			{
				float curTime = Time.realtimeSinceStartup;
				_gradeStars[i].Play(curTime, curTime + 0.1f);
				yield return new WaitForSeconds(0.1f);
			}
		}
	}

	/// <summary>
	/// Needs both slots, their army info and _modelRoot. The model is built from the new slot's
	/// army info through its unit info name, loading name_p as the prefab and name.controller as
	/// the animator controller.
	/// </summary>
	public void CreateHeroModel()
	{
		if (_oldHeroSlot == null || _oldHeroSlot.IsEmpty() || _oldHeroSlot.SlotArmyInfo == null ||
			_newHeroSlot == null || _newHeroSlot.IsEmpty() || _newHeroSlot.SlotArmyInfo == null ||
			_modelRoot == null)
		{
			return;
		}

		UnitInfo info = DbManager.Instance._data_unitInfo.GetUnitInfo(_newHeroSlot.SlotArmyInfo.model);
		if (info == null)
			return;

		string prefab = info.name + "_p";
		string controller = info.name + ".controller";

		GameObject op = BundleManager.Inst.Load(prefab, typeof(GameObject)) as GameObject;
		if (op == null)
			return;

		GameObject mo = GameObject.Instantiate(op) as GameObject;
		if (mo == null)
			return;

		ChangeLayersRecursively(mo.transform, "GUI");

		mo.transform.parent = _modelRoot.transform;
		// Shrinks the prefab's own scale to a quarter for display on the GUI layer.
		mo.transform.localScale = mo.transform.localScale * 0.25f;
		mo.transform.localRotation = new Quaternion(0, 0, 0, 0);
		mo.transform.localPosition = Vector3.zero;

		mo.AddComponent<HeroGradeUpEffectUnitModel>();

		UnitShader shader = mo.AddComponent<UnitShader>();
		shader.SetShader("Custom/UnitSpecularAnimRimLightNoShadow");


		shader.SetColor("_RimColor", new Color(0.345f, 0.345f, 0.345f, 1.0f));
		shader.SetFloat("_ColorWeight", 1.5f);
		shader.SetFloat("_Thickness1", 0.5f);
		shader.SetFloat("_Specular", 2.0f);

		float posZ = 0.0f;

		if (SceneManager.Instance.CurrSceneType == eScene.Conquest)	// 정복전에서 모델이 깨짐
			posZ = -1000.0f;
		else
			posZ = -10.0f;

		// This is a global shader vector, so it changes every material that reads _MainCamPos, not
		// just this model.
		Shader.SetGlobalVector("_MainCamPos", new Vector3(200, 0, posZ));

		Animator modelAnim = mo.GetComponent<Animator>();
		if (modelAnim != null)
		{
			modelAnim.runtimeAnimatorController = BundleManager.Inst.Load(controller, typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
			// RunFX depends on this flag: it polls for the att state and clears IsAtt once idle is
			// reached.
			modelAnim.SetBool("IsAtt", true);
		}

		// Order 507 draws the model above both effects, which use 505.
		ChangeSortingOrder(mo, 507);

		// The tween animates _modelRoot, the parent, rather than the spawned model, so anything
		// else under that root moves with it.
		_modelAni.Play(_modelRoot);
	}

	public void OnClick_Ok()
	{
		UnitShader.ClearMaterialList();

		UIManager.Instance.ClosePopup(this);
	}

	/// <summary>
	/// Intro tween over 0.2 s of real time: the target slides in from x -500 to 0, turns around Y
	/// from 180 to -225 degrees, and shrinks from three times its starting scale to that scale.
	/// </summary>
	class GradeModelAni
	{
		GameObject _model;
		float _startTime;
		float _endTime;
		bool _play;
		bool _done;
		Vector3 _scale = Vector3.one;

		public GradeModelAni()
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

		/// <summary>
		/// Captures the target's current scale as the end scale, so the scale must already be final
		/// when Play is called.
		/// </summary>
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
		/// On the frame past the end it marks done but still applies the t = 1 pose: x 0, angle
		/// -225, stored scale. Halfway through, t = 0.5 gives x -250, angle -22.5 and twice the
		/// stored scale.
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

			// Clamping keeps t between 0 and 1 even when a frame lands after _endTime.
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

	// 승급 애니메이션 정보

	class GradeAni
	{
		public UISprite _sprite = null;
		public float _startTime = 0;
		public float _endTime = 0;
		bool _play = false;
		bool _done = false;

		public GradeAni(UISprite s)
		{
			_sprite = s;
			_startTime = 0;
			_endTime = 0;
			_play = false;
			_done = false;
		}

		public bool IsDone()
		{
			return _done;
		}

		public bool IsPlay()
		{
			return _play;
		}

		public void Play(float st, float et)
		{
			if (_sprite == null)
				return;

			_startTime = st;
			_endTime = et;
			_play = true;
			_done = false;
			_sprite.gameObject.SetActive(true);
		}

		/// <summary>
		/// Sets an absolute scale rather than one relative to the sprite's own, e.g. t = 0.5 gives
		/// 2 on every axis; the last frame ends at 1.
		/// </summary>
		public void Run()
		{
			if (_done == true || _play == false || _sprite == null)
				return;


			float realtime = Time.realtimeSinceStartup;
			float timeGap = (_endTime - _startTime);
			if (realtime >= _endTime || timeGap <= 0.0f)
			{
				_sprite.transform.localScale = new Vector3(1, 1, 1);
				_play = false;
				_done = true;
			}

			float elapsedTime = Mathf.Clamp((realtime - _startTime), 0.0f, timeGap);
			float t = Mathf.Clamp(elapsedTime / timeGap, 0.0f, 1.0f);

			Vector3 scale = _sprite.transform.localScale;

			scale.x = Mathf.Lerp(3,1f,t);
			scale.y = Mathf.Lerp(3, 1f, t);
			scale.z = Mathf.Lerp(3, 1f, t);

			_sprite.transform.localScale = scale;
		}
	}
}
