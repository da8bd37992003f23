using UnityEngine;

/** @brief GuildBattleHeroItem*/
public class GuildBattleHeroItem : wUIElement
{
	//------------- Field ----------------

	public	UISprite		_HeroIcon;      // 보병 아이콘
	public	UISprite		_SelectBox;		// 선택박스
	public	GameObject		_MyArmyBox;		// 내진지 사용중
	public	GameObject		_DefeatEnemy;		// 해당 적을 물리침
	public  string			_CheckingName;  // 체킹이름
	public  int				_ReceveStrongHoldUnitIndex; // 받아온 유닛 인덱스
	//------------------------------------
}
