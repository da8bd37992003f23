/*
 * ProjectileAnimation is an empty component. InitData_Projectile extends InitData_BattleObject
 * with a projectile's launch type, model prefab, fire position and targeting flags.
 */
using UnityEngine;
using System.Collections;
using Translate_TweenAction = System.Func<UnityEngine.Transform, UnityEngine.Vector3, UnityEngine.Vector3, float, UnityEngine.Transform, System.Collections.IEnumerator>;
using Predicate = System.Func<bool>;
using Action = System.Action;

public class ProjectileAnimation : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}

public class InitData_Projectile : InitData_BattleObject
{
	public LaunchType _launchType;
	public GameObject _prjModelPrefab;
	public bool _targetIsMainTarget;

	public bool _isMultipleAttack;

    public Vector3 _firePos;
	public float _highAnglePrj_speed ;
	public float _highAnglePrj_angle;

	public bool _doDamage;

	public InitData_Projectile(LaunchType launchType, GameObject prjModelPrefab, Vector3 firePos, bool targetIsMainTarget = true, bool isMultipleAttack = false)
	{
		_launchType = launchType;
		_prjModelPrefab = prjModelPrefab;
		_targetIsMainTarget = targetIsMainTarget;
		_isMultipleAttack = isMultipleAttack;

		_firePos = firePos;

		// Fixed defaults that the constructor does not take: _highAnglePrj_speed 4.0,
		// _highAnglePrj_angle 1.5 and _doDamage true. Because the fields are public, callers
		// change them after construction.
		_highAnglePrj_speed = 4.0f;
		_highAnglePrj_angle = 1.5f;

		_doDamage = true;

	}
}
