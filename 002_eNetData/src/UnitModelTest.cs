/*
 * Sets up a test scene for unit models. Awake gathers every UnitDummy under a base object. A
 * coroutine then loads the bundles and starts effects and sound. For each unit it applies the
 * battle scale, attaches a generic animation component configured from the unit table, and assigns
 * the animator controller from the bundles.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// Unit 모델을 테스트하기 위한 씬을 구성하기 위한 장치.
/// </summary>
public class UnitModelTest : MonoBehaviour
{
	public List<UnitDummy> unitList;
	public GameObject _baseUnitListObj = null;
	public float _gameSpeed = 1.5f;

	void Awake()
	{
		UnitDummy[] units = _baseUnitListObj.GetComponentsInChildren<UnitDummy>();
		// Appends to whatever unitList already holds.
		this.unitList.AddRange(units);

		this.StartCoroutine(this.Init());
	}

	IEnumerator Init()
	{
		// A value of 1.5 makes the game run one and a half times as fast as real time.
		Time.timeScale = this._gameSpeed;

		BundleManager.Inst.Init(string.Empty);
		// Polls once per frame, because the unit table and the controllers are loaded from the
		// bundles afterwards.
		while (!BundleManager.Inst._bundleLoader._allBundleLoaded)
		{
			yield return null;
		}

		EffectManager.Instance.Init();
		SoundManager.Instance.Reload_SoundData(true);
		SoundManager.Instance.SetEffectVolume(1f);


		Animator animator = null;
		string modelName = string.Empty;
		GameData_Unit unitTable = BundleManager.Inst.Load("GameData_Unit", typeof(GameData_Unit)) as GameData_Unit;
		UnitInfo unitInfo = null;
		UnitAnimation_Generic unitAnim = null;

		for (int i = 0; i < this.unitList.Count; i++)
		{
			UnitDummy unit = this.unitList[i];

			unit.transform.localScale = new Vector3(
				BattleCommonDefine.UNIT_SCALE,
				BattleCommonDefine.UNIT_SCALE,
				BattleCommonDefine.UNIT_SCALE);

			animator = unit.GetComponentInChildren<Animator>();
			// The model name is the animator object's name with every "_p" removed, then
			// lowercased. For example, "Orc_p" becomes "orc", used for the table lookup and for
			// "orc.controller".
			modelName = animator.gameObject.name.Replace("_p", string.Empty).ToLower();

			// 애니메이션 셋팅 추가
			unitInfo = unitTable.GetUnitInfo(modelName);

			unitAnim = unit.gameObject.AddComponent<UnitAnimation_Generic>();
			unitAnim.Init(unit, unitInfo);

			animator.runtimeAnimatorController = BundleManager.Inst.Load(modelName + ".controller", typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
		}
	}

}
