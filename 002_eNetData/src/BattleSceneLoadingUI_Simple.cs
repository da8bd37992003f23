/*
 * Simpler loading screen that shows one portrait per side, taken from the first hero slot of each
 * list, plus the player names and summed battle scores. Init shows the panel, hides portraits and
 * names and tints the backgrounds; StartUI then fills them from the battle scene.
 */
using UnityEngine;

//로딩 UI
public class BattleSceneLoadingUI_Simple : MonoBehaviour 
{
	public UITexture _heroSpList_User;
	public UISprite _heroBack_User;
	public UILabel _userName;
	
	public UITexture _heroSpList_Enemy;
	public UISprite _heroBack_Enemy;
	public UILabel _enemyUserName;
	
	public UILabel _myBattleScore;
	public UILabel _enemyBattleScore;

	static Color _heroBackColor_User = new Color(0, 0.5f, 1);
	static Color _heroBackColor_Enemy = new Color(1, 0.15f, 0.15f);

	//처음 온라인게임 UI Init
	public void Init()
	{
		this.gameObject.SetActive(true);
		
		_heroSpList_User.gameObject.SetActive(false);
		
		_userName.gameObject.SetActive(false);
		
		_heroSpList_Enemy.gameObject.SetActive(false);
		
		if ( _heroBack_User != null )
		{
			_heroBack_User.color = _heroBackColor_User;
		}
		
		if ( _heroBack_Enemy != null )
		{
			_heroBack_Enemy.color = _heroBackColor_Enemy;
		}
		
		_enemyUserName.gameObject.SetActive(false);
	}

	public void StartUI(scBattle battleScene )
    {
		HeroInfo heroInfo = null;
		HeroSlot heroSlot = null;
		
		int totalUserBattleScore = 0;
		// The player's name and score are written only when the player has at least one slot;
		// otherwise the name stays hidden and the score label keeps its old text.
		if ( battleScene._battleSceneInfo._userSlotList.Count > 0 )
		{
			heroSlot = battleScene._battleSceneInfo._userSlotList[0];
			// The portrait comes from the hero database entry for the slot's HeroID; if no entry
			// is found, the portrait stays hidden but the name and score are still shown.
			heroInfo = DbManager.Instance._data_hero.GetHeroInfo(heroSlot.HeroID);
			
			if ( heroInfo != null )
			{
				_heroSpList_User.gameObject.SetActive(true);
				
				// Heroes below their max grade use the first card image, and heroes at max grade
				// use the second.
				if ( heroSlot.Grade < heroSlot.MaxGrade )
				{
					UIUtils.SetHeroIllust_Tex(_heroSpList_User, heroInfo.image_card1);
				}
				else
				{
					UIUtils.SetHeroIllust_Tex(_heroSpList_User, heroInfo.image_card2);
				}
			}
			
			_userName.gameObject.SetActive(true);
			_userName.text = battleScene._battleSceneInfo._userName_ally;

			//전투력. -> 모든 슬롯 배수 + 합계 값 나와야함
			foreach (var _heroSlot in battleScene._battleSceneInfo._userSlotList)
			{
				if (_heroSlot == null || _heroSlot.IsEmpty())
					continue;

				totalUserBattleScore += _heroSlot.BattleScore;
			}
			
			_myBattleScore.text = totalUserBattleScore.ToString();
		}
		
		if ( battleScene._battleSceneInfo._enemySlotList.Count > 0 )
		{
			heroSlot = battleScene._battleSceneInfo._enemySlotList[0];
			heroInfo = DbManager.Instance._data_hero.GetHeroInfo(heroSlot.HeroID);
			
			if ( heroInfo != null )
			{
				_heroSpList_Enemy.gameObject.SetActive(true);
				
				if ( heroSlot.Grade < heroSlot.MaxGrade )
				{
					UIUtils.SetHeroIllust_Tex(_heroSpList_Enemy, heroInfo.image_card1);
				}
				else
				{
					UIUtils.SetHeroIllust_Tex(_heroSpList_Enemy, heroInfo.image_card2);
				}
			}
			
			_enemyUserName.gameObject.SetActive(true);
			_enemyUserName.text = battleScene._battleSceneInfo._userName_enemy;
		}

		// The enemy score is computed even when the enemy slot list is empty: adventure battles
		// use the dungeon's monster power, and other modes sum the non-empty enemy slots, which
		// gives 0 for an empty list.
		totalUserBattleScore = 0;

		BattleMode battleMode = battleScene._battleSceneInfo._battleMode;
		switch ( battleMode )
		{
			case BattleMode.ADVENTURE_BATTLE:

				//모험모드 배틀은 적 슬롯이 없다 -> 몬스터 정보를 갖고와서 몬스터 배수 곱하고 합계 값을 넣어줘야한다. 
				SD_AdventureBattleStart AdventureSD = battleScene.sceneData as SD_AdventureBattleStart;
				if ( AdventureSD != null )
				{
					int dungeonIndex = AdventureSD.dungeonIndex;
					totalUserBattleScore = GameInfo.Instance.Adventure.GetMonsterFightingPower_ByDungeonIndex(dungeonIndex);
				}
				else
				{
					NSDebug.DebugLog("SD_AdventureBattleStart sd == null");
				}

				break;

			default:
				foreach (var _heroSlot in battleScene._battleSceneInfo._enemySlotList)
				{
					if (_heroSlot == null || _heroSlot.IsEmpty())
						continue;

					totalUserBattleScore += _heroSlot.BattleScore;
				}
				break;
		}

		_enemyBattleScore.text = totalUserBattleScore.ToString();
	}
}
