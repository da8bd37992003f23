using System;
using System.Collections.Generic;
using UnityEngine;
using eNetData;

/// <summary>
///  GameData_HERO 의 리스트를 보관하는 인스턴스,파서에서 파싱된 데이터를 보관한다.
/// </summary>
[Serializable]
public class HeroInfo
{
    public string nameKor;
    /// <summary>
    /// 기본 정보, 등록번호
    /// </summary>
    public int index;
	/// <summary>
	/// 기본 정보, 이름
	/// </summary>
	public string name;
	/// <summary>
	/// 기본 정보, 성별
	/// </summary>
	public string sex;

	/// <summary>
	/// 기본 정보, 엘리멘탈 타입
	/// </summary>
	public int unit_type;
	/// <summary>
	/// 영웅 판매 가격
	/// </summary>
	public int price;

	/// <summary>
	/// 생산 비용[빨마법, 파마법, 녹마법, 어마법, 흑마법, 백마법]
	/// </summary>
	public int cost;
	/// <summary>
	/// 속한 병종
	/// </summary>
	public int army_type;

	/// <summary>
	/// 분류코드, 각 각 어떤 엘리멘탈군으로 분류되는 영웅인가.
	/// </summary>
	public int collection_type;

	/// <summary>
	/// 일반 정보, 레벨
	/// </summary>
	public int level;

	//** 레벨 정보는 영웅 지급 후의 지어진 성장의 결과를 낳는 값이다.
	/// <summary>
	/// 등급의 maximum 값은 100이므로 해당 부분은 hero_state parsing 이후 계산되는 값이다.\n
	///  기본값은 100
	/// </summary>
	public int max_level;
	/// <summary>
	/// 일반 정보, 등급 코드
	/// </summary>
	public int grade_index;
	/// <summary>
	/// 일반 정보, 마법부여 코드
	/// </summary>
	public int enchant_index;

	/// <summary>
	/// 레벨 정보, 조각 코드
	/// 레벨 업에 필요한 조각의 종류와 수치
	/// </summary>
	public int hero_piece_item;

	/// <summary>
	/// 영웅 level up을 위해 필요한 exp 종류\n
	/// 19를 기준으로 exp_type이 달라진다.
	/// </summary>
	public string expType;

	/// <summary>
	/// 영웅을 놓아줄 때 필요한 exp type\n
	/// 19를 기준으로 exp_type이 달라진다.
	/// </summary>
	public string get_ExpType;

	/// <summary>
	/// 체급 증가 시 사용할 state의 종류
	/// </summary>
	public string strengthType;
	/// <summary>
	/// 카리스마, 설득할 때 사용된다.
	/// </summary>	
	public string carismaType;

	/// <summary>
	/// GetHeroBaseStrength 에서 back_Grade 사용 시 return 되는 값.
	/// </summary>
	public int baseStrength;

	/// <summary>
	/// GetHeroBaseCarisma 에서 back_grade 사용 시 return 되는 값.
	/// </summary>
	public int baseCarisma;
	
	//** 육성은 영웅의 레벨업과는 다르게 조각을 사용하여 영혼석의 레벨을 올려 성장시킨다.

    public int levelmaxup_rateover;
	/// <summary>
	/// 대기실에서 선택 한 후 로딩씬에서 출력해주는 치장이미지로 체크하는 번호
	/// </summary>
	public int loading_view;

	public Hero_AI_Type AI_Type;

	/// <summary>
	/// 액티브 스킬 1 스킬 Index
	/// </summary>
	public int active_skill1;

	/// <summary>
	/// 액티브 스킬 2 스킬 Index
	/// </summary>
	public int active_skill2;

	/// <summary>
	/// 패시브 스킬 1 스킬 Index
	/// </summary>
	public int passive_skill1;

	/// <summary>
	/// 패시브 스킬 2 스킬 Index
	/// </summary>
	public int passive_skill2;

	/// <summary>
    /// list_skill[0] :액티브스킬1 인덱스 int value, list_skill[1] :패시브스킬 인덱스 int value <br />
    /// list_skill[2] :액티브스킬2 인덱스 int value, list_skill[3] :패시브스킬 인덱스 int value
	/// </summary>
    public List<int> list_skill;

    public List<int> list_skill2;
	



	/// <summary>
	/// 영웅이 부여받는 리더 스킬2개의 List
	/// </summary>
	public List<int>  list_leader_skill;
	
	public List<int> HeroImage_pos;
	
	public List<int> HeroImage_Battle_pos;
	public string image_face1;
	public string image_card1;
	public string image_face2;
	public string image_card2;

