/*
 * Shows the guild battle page: guild details, the guard formation, the current battle step and its
 * times, the two sides' battle points, and which action buttons are live. OnRefreshUI rebuilds the
 * page by calling its set* helpers. Each helper reads the guild battle data from the shared
 * GameInfo singleton itself, so a refresh always shows what is stored at that moment. The enter,
 * apply, reward and info requests go out through GameServer and share the _busy flag with their
 * callbacks, which clear it and usually re-render the page. Entering waits in a coroutine for its
 * reply before the battle UI opens.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using eNetData.Common;
using JsonFx.Json;

public class GuildBattlePage : wUIElement
{
	public UILabel _GuildNameLabel;
	public UILabel _GuildLevelLabel;
	public UILabel _GuildRankingLabel;
	public UILabel _GuildMemberLabel;
	public UILabel _GuildBattleScoreLabel;
	public UILabel _FormationInfoLabel;
	public UIButton _GuardDeckBtn;

	
	public UILabel _OurGuildName;
	public UIProgressBar _OurBattlePointProgress;
	public UILabel _OurBattlePointValue;

	public UILabel _EnemyGuildName;
	public UIProgressBar _EnemyBattlePointProgress;
	public UILabel _EnemyBattlePointValue;

	public UILabel _ApplicationTime_Label;
	public UILabel _BattleTime_Label;
	public UILabel _BattleStopTime_Label;

	public UIButton _EntranceGuildBattleBtn;
	public UIButton _ApplyGuildBattleBtn;
	public UILabel _ApplyGuildBattleBtnLabel;
	public UIButton _ReceiveBtn;
	public UIButton _BattlePageRefresh;
	
	public UISprite _BattleStepApply;
	public UISprite _BattleStepBattle;
	public UISprite _BattleStepLukeWarm;

	public UILabel _BattleStepApplyLabel;
	
	
    /// <summary>
    /// One sprite per stronghold slot, in the same order as the hero index list read in
    /// SetFormationAtlas. It needs at least as many entries as that list, or the loop there runs
    /// past its end.
    /// </summary>
    public List<UISprite> GuardOnORNullSprite;
    
    /// <summary>
    /// setBattleStep shows either this panel or _BattleStatus, never both.
    /// </summary>
    public GameObject _OurSideInfo;
    public GameObject _BattleStatus;
    
    public StringTableToUILabel _stringTableToUILabel;
    /*** PRIVATE ***/
	bool _busy = false;

	void Start()
	{
		RefreshUI();
	}
    
	void Update()
	{
	}

	/// <summary>
	/// Every helper reads GameInfo on its own, so none depends on another having run first.
	/// setFormationValue leaves its label unchanged during the Battle step.
	/// </summary>
	public override void OnRefreshUI()
	{
			setGuildInfo();
			SetFormationAtlas();
			setBattleStep();
			setEnteranceButtonStatus();
			setBattleStepStatus();
			setBattleStepApplyLabel();
			setGuildBattleTime();
			setFormationValue();
			setReceiveRewardButton();
	}

	void Init()
	{
	}

	void setGuildInfo()
	{
		var myGuildInfo = ns.Single<GameInfo>.Instance.MyGuild.GuildInfo;
		var myGuildRanking = ns.Single<GameInfo>.Instance.GuildRanking.MyGuildRanking;
		var guildBattleInfo = ns.Single<GameInfo>.Instance.GuildBattle.GuildBattleInfoData;

        string format = "win_lose_draw";
        // setFormationValue is called here and again at the end of OnRefreshUI; both calls read
        // the same data.
        setFormationValue();

		_GuildNameLabel.text   = myGuildInfo.Name;
		_GuildLevelLabel.text  = myGuildInfo.Level.ToString();
		_GuildRankingLabel.text = myGuildRanking.Rank.ToString();
		// Shows current over maximum members, for example 12 of 30 prints "12/30".
		_GuildMemberLabel.text  = string.Format("{0}/{1}", myGuildInfo.MemberNum,myGuildInfo.MaxMemberNum);
        // The format variable is a string table key, not a format pattern; the win, lose and draw
        // counts are passed to StringUtil.GetString as its arguments.
        _GuildBattleScoreLabel.text = StringUtil.GetString(format,guildBattleInfo.win.ToString(),guildBattleInfo.lose.ToString(),guildBattleInfo.draw.ToString());
	}

    void IsEnableBtn()
    {
    }
    
   
    /// <summary>
    /// A non-zero hero index at position i means slot i has a guard and gets the active sprite; a
    /// zero gets the inactive one. A null list leaves every sprite as it was.
    /// </summary>
    void SetFormationAtlas()
    {
        var activeSprite = "012_1";
        var unActiveSprite = "001";

        var formationInfo = ns.Single<GameInfo>.Instance.GuildBattle.GuildBattleInfoData.getStrongHoldHeroIndexes;
        
        if(formationInfo != null)
        {
            for (int i = 0; i < formationInfo.Count; i++)
            {
                if(formationInfo[i] != 0)
                {
                    GuardOnORNullSprite[i].spriteName = activeSprite;
                }
                else
                {
                    GuardOnORNullSprite[i].spriteName = unActiveSprite;
                }
            }
        }
    }
    

	void setBattleStep()
	{
		
		// The step is stored as an int and cast to the enum for the comparisons below.
		var currentStep = (eGuildBattleStep)ns.Single<GameInfo>.Instance.GuildBattle.GuildBattleInfoData.getGuildBattleStep;

		// Only the Battle step with a completed application swaps our-side info for the battle
		// score panel. Every other step, or an unapplied guild, keeps our-side info visible.
		if(currentStep == eGuildBattleStep.Battle)
		{
			bool isCompleted = ns.Single<GameInfo>.Instance.GuildBattle.GuildBattleInfoData.getisApplyCompleted;

			if(isCompleted)
			{
				_OurSideInfo.SetActive(false);
				_BattleStatus.SetActive(true);
				
				setBattleStatus();
			}
			else
			{
                _OurSideInfo.SetActive(true);
				_BattleStatus.SetActive(false);
			}
		}
		else
		{
            _OurSideInfo.SetActive(true);
			_BattleStatus.SetActive(false);
		}
	}

	/// <summary>
	/// Fills both sides' name, point text and progress bar. Each bar is last points over max
	/// points; for example 300 of 1200 gives 0.25.
	/// </summary>
	void setBattleStatus()
	{ 
		var ourBattlePoint = ns.Single<GameInfo>.Instance.GuildBattle.GuildBattleInfoData.getOurLastBattlePoint;
		var ourMaxBattlePoint = ns.Single<GameInfo>.Instance.GuildBattle.GuildBattleInfoData.getOurMaxBattlePoint;
		
		_OurGuildName.text = ns.Single<GameInfo>.Instance.MyGuild.GuildInfo.Name;
		_OurBattlePointValue.text = string.Format("{0}/{1}", ourBattlePoint, ourMaxBattlePoint);
		// A max of zero would mean dividing by zero, so the bar is shown empty instead. The float
		// casts keep the fractional part of the ratio.
		if(ourMaxBattlePoint != 0)
		{
			_OurBattlePointProgress.value    = (float)ourBattlePoint/(float)ourMaxBattlePoint;
		}
		else
		{
			_OurBattlePointProgress.value    = 0.0f;
		}
		
		var enemyBattlePoint = ns.Single<GameInfo>.Instance.GuildBattle.GuildBattleInfoData.getEnemyLastBattlePoint;
		var enemyMaxBattlePoint = ns.Single<GameInfo>.Instance.GuildBattle.GuildBattleInfoData.getEnemyMaxBattlePoint;
		
		// The enemy guild name goes through StringUtil.GetString instead of being shown as stored.
		_EnemyGuildName.text = StringUtil.GetString(ns.Single<GameInfo>.Instance.GuildBattle.GuildBattleInfoData.getEnemyGuildName);
		_EnemyBattlePointValue.text = string.Format("{0}/{1}", enemyBattlePoint, enemyMaxBattlePoint);
		if(enemyMaxBattlePoint != 0)
		{
			_EnemyBattlePointProgress.value    = (float)enemyBattlePoint/(float)enemyMaxBattlePoint;
		}
		else
		{
			_EnemyBattlePointProgress.value    = 0.0f;
		}
	}

	/// <summary>
	/// Starts from a base state: both battle buttons hidden and the guard deck button shown. The
	/// Apply step then shows the apply button. The Battle step with a completed application shows
	/// the enter button. Every other case leaves both battle buttons hidden.
	/// </summary>
	void setEnteranceButtonStatus()
	{
		var currentStep = (eGuildBattleStep)ns.Single<GameInfo>.Instance.GuildBattle.GuildBattleInfoData.getGuildBattleStep;
		bool isCompleted = ns.Single<GameInfo>.Instance.GuildBattle.GuildBattleInfoData.getisApplyCompleted;
		
		_EntranceGuildBattleBtn.gameObject.SetActive(false);
		_ApplyGuildBattleBtn.gameObject.SetActive(false);
		_GuardDeckBtn.gameObject.SetActive(true);
		
		if(currentStep == eGuildBattleStep.Apply)
		{
			_ApplyGuildBattleBtn.gameObject.SetActive(true);
            _GuardDeckBtn.gameObject.SetActive(true);
		
			if(isCompleted)
			{
				_ApplyGuildBattleBtn.isEnabled = false; //isEnabled으로 활성 비활성 상태 전환
			}
			else
			{
				// Until the guild has applied, only a user for whom IsGuildManagerOfUser returns
				// true can press apply.
				_ApplyGuildBattleBtn.isEnabled = ns.Single<GameInfo>.Instance.MyGuild.IsGuildManagerOfUser();
			}
			
		}
		else if(currentStep == eGuildBattleStep.Battle && isCompleted == true)
		{
			_EntranceGuildBattleBtn.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Resets all three step markers to white, then colours the current one red. A step value
	/// outside these three cases leaves every marker white.
	/// </summary>
	void setBattleStepStatus()
	{
		var currentStep = (eGuildBattleStep)ns.Single<GameInfo>.Instance.GuildBattle.GuildBattleInfoData.getGuildBattleStep;
		
		_BattleStepApply.color = Color.white;
		_BattleStepBattle.color = Color.white;
		_BattleStepLukeWarm.color = Color.white;
		
		switch(currentStep) 
		{
		case eGuildBattleStep.LukeWarm:
			_BattleStepLukeWarm.color = Color.red;
			break;
		case eGuildBattleStep.Apply:
			_BattleStepApply.color = Color.red;
			break;
		case eGuildBattleStep.Battle:
			_BattleStepBattle.color = Color.red;
			break;
		}
	}

	void setBattleStepApplyLabel()
	{
		var isCompleted = ns.Single<GameInfo>.Instance.GuildBattle.GuildBattleInfoData.getisApplyCompleted;
		
		string guild_request   = "Guild_Request";
        string battleJoinEnd = "GuildBattleJoin_end";

        // The label shows the "join ended" text once the application is complete, and the request
        // text before that.
        _BattleStepApplyLabel.text = StringUtil.GetString(isCompleted ? battleJoinEnd : guild_request);
	}
	
	/// <summary>
	/// getTimeTest returns the start and end values for each step through out parameters. With
	/// isHourInterval the values fill the minutes slot, so 10 and 20 print "--:10 ~ --:20".
	/// Otherwise they are whole hours, so 9 and 18 print "09:00 ~ 18:00".
	/// </summary>
	void setGuildBattleTime()
	{
		var isHourInterval = ns.Single<GameInfo>.Instance.GuildBattle.GuildBattleInfoData.isHourInterval;
		
		int startHourToApply, endHourToApply;
		DbManager.Instance._data_GuildBattleTime.getTimeTest(eGuildBattleStep.Apply, isHourInterval, out startHourToApply, out endHourToApply );
		
		int startHourToBattle, endHourToBattle;
		DbManager.Instance._data_GuildBattleTime.getTimeTest(eGuildBattleStep.Battle, isHourInterval, out startHourToBattle, out endHourToBattle );
		
		int startHourToLukeWarm, endHourToLukeWarm;
		DbManager.Instance._data_GuildBattleTime.getTimeTest(eGuildBattleStep.LukeWarm, isHourInterval, out startHourToLukeWarm, out endHourToLukeWarm );
        
        string format = isHourInterval ? "--:{0:00} ~ --:{1:00}" : "{0:00}:00 ~ {1:00}:00";

		_ApplicationTime_Label.text = string.Format(format, startHourToApply, endHourToApply);
		_BattleTime_Label.text = string.Format(format, startHourToBattle, endHourToBattle);
		_BattleStopTime_Label.text = string.Format( format, startHourToLukeWarm, endHourToLukeWarm);
	}
	
	void setFormationValue()
	{
		// During the Battle step the label keeps whatever it showed last.
		if(ns.Single<GameInfo>.Instance.GuildBattle.GuildBattleInfoData.getGuildBattleStep == (int)eGuildBattleStep.Battle)
		{
			return;
		}
		else
		{
			// Shows placed formations over total strongholds, for example 3 of 5 prints "3/5".
			_FormationInfoLabel.text = string.Format("{0}/{1}",
				ns.Single<GameInfo>.Instance.GuildBattle.GuildBattleInfoData.getFormationCount(),
				ns.Single<GameInfo>.Instance.GuildBattle.GuildBattleInfoData.getTotalStrongHoldCount());
		}
	}
	
	void setReceiveRewardButton()
	{
        eNetData.Common.eGuildBattleStep guildBattleStep = (eNetData.Common.eGuildBattleStep)ns.Single<GameInfo>.Instance.GuildBattle.GuildBattleInfoData.getGuildBattleStep;

        // During LukeWarm the button is disabled even when isReward is true. In every other step
        // it follows isReward.
        if(guildBattleStep == eNetData.Common.eGuildBattleStep.LukeWarm)
        {
            _ReceiveBtn.isEnabled = false;
        }
        else 
        {
            _ReceiveBtn.isEnabled = ns.Single<GameInfo>.Instance.GuildBattle.GuildBattleInfoData.isReward; 
        }
	}
	
    
    /*버튼 callback*/
    public void OnClick_ShowGuardDeck()
    {
        var guildBattleStep = (eGuildBattleStep)ns.Single<GameInfo>.Instance.GuildBattle.GuildBattleInfoData.getGuildBattleStep;
            
        // The guard deck can only be opened during the Apply step. Otherwise a notice is shown,
        // and closing it re-renders the page.
        if(guildBattleStep == eGuildBattleStep.Apply)
        {
            UIManager.Instance.OpenGuildBattleGuardDeckUI();
        }
        else
        {
            
            string guardDesk = StringUtil.GetEmbedString("Notification");
            
            string defence_Deck_Error = StringUtil.GetString("GuildBattle_Defence_Deck_Open_Err"); 
            
            UIManager.Instance.OpenMessageBox1(guardDesk, defence_Deck_Error, ()=>
                {
                    RefreshUI();
                });
        }
    }
    
    public void OnClick_GuildBattleEnt()
    {
		StartCoroutine(req_GuildBattleEnter());
    }
    
    /// <summary>
    /// wait is set before the request and cleared in its callback. The loop below yields one frame
    /// at a time until then, and after that the battle UI opens if UIOpen is still true. UIOpen
    /// starts true, and only a failed response sets it to false.
    /// </summary>
    public  IEnumerator req_GuildBattleEnter()
    {
        bool wait = false;
        bool UIOpen = true;

        // While busy no new request is sent; the coroutine ends at once.
        if(_busy)
        {
            yield break;
        }

        wait = true;
        _busy = true;

        GameServer.Instance.Request.request_GuildBattleEnter((object data, eResType state) => {
            RES_GUILD_BATTLE_ENTER res = null;
            if (state != eResType.ERROR_SUCCESS) {
                // On a failed response the page is re-rendered from stored data and the battle UI
                // stays closed.
                OnRefreshUI();
                UIOpen = false;
            }
            else {
                res = data as RES_GUILD_BATTLE_ENTER;
                if (res != null) {
                    // Copies the enemy guild's level, name, points, stronghold units, defeated
                    // IDs, attack count and point subtractions into the shared
                    // GuildBattleEnterData before OpenGuildBattleUI runs.
                    GuildBattleEnterData _bed = ns.Single<GameInfo>.Instance.GuildBattle.GuildBattleEnterData;
                    _bed.SetEnemyGuildLevel(res.EnemyGuildLevel);
                    _bed.SetEnemyGuildName(res.EnemyGuildName);
                    _bed.SetEnemyLastBattlePoint(res.EnemyLastBattlePoint);
                    _bed.SetEnemyMaxBattlePoint(res.EnemyMaxBattlePoint);
                    _bed.SetEnemyStrongHoldUnits(res.EnemyStrongHoldUnits);
                    _bed.SetDefeatedEnemyGameIDs(res.DefeatedEnemyGameIDs);
                    _bed.SetLastUnitAttackCount(res.LastUnitAttackCount);
                    _bed.SetEnemySubtractionBattlePoints(res.EnemySubtractionBattlePoints);
                    UIOpen = true;
                }
                else {
                    UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("Conquest_CannotBattleStart"), null);
                }
            }

            // Both flags are cleared on every response path. This ends the wait loop and lets
            // other requests from the page go out.
            wait =  false;
            _busy = false;
        });


        while(wait)
        {
            yield return null;
        }

        if(UIOpen)
        {
            UIManager.Instance.OpenGuildBattleUI();
        }
    }
    
    public void OnClick_GuildBattleApply()
    {
        // A guild that has already applied gets a message box instead of a second apply request.
        var isCompleted = ns.Single<GameInfo>.Instance.GuildBattle.GuildBattleInfoData.getisApplyCompleted;

        if(isCompleted == true)
        {
            UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("Guild_Battle_Msg2_Join"), null);
        }
        else
        {
            StartCoroutine(req_ApplyGuildBattle());
        }
    }


    /// <summary>
    /// Marks the page busy and sends the apply request. The callback re-renders the page on success
    /// and clears _busy on any result.
    /// </summary>
    public IEnumerator req_ApplyGuildBattle()
    {
        if(_busy)
        {
            yield return null;
        }

        _busy = true;

        GameServer.Instance.Request.request_GuildBattleApply((object data, eResType state) => {
            if (state == eResType.ERROR_SUCCESS) {
                RefreshUI();
            }
            else {
            }

            _busy = false;
        });
    }
    
    public void OnClick_RecvBtn()
    {
        // The handler returns when there is no reward to claim or another request is pending. It
        // sets _busy only when it actually sends a request.
        var isReward = ns.Single<GameInfo>.Instance.GuildBattle.GuildBattleInfoData.isReward;

        if(isReward == false)
        {
            return;
        }

        if(_busy)
        {
            return;
        }
        
        _busy = true;

        GameServer.Instance.Request.request_GuildBattleReward((object data, eResType state) => {
            if (state == eResType.ERROR_SUCCESS) {
                // On success the button state is re-read from isReward, and a confirmation box is
                // shown.
                setReceiveRewardButton();
                UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("Post_GetReward"), null);
            }

            _busy = false;
        });
    }
    
    public void OnClick_Refresh( )
    {
        // The refresh button stays disabled for the 10 seconds in RefreshGuildBattle. That holds
        // even when refreshBattleInfo sends nothing because the page is busy or no request is
        // needed.
        _BattlePageRefresh.isEnabled = false;
        
        refreshBattleInfo(false);

        StartCoroutine( RefreshGuildBattle( true ) );
    }
    
    /// <summary>
    /// When force is false, a request is sent only if needBattleInfoRequest returns true. force
    /// true skips that check but still respects _busy.
    /// </summary>
    void refreshBattleInfo(bool force)
	{
      	if(_busy)
        {
            return;
        }

        if(!force && !ns.Single<GameInfo>.Instance.GuildBattle.needBattleInfoRequest())
        {
            return;
        }

        _busy = true;

        GameServer.Instance.Request.request_GuildBattleInfo((object data, eResType state) => {
            if (state == eResType.ERROR_SUCCESS) {
                RefreshUI();
            }

            _busy = false;
        });

    }
    
    /// <summary>
    /// With CheckStart false the coroutine ends at once and the refresh button is not re-enabled
    /// here.
    /// </summary>
    IEnumerator RefreshGuildBattle(bool CheckStart )
    {
        if( CheckStart )
        {
            yield return new WaitForSeconds( 10.0f );  // 새로고침 버튼 쿨타임 초기화
			_BattlePageRefresh.isEnabled = true;
        }
    }
}
