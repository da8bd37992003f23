/*
 * Sets up a tower that can fire projectiles at units, and stores its attack value in a vars object
 * that is created through the CreateVars override. Init reads the attack value from the map object
 * info and loads the projectile prefabs. A caller first checks InAttackRange, then calls Attack,
 * which highlights tiles, waits, plays a sound and spawns a projectile. The _isDoingAttack flag
 * blocks a new attack until OnAttackFinished clears it.
 */
using System.Collections;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Security.Permissions;
using Random = UnityEngine.Random;

[Serializable]
public class AttackableObjVars : DestructibleObjVars
{
    private int _attack;

    public int attack
    {
        get
        {
            return _attack;
        }
        set
        {
            _attack = value;
        }
    }
}

public class AttackableObject : RangeTowerObject
{
    private GameObject _prjModelPrefab;
    private GameObject _prjPrefab;
    public bool _isDoingAttack;

    public AttackableObjVars vars_attObj
    {
        get
        {
            // The cast gives null if _vars was not made by CreateVars below, so the attack setter
            // in Init depends on the base class creating the vars that way.
            return _vars as AttackableObjVars;
        }
    }

    public override void Init(MapObjectSetInfo info, MapObjectInfo moInfo, Vector3 tilePos, int sx, int sy)
    {
        base.Init(info, moInfo, tilePos, sx, sy);
        // The cast assumes the set info is an AttackableObjectInfo; any other type makes the cast
        // null and the member access throws.
        vars_attObj.attack = (info as AttackableObjectInfo)._attack;

        //Set Projectile
        _prjModelPrefab = BundleManager.Inst.Load("bd_model_unit.unity3d", "Unit_Eu_013_arrow", typeof(GameObject)) as GameObject;
        _prjPrefab = Resources.Load("Prefabs/Common/Projectile/Projectile", typeof(GameObject)) as GameObject;

        _isDoingAttack = false;
    }

    protected override void CreateVars()
    {
        _vars = new AttackableObjVars();
    }

    public bool InAttackRange( Tile targetTile)
    {
        int[][] array = null;
        List<Tile> tiles = null;

        // The range mask is centred on the grid cell of the attack position object, not on this
        // tower's own cell.
        array = GetRangeArray();
        MapObject posObj = GetAttackPositionObject();
        tiles = TileHighlight.FindHighlight(posObj.gridPosition, array, array.Length);

        if (tiles.Contains(targetTile))
        {
            return true;
        }
        return false;
    }

	public void Attack(Unit target)
    {
        if (_isDoingAttack)
            return;

        _isDoingAttack = true;
        // The flag is set before the coroutine starts, so a second Attack in the same frame
        // returns early; nothing in _Attack clears it again.
        StartCoroutine(_Attack(target));
	}

    private IEnumerator _Attack(Unit target) 
    {
        MapObject attackPosObj = GetAttackPositionObject();
        GameManager.Instance.ShowAttackTiles(true, attackPosObj);

        yield return new WaitForSeconds(0.4f);

        GameManager.Instance.removeTileHighlights();


        SoundManager.Instance.PlayEffectSound("crossbowAtt", false);

        // The projectile is spawned only after the 0.4 second tile highlight, so the hit is
        // delayed by at least that long after Attack.
        InstantiateProjectile(target);
    }

    private void InstantiateProjectile(Unit target) 
    {
        GameObject prjObj = null;
        Projectile prj = null;

        prjObj = Instantiate(_prjPrefab) as GameObject;
        prj = prjObj.GetComponent<Projectile>();

        MapObject attackPosObj = GetAttackPositionObject();
        Vector3 attPos = attackPosObj.cachedTransform.position;
        Vector3 targetPos = target.cachedTransform.position;

        Vector2 attPos2 = new Vector2(attPos.x, attPos.z);
        Vector2 targetPos2 = new Vector2(targetPos.x, targetPos.z);
        // Only the X and Z axes are used, so the tower turns on the horizontal plane only; a
        // target straight above or below gives a zero vector.
        Vector2 dirToTarget = targetPos2 - attPos2;

        attackPosObj.cachedTransform.rotation = Quaternion.LookRotation(new Vector3(dirToTarget.x, 0f, dirToTarget.y));

        Vector3 defaultPos = attackPosObj.cachedTransform.position + new Vector3(0f, 5.16f, 0f);
        
        prj.Init(0, attackPosObj, target, new InitData_Projectile(LaunchType.Direct, _prjModelPrefab, defaultPos, true, false));

        // The position is set again after Init, so the spawn point is defaultPos whatever Init
        // does to the transform.
        prj.cachedTransform.position = defaultPos;
    }

    public MapObject GetAttackPositionObject()
    {
        // This requires at least one child map object; an empty list throws here, and every attack
        // path goes through this method.
        return _childMapObjList[0];
    }

    public void OnAttackFinished() 
    {
        _isDoingAttack = false;
    }
}
