/*
 * Fills the pre-battle loading screen with both sides' heroes, player names, summed battle scores
 * and, in colosseum battles, rating and rank. Init must run first: it shows the panel, hides the
 * portraits and names, tints the slot backgrounds blue for the player and red for the enemy, and
 * empties the two lists of spawned info widgets. StartUI then spawns one LoadingHeroInfoUI per
 * hero slot into the slot containers and fills portraits and widgets index by index from the
 * scene's slot lists. It also writes both score totals; in adventure battles the enemy total comes
 * from dungeon monster power instead of enemy slots.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//로딩 UI
public class BattleSceneLoadingUI : wUIElement 
{
	/// <summary>
	/// Portrait textures per player slot; StartUI shows userHeroSlot[i] in entry i.
	/// </summary>
	public UITexture[] _heroSpList_User;
	public UISprite[] _heroBack_User;
    public UILabel _userName;

    public UITexture[] _heroSpList_Enemy;
	public UISprite[] _heroBack_Enemy;
    public UILabel _enemyUserName;

    public UILabel _myBattleScore;
    public UILabel _enemyBattleScore;

    public UILabel _user_colosseum_rating_Lb;
    public UILabel _enemy_colosseum_rating_Lb;
    public UISprite _user_colosseum_rank_Sp;
    public UISprite _enemy_colosseum_rank_Sp;

    public GameObject LoadingHeroInfoUI;
    /// <summary>
    /// Parent containers for spawned LoadingHeroInfoUI widgets; StartUI fills them in order until
    /// the hero slot count is reached.
    /// </summary>
    public List<GameObject> _heroList_user = new List<GameObject>();
    public List<GameObject> _heroList_enemy = new List<GameObject>();
    /// <summary>
    /// Widgets spawned by StartUI in container order, so entry i belongs to hero slot i; Init
    /// clears them so the next StartUI starts again at index 0.
    /// </summary>
    List<GameObject> _userPrefab = new List<GameObject>();
    List<GameObject> _enemyPrefab = new List<GameObject>();

    public GameObject _objBGForTutorialLoading;

    /// <summary>
    /// Shared tints applied by Init: blue for player slot backgrounds, red for enemy ones.
    /// </summary>
    static Color _heroBackColor_User = new Color(0, 0.5f, 1);
	static Color _heroBackColor_Enemy = new Color(1, 0.15f, 0.15f);

	//처음 온라인게임 UI Init
	public void Init()
	{
		this.gameObject.SetActive(true);

        foreach ( var icon in _heroSpList_User)
			icon.gameObject.SetActive(false);

        _userName.gameObject.SetActive(false);

        foreach ( var icon in _heroSpList_Enemy)
			icon.gameObject.SetActive(false);
		
		// A null array or a null entry is skipped, so a layout may leave some background sprites
		// unassigned.
		if ( _heroBack_User != null )
		{
			for ( int i = 0; i < _heroBack_User.Length; i++ )
			{
				if ( _heroBack_User[i] != null )
				{
					_heroBack_User[i].color = _heroBackColor_User;
				}
			}
		}
		
		if ( _heroBack_Enemy != null )
		{
			for ( int i = 0; i < _heroBack_Enemy.Length; i++ )
			{
				if ( _heroBack_Enemy[i] != null )
				{
					_heroBack_Enemy[i].color = _heroBackColor_Enemy;
				}
			}
		}
        _userPrefab.Clear();
        _enemyPrefab.Clear();
        _enemyUserName.gameObject.SetActive(false);
	}

    /// <summary>
    /// Maps a colosseum rank grade to a sprite name, counting down as the grade rises: grade 1
    /// gives "017", grade 3 gives "015" and grade 6 gives "012"; zero, negative or above-6 values
    /// fall back to the grade-6 name.
    /// </summary>
    public string GetGradeImage(int grade)
    {

        switch (grade)
        {
            case 1:
                return "017";

            case 2:
                return "016";

            case 3:
                return "015";

            case 4:
                return "014";

            case 5:
                return "013";

            case 6:
                return "012";
            default:
                return "012";
        }           
    }

    /// <summary>
    /// Defaults to hiding, and does nothing when no tutorial background is assigned.
    /// </summary>
    public void SetActive_TutorialLoadingBG(bool isVisible = false)
    {
        if (_objBGForTutorialLoading == null)
            return;

        _objBGForTutorialLoading.SetActive(isVisible);
    }

    public void StartUI(scBattle battleScene )
    {
        //여기서 HeroSlot를 이용해서 유닛을 만들어 낼것이다.
        List<HeroSlot> userHeroSlot = battleScene._battleSceneInfo._userSlotList;
        List<HeroSlot> enemyHeroSlot = battleScene._battleSceneInfo._enemySlotList;

        int userCount = 0;
        // Example: with 3 user slots and 5 containers, widgets go into the first 3 containers and
        // the last 2 stay empty; the counter is reset afterwards for the enemy pass.
        if (_heroList_user != null)
        {
            foreach (var slot in _heroList_user)
            {
                if (userCount < userHeroSlot.Count)
                {
                    GameObject UI = Instantiate(LoadingHeroInfoUI) as GameObject;
                    _userPrefab.Add(UI);
                    // Reparenting and then forcing scale 1 and position 0 keeps the widget sized
                    // and centred on its container, whatever the prefab's own transform is.
                    UI.transform.parent = slot.transform;
                    UI.transform.localScale = new Vector3(1f, 1f, 1f);
                    UI.transform.localPosition = new Vector3(0, 0, 0);
                    userCount++;
                }
            }
            userCount = 0;
        }

        if (_heroList_enemy != null)
        {
            foreach (var slot in _heroList_enemy)
            {
                if (userCount < enemyHeroSlot.Count)
                {
                    GameObject UI = Instantiate(LoadingHeroInfoUI) as GameObject;
                    _enemyPrefab.Add(UI);
                    UI.transform.parent = slot.transform;
                    UI.transform.localScale = new Vector3(1f, 1f, 1f);
                    UI.transform.localPosition = new Vector3(0, 0, 0);
                    userCount++;
                }
            }
            userCount = 0;
        }
       
        int totalUserBattleScore = 0;

        if (_heroSpList_User != null)
        {            
            // The loop is bounded by both the slot list and the icon array, and null or empty
            // slots keep the icon that Init hid. _userPrefab[i] needs a widget for index i, so
            // there must be at least as many containers as icons filled.
            for (int i = 0; i < userHeroSlot.Count && i < _heroSpList_User.Length; ++i)
            {
                HeroSlot heroInfo = userHeroSlot[i];
                if (heroInfo == null || heroInfo.IsEmpty())
                    continue;

                var imageIcon = _heroSpList_User[i];
                imageIcon.gameObject.SetActive(true);
                _userPrefab[i].GetComponent<LoadingHeroInfoUI>().setItem(heroInfo);
                UIUtils.SetHeroIllust_Tex(imageIcon, heroInfo.Portrait);
            }

            //전투력. -> 모든 슬롯 배수 + 합계 값 나와야함
            foreach (var heroSlot in battleScene._battleSceneInfo._userSlotList)
            {
                if (heroSlot == null || heroSlot.IsEmpty())
                    continue;

                totalUserBattleScore += heroSlot.BattleScore;
            }

            _myBattleScore.text = totalUserBattleScore.ToString();
        }

        if (_heroSpList_Enemy != null)
        {           
            for (int i = 0; i < enemyHeroSlot.Count && i < _heroSpList_Enemy.Length; ++i)
            {
                HeroSlot heroInfo = enemyHeroSlot[i];
                if (heroInfo == null || heroInfo.IsEmpty())
                    continue;

                var imageIcon = _heroSpList_Enemy[i];
                imageIcon.gameObject.SetActive(true);
                _enemyPrefab[i].GetComponent<LoadingHeroInfoUI>().setItem(heroInfo);
                UIUtils.SetHeroIllust_Tex(imageIcon, heroInfo.Portrait);
            }
        }


        // The same counter is reused for the enemy total, so it has to be zeroed here.
        totalUserBattleScore = 0;

        BattleMode battleMode = battleScene._battleSceneInfo._battleMode;
        switch ( battleMode )
        {
            // Adventure battles take the enemy score from the dungeon's monster power; if
            // sceneData is not adventure start data, a debug line is logged and the enemy score
            // shows 0.
            case BattleMode.ADVENTURE_BATTLE:

                //모험모드 배틀은 적 슬롯이 없다 -> 몬스터 정보를 갖고와서 몬스터 배수 곱하고 합계 값을 넣어줘야한다. 
                SD_AdventureBattleStart AdventureSD = battleScene.sceneData as SD_AdventureBattleStart;
                if (AdventureSD != null)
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
                foreach (var heroSlot in battleScene._battleSceneInfo._enemySlotList)
                {
                    if (heroSlot == null || heroSlot.IsEmpty())
                        continue;

                    totalUserBattleScore += heroSlot.BattleScore;
                }
                break;
        }

        _enemyBattleScore.text = totalUserBattleScore.ToString();


        _userName.gameObject.SetActive(true);
        _userName.text = battleScene._battleSceneInfo._userName_ally;

        _enemyUserName.gameObject.SetActive(true);
        _enemyUserName.text = battleScene._battleSceneInfo._userName_enemy;

        //투기장일 경우 표시
        if (battleScene._battleSceneInfo._battleMode == BattleMode.COLOSSEUM_BATTLE)
        {
            _user_colosseum_rating_Lb.gameObject.SetActive(true);
            _enemy_colosseum_rating_Lb.gameObject.SetActive(true);
            _user_colosseum_rank_Sp.gameObject.SetActive(true);
            _enemy_colosseum_rank_Sp.gameObject.SetActive(true);

            SD_ColosseumBattleStart sd = battleScene.sceneData as SD_ColosseumBattleStart;

            _user_colosseum_rating_Lb.text = sd.myRankScore.ToString();
            _enemy_colosseum_rating_Lb.text = sd.targetRankScore.ToString();

            _user_colosseum_rank_Sp.spriteName = GetGradeImage((int)sd.myRank);
            _enemy_colosseum_rank_Sp.spriteName = GetGradeImage((int)sd.targetRank);
        }
    }
}
