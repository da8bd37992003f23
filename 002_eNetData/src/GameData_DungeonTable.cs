using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DungeonTableInfo
{
	/////////////////////////////////////////////////////////
	// 스테이지정보
	public int Index;
	public string Name;
	public int NextDungeonTable;
	public int War_Type;
	public int Fortress;
	/////////////////////////////////////////////////////////
	// 입장 조건
	public int Admission_Type;              // 입장 조건시 사용할 재화 타입
	public int Admission_ItemIndex;         // 아이템 일 경우 아이템 고유 번호
	public int Admission_Value;             // 입장금액(스테미너) 또는 조건에 만족하는 최방문 레벨
	public List<int> Limitation_Hero;
	/////////////////////////////////////////////////////////
	// 클리어 조건
	public BattleEndCondition Clear_Mission;
	public int Clear_Value;
	public int Reward_Count;
	public int Reward_Group;
	public int Reward_Gold;                 // 보상으로 획득하는 골드
	public int Reward_Hero_Exp;             // 보상으로 획득하는 캐릭터 경험치
	public int Reward_Account_Exp;
	/////////////////////////////////////////////////////////
	// 보유 GameData_Hero 번호
	public List<Vector2_Int> User_Hero_Gird;
	/////////////////////////////////////////////////////////
	// AI 정보
	public int Round;
	// 1라운드
	public List<int> Hero_ID1;
	public List<Vector2_Int> HeroGrid1;
	// 2라운드
	public List<int> Hero_ID2;
	public List<Vector2_Int> HeroGrid2;
	// 3라운드
	public List<int> Hero_ID3;
	public List<Vector2_Int> HeroGrid3;
	// 타 정보
	public int Day_Clear_Count;             // 하루 클리어 제한 수
	//---------------------------------- 2nd Dungeon Stage display 
	public int Map_Num;                     //맵 번호
	public string Senario;                  //시나리오
	public string Info;                     //설명 문구
	public List<int> DungeonPosition;       //던젼맵 안에서 현재 스테이지 위치
	public string DungeonIcon;             //던젼 아이콘
	public string DungeonIconName;         //던젼 아이콘 이름
	public int Limitation_PlayerLevel;      // 레벨제한 
	public int Boss;                        //보스여부
	public int representative_Hero;         //대표 캐릭터
	public string representative_Item;      //대표 아이템
	public int Bos_Hero;
	public int Sub_Mission;                 // 서브 미션 타입.
	public int Sub_Value;                   // 서브 미션 클리어 조건 값.
	public int Sub_Reward_Count;            // 서브 미션 보상 수량.
	public int Sub_Reward_Type;             // 서브 미션 보상 타입.
	public int Sub_Reward_Index;            // 서브 미션 보상 인덱스. 아이템 일 경우 종류.
	public int Sub_Reward_Value;            // 서브 미션 보상 값.
	public int FightingPower;               // 권장 전투력. 정수형(Int), 단위 만.
	public int Clear_Ticket_Use;
}

public class GameData_DungeonTable : GameData
{
	public DungeonTableInfo[] _dataList;

	/// <summary>
	/// Linear scan; index 0 or below returns null without searching.
	/// </summary>
	public DungeonTableInfo GetDungeonInfo(int index)
	{
        if(0 < index)
        {
            foreach(DungeonTableInfo dungeonInfo in _dataList)
            {
                if(dungeonInfo.Index == index)
                {
                    return dungeonInfo;
                }
            }
        }

		return null;
	}
}
