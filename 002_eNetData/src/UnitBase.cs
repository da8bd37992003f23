using UnityEngine;


/// <summary>
/// [전투 오브젝트] 일반 유닛과 특수 상황에서 컨트롤이 안되는 유닛의 기본 클래스
/// </summary>
public class UnitBase : BattleObject
{
}
