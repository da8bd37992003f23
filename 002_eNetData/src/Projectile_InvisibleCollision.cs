/*
 * Projectile with no real target that damages every enemy its box passes over. Init takes the
 * owner's enemy units, turns the tile-based fly distance and box width into world units, and
 * derives _flyTime from speed. SetTargetPos aims far along the owner's facing, so the fly state
 * ends the projectile by time. CheckCollision tests boxes against each enemy, applies at most one
 * new hit per call and remembers hit units so none is hit twice.
 */
using UnityEngine;
using System.Collections.Generic;

public enum Proj_Inv_Col_FlyType
{
	LINEAR,				//러브돌 효과
	TURN_AROUND,		//프레드 효과
}

//타일을 기준으로 설정되는 투사체임 : BoxSize줬다는 것만으로 이미 BC사이즈는 정해진거나 마찬가지
public class Projectile_InvisibleCollision : Projectile {
	public Proj_Inv_Col_FlyType	_flyType;
    [HideInInspector]
    public Vector3 _colBoxSize = new Vector3(2 * 1, 2, 2 * 1); //타일 1개당 2
    [HideInInspector]
    public float _flyTime;

	List<Unit> _targetUnitList;
    protected List<Unit> _hitUnitList;

    [Tooltip("collision size(in tile count)")]
    public int _col_size = 1;

    [Tooltip("fly distance (in tile count)")]
    public int _fly_grid = 1;
	public	float	_flyStartTime = 2.5f;		//프레드 효과
	public	float	_rotationSpeed = 20.0f;		//프레드 효과

    public override void Init(int index, BattleObject owner, BattleObject targetBO, InitData_BattleObject initData)
    {
        base.Init(index, owner, targetBO, initData);

        this._targetUnitList = new List<Unit>();
        NSDebug.Assert(owner is Unit, string.Empty);   
		this._targetUnitList = GameManager.Instance.GetEnemyUnits(owner as Unit);
        this._hitUnitList = new List<Unit>();

        if (_speed > 0)
        {
            // Flight time is distance over speed: with _fly_grid 3, a ratio of 2 and _speed 4, the
            // flight lasts 3·2/4 = 1.5 s. A zero or negative speed leaves _flyTime unchanged.
            _flyTime = _fly_grid * BattleCommonDefine.TILE_GRID_TO_POS_RATIO / _speed;
        }

        // Only the width follows _col_size; the depth keeps its default z of 2.
        _colBoxSize.x = _col_size * BattleCommonDefine.TILE_GRID_TO_POS_RATIO;
    }

	//지속이기 때문에 날라가는 방향으로 맵밖으로 충분히 먼거리를 설정
    public override void SetTargetPos(BattleObject targetBO)
    {
        Vector3 curPos = cachedTransform.position;
        Vector3 forward = GetOwner().cachedTransform.forward;
		// Uses the owner's forward direction, not the projectile's own.
		_targetPos	= curPos + forward * 1000;		
    }
    
    public override void SetLookAt()
    {
        cachedTransform.LookAt(_targetPos); 
    }

    
    public override bool CheckCollision()
    {
        Vector3 curPos   = cachedTransform.localPosition;        
        Vector3 targetPos;
        // Half sizes are used because both boxes are centred on their positions.
        float xOffset = _colBoxSize.x / 2;
        float zOffset = _colBoxSize.z / 2;
		float	tempOffsetX, tempOffsetZ;
        foreach (Unit unit in _targetUnitList)
        {
            targetPos = unit.cachedTransform.localPosition;
            tempOffsetX	= unit.colBoxSize / 2;
            tempOffsetZ	= unit.colBoxSize / 2;
            
            // On each axis, the spans overlap if the unit's low or high edge lies strictly inside
            // the projectile's span, or if the unit's span covers it. Example: a projectile at x 0
            // with half width 1 spans -1..1. A unit at 1.5 with size 2 spans 0.5..2.5, so its low
            // edge is inside and x overlaps.
            if ((curPos.x - xOffset < targetPos.x - tempOffsetX && targetPos.x - tempOffsetX < curPos.x + xOffset) ||
                (curPos.x - xOffset < targetPos.x + tempOffsetX && targetPos.x + tempOffsetX < curPos.x + xOffset) ||
                (curPos.x - xOffset >= targetPos.x - tempOffsetX && targetPos.x + tempOffsetX >= curPos.x + xOffset))
            {
                if ((curPos.z - zOffset < targetPos.z - tempOffsetZ && targetPos.z - tempOffsetZ < curPos.z + zOffset) ||
                    (curPos.z - zOffset < targetPos.z + tempOffsetZ && targetPos.z + tempOffsetZ < curPos.z + zOffset) ||
                    (curPos.z - zOffset >= targetPos.z - tempOffsetZ && targetPos.z + tempOffsetZ >= curPos.z + zOffset))
                {
                    if (!_hitUnitList.Contains(unit))
                    {
						PlayHitEffect();
                        BattleObject prjOwner = GetOwner();
                        NSDebug.Assert(prjOwner is Unit, string.Empty);
                        Unit owner = prjOwner as Unit;
						unit.Hit(owner.cachedTransform.forward, owner, _prjInitData._targetIsMainTarget, _prjInitData._isMultipleAttack);
                        _hitUnitList.Add(unit);

                        // Returns at the first new hit, so further overlapping units are hit on
                        // later calls.
                        return true;
                    }
                }
            }
        }
        
        return false;        
    }
}