	/// <summary>
	/// 대사 중 대기 중 대사
	/// </summary>
	public string gossip_Begin;
	/// <summary>
	/// 대사 중 기본 대사
	/// </summary>
	public string gossip_Base;
	/// <summary>
	/// 대사 중 공격 대사
	/// </summary>
	public string gossip_Attack;
	/// <summary>
	/// 대사 중 피격 대사
	/// </summary>
	public string gossip_Hit;
	/// <summary>
	/// 대사 중 사망 대사
	/// </summary>
	public string gossip_Dead;
	/// <summary>
	/// 대사 중 휴식중 대사
	/// </summary>
	public string gossip_Action;

	public string Normal_Attack;

    public string info1;
    public string info2;
    public string info3;

    //info1은 병종, 속성, 스킬 키워드(Normal_Attack / Skill / Passive) 순으로 콤마로 구분되어 들어옴
    //info2는 기본 공격부터 패시브 3순으로 리턴
    //info3는 리더 스킬 2개만 리턴

    public string Normal_Attack_Range;//기본 공격의 사거리
    public string Normal_Attack_Radius;//기본 광역 region
    public string Skill1_Range;
    public string Skill1_Radius;
    public string Skill2_Range;
    public string Skill2_Radius;

	
	/// <summary>
	/// Derived on each read from the skin table; -1 means no skin lists this hero.
	/// </summary>
	public int skin_index
	{
		get
		{
			Hero_SkinInfo skin = GetSkinInfo();
			if(skin != null)
				return skin.index;
			else
				return -1;
		}
	}

	public int GetActiveSkill_1()//eLeaderSkillEffectType index 활성화기술1
	{
		return active_skill1;
	}
	
	public int GetActiveSkill_2()//eLeaderSkillEffectType index 활성화기술2
	{
		return active_skill2;
	}
	
	public int GetPassiveSkill_1()//eLeaderSkillEffectType index 패시브기술1
	{
		return passive_skill1;
			
	}
	
	public int GetPassiveSkill_2()//eLeaderSkillEffectType index 패시브기술2
	{
		return passive_skill2;
	}
	
	public ArmyInfo GetArmyInfo(int civilization = 1)
	{
		// Depends on DbManager.Instance being loaded; the result varies by civilization for the
		// same army_type.
		return DbManager.Instance._data_Army.GetArmyInfo(army_type,civilization);
	}
	
	public eUnitType GetUnitType()
	{
		return (eUnitType)unit_type;
	}
	
	public string GetUnitTypeSp()
	{
		string ret = string.Empty;
		// Unit types without a frame here give an empty sprite name.
		switch((eUnitType)unit_type)
		{
		case eUnitType.FIRE: ret = "New_portaritframeRD"; break;
		case eUnitType.WATER: ret = "New_portaritframeBL"; break;
		case eUnitType.NATURE: ret = "New_portaritframeGR"; break;
		case eUnitType.DARK: ret = "New_portaritframeBK"; break;
		case eUnitType.LIGHT: ret = "New_portaritframeLT"; break;
		default: ret = string.Empty; break;
		}
		return ret;
	}

	public bool HasSkinModel()
	{
		// Scans every skin's Hero_Index_List each call.
		return DbManager.Instance._data_heroSkin.HasSkin(index);
	}

	public Hero_SkinInfo GetSkinInfo()
	{
		Hero_SkinInfo info = null;
		// When several skins list this hero, the first one in skin table order is returned.
		info = DbManager.Instance._data_heroSkin.GetSkin_ByHeroIndex(index);
		return info;
	}
}

public class GameData_Hero : GameData {

	public HeroInfo[]  _dataList;

	/// <summary>
	/// 인덱스를 활용하여 데이터 리스트에서 영웅 정보 획득하기
	/// </summary>
	/// <returns>
	///	해당 영웅
	///	</returns>
	/// <param name="heroID">영웅 인덱스(게임 내에서 인식하는 영웅 고유 번호</param>
	public HeroInfo GetHeroInfo(int heroID)
	{
		// Hero IDs 0 or below are never matched and give null; otherwise this is a linear scan.
		if (heroID > 0)		//HeroInfo heroinfo 를 가져오는 메소드
		{
			// Throws if _dataList is null or holds a null entry.
			foreach (HeroInfo heroinfo in _dataList)
			{
				if (heroinfo.index==heroID)
				{
					return heroinfo;
				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// Gets the random.
	/// </summary>
	/// <returns>The random.</returns>
	public HeroInfo GetRandom()
	{
		// Upper bound is exclusive, so any row can be picked; an empty table throws.
		int	idx = UnityEngine.Random.Range(0, _dataList.Length);
		return	_dataList[idx];
	}
}
