using UnityEngine;

/// <summary>
/// A shot from a unit or a tower. Init wires the controller and the state manager, which at once
/// goes FIRE then FLY; FLY moves it by _launchtype and asks CheckCollision each frame, HIT ends it.
/// </summary>
public class Projectile : BattleObject
{
	const float HIT_DISTANCE = 0.5f;		// near enough to the target point (x and z) to count as a hit

	public float _speed;

	[HideInInspector] public int _index;
	[HideInInspector] public InitData_Projectile _prjInitData;
	[HideInInspector] public LaunchType _launchtype;
	[HideInInspector] public GameObject _projectileModelObj;
	[HideInInspector] public Vector3 _targetPos;
	[HideInInspector] public ProjectileController _controller;

	protected ProjectileStateManager _stateMgr;
	BattleObject _owner;
	BattleObject _target;

	public virtual void Init(int index, BattleObject owner, BattleObject targetBO, InitData_BattleObject initData)
	{
		cachedTransform = transform;
		_index = index;
		_owner = owner;
		_target = targetBO;
		_prjInitData = initData as InitData_Projectile;
		_launchtype = _prjInitData._launchType;

		// The model shows once the projectile flies.
		if (_prjInitData._prjModelPrefab != null)
		{
			_projectileModelObj = Instantiate(_prjInitData._prjModelPrefab);
			_projectileModelObj.transform.parent = cachedTransform;
			_projectileModelObj.transform.localPosition = Vector3.zero;
			_projectileModelObj.SetActive(false);
		}

		SetTargetPos(targetBO);
		SetLookAt();

		_controller = GetComponent<ProjectileController>();
		if (_controller == null)
			_controller = gameObject.AddComponent<ProjectileController>();
		_controller.Init(this);

		_stateMgr = GetComponent<ProjectileStateManager>();
		if (_stateMgr == null)
			_stateMgr = gameObject.AddComponent<ProjectileStateManager>();
		_stateMgr.Init(this);
	}

	public virtual void SetTargetPos(BattleObject targetBO)
	{
		if (targetBO != null)
			_targetPos = targetBO.cachedTransform.position;
	}

	public virtual void SetLookAt()
	{
		cachedTransform.LookAt(_targetPos);
	}

	public virtual bool CheckCollision()
	{
		Vector3 pos = cachedTransform.position;
		Vector2 toTarget = new Vector2(_targetPos.x - pos.x, _targetPos.z - pos.z);
		return toTarget.magnitude <= Mathf.Max(HIT_DISTANCE, _speed * Time.deltaTime);
	}

	public BattleObject GetOwner()
	{
		return _owner;
	}

	public BattleObject GetTarget()
	{
		return _target;
	}

	/// <summary>
	/// Plays the owner unit's hit effect where the projectile is.
	/// </summary>
	public void PlayHitEffect()
	{
		Unit ownerUnit = _owner as Unit;
		if (ownerUnit == null || string.IsNullOrEmpty(ownerUnit._unitInfo.fx_fd_Hit_id))
			return;

		FxManager.Inst.StartCoroutine(FxManager.Inst.PlayEffect(ownerUnit._unitInfo.fx_fd_Hit_id, GetInstanceID(), cachedTransform.position));
	}

	/// <summary>
	/// The object goes at the end of the frame, so owner and target stay readable until then.
	/// </summary>
	public void DestroyProjectile()
	{
		Destroy(gameObject);
	}
}
