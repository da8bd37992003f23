/*
 * Serializable map object settings: Id, MapObjPreName, scale and decoration flags, hpMax, a
 * Vector2_Int size, unitType, attack, and buff tower fields.
 */
using UnityEngine;
using System;

[Serializable]
public class MapObjectInfo
{
    public string Id;
    public string MapObjPreName;
    public bool scaleRandom;
    public bool isDecoration;
    public int hpMax;
    public Vector2_Int size;
    public int unitType;
    public int attack;
    public int buffSkillId; //적용할 버프 스킬번호
    public BuffTowerTriggerType triggerType; //버프타워 가동방식
}
