/*
 * A buff object placed on the map, optionally owned by a unit. It applies a skill to units inside
 * a diamond-shaped area around its cell. Init stores the owner and info, builds the optional
 * model, then starts a looping idle effect and a spin coroutine. InRange decides whether a unit is
 * a valid target from the area mask and the skill's ally or enemy faction. As a side effect, it
 * also flashes the area tiles for half a second.
 */
using UnityEngine;
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class BuffObjectInfo
{
    [Description("no_csv")]
    public int index;

    [Description("no_csv")]
    public string name;

    [Description("no_csv")]
    public string nameKor;

    [Description("no_csv")]
    public int applyType;

    [Description("no_csv")]
    public GameObject modelPrefab;

    [Description("no_csv")]
    public int buffSkillId;

    [Description("no_csv")]
    public string _fx_idle;

    [Description("no_csv")]
    public string _fx_end;
}

public class BuffObject : MapItem
{
    /// <summary>
    /// These values are compared with _applyType, which Init copies from the info.
    /// </summary>
    public const int APP_IMMEDIATE = 0;
    public const int APP_EVERY_TURN = 1;
    public const int APP_ON_DESTURCTION = 2;

    public BuffObjectInfo _buffObjectInfo;

    [HideInInspector]
    public GameObject _modelObj;

    /// <summary>
    /// 0: 발동되면 즉시 사라짐
    /// 1: 매턴 상대한테 발동
    /// 2: 이펙트 오브젝트가 없어질 때 상대한테 발동
    /// </summary>
    public int _applyType;

    [HideInInspector]
    public Unit _owner;
    
    public void Init(Unit owner, BuffObjectInfo buffObjectInfo)
    {
        _owner = owner;
        _buffObjectInfo = buffObjectInfo;

        NSDebug.Assert(_buffObjectInfo != null, string.Empty);

        _applyType = buffObjectInfo.applyType;

        if (_buffObjectInfo.modelPrefab != null)
        {
            // The model is optional; without a prefab, only the idle effect and the spin run.
            _modelObj = Instantiate(_buffObjectInfo.modelPrefab);
            _modelObj.transform.parent = cachedTransform;

            _modelObj.transform.localPosition = _buffObjectInfo.modelPrefab.transform.position;
            _modelObj.transform.localScale = _buffObjectInfo.modelPrefab.transform.localScale; ;
            _modelObj.SetActive(true);
        }

        Fx_Args fxArg = new Fx_Args();
        fxArg._loop = true;
        StartCoroutine(PlayEffect(_buffObjectInfo._fx_idle, true, false, fxArg));

        StartCoroutine(PlayUpdate());
    }

    private IEnumerator PlayUpdate()
    {
        Vector3 newRot = new Vector3(0f, 0f, 0f);

        while (gameObject.activeSelf)
        {
            newRot.y += (Time.deltaTime * _rotationSpeed);
            cachedTransform.localRotation = Quaternion.Euler(newRot);
            
            yield return null;
        }
    }

    /// <summary>
    /// In the 7 by 7 mask, 1 marks a cell in range. The 1s form a diamond around a 0 in the centre,
    /// so the object's own cell is left out.
    /// </summary>
    internal static int[][] GetRangeArray()
    {
        int[][] array = null;

        array = new int[][]
        {
            new int[] { 0, 0, 0, 1, 0, 0, 0 },
            new int[] { 0, 0, 1, 1, 1, 0, 0 },
            new int[] { 0, 1, 1, 1, 1, 1, 0 },
            new int[] { 1, 1, 1, 0, 1, 1, 1 },
            new int[] { 0, 1, 1, 1, 1, 1, 0 },
            new int[] { 0, 0, 1, 1, 1, 0, 0 },
            new int[] { 0, 0, 0, 1, 0, 0, 0 }
        };

        return array;
    }

    /// <summary>
    /// This returns false when _owner is null, because the faction test needs an owner. Example: an
    /// enemy-owned object with a non-ally skill gives true for a unit whose GetIsEnemy differs from
    /// the owner's.
    /// </summary>
    public bool InRange(Unit unit)
    {
        Vector2 unitGridPos = unit.gridPosition;

        bool isSkillApplyTarget = false;

        List<List<Tile>> map = GameManager.Instance.map;
        Tile unitTile = map[(int)unitGridPos.x][(int)unitGridPos.y];

        int[][] array = GetRangeArray();

        List<Tile> tiles = TileHighlight.FindHighlight(_gridPosition, array, array.Length);

        // Each call starts the highlight coroutine, including calls that are only checks, such as
        // those from MapItemManager.InRangeOfMapItem.
        StartCoroutine(_ShowRangeTiles(tiles));

        if (tiles.Contains(unitTile))
        {
            if (_owner != null)
            {
                SkillInfo skillInfo = DbManager.Instance._data_skill.GetData(_buffObjectInfo.buffSkillId);

                NSDebug.Assert(skillInfo != null, string.Empty);

                // An ally skill matches units on the owner's side, and any other skill matches
                // units on the opposite side.
                if (skillInfo.IsForAlly() && unit.GetIsEnemy() == _owner.GetIsEnemy() ||
                    !skillInfo.IsForAlly() && unit.GetIsEnemy() != _owner.GetIsEnemy())
                {
                    isSkillApplyTarget = true;
                }
            }
        }

        return isSkillApplyTarget;
    }

    private IEnumerator _ShowRangeTiles(List<Tile> tiles)
    {
        foreach (Tile tile in tiles)
        {
            tile.ShowAttackSp(true, false);
        }

        // The tiles are cleared after 0.5 seconds whatever the result, so overlapping calls can
        // clear each other's highlight early.
        yield return new WaitForSeconds(0.5f);

        foreach (Tile tile in tiles)
        {
            tile.ShowAttackSp(false, false);
        }
    }
    
}
