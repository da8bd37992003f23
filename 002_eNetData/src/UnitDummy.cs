using UnityEngine;


/// <summary>
/// [전투 오브젝트] Unit 타일 이동 체크용 더미 유닛 클래스
/// </summary>
public class UnitDummy : UnitBase
{
}
