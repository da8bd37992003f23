
/// <summary>
/// Sets up the scripted tutorial battle from two fixed rows of the single-play NPC table, which
/// supply each side's heroes, grades, levels and names. SetBattleData_Pre loads those rows and must
/// run before the hero-list and name steps read them. Outside test mode both hero lists are built
/// from the rows; test mode uses preset hero IDs. After the base script manager starts, the step_1
/// script runs.
/// </summary>
public class scBattle_InitFromTutorial : scBattle_InitFromSinglePlayMode
{
	protected SinglePlayNPCInfo_Base _singPlayInfo_User;
	protected SinglePlayNPCInfo_Base _singPlayInfo_Enemy;

	public override void Init (scBattle battleScene, SceneData sd = null)
	{
		base.Init(battleScene, sd);
	}

	public override void SetBattleData_Pre()
	{
		// Rows 9 and 10 are fixed indexes into the single-play NPC table.
		_singPlayInfo_User = DbManager.Instance._data_singlePlayNPC.GetInfo(9);
		_singPlayInfo_Enemy = DbManager.Instance._data_singlePlayNPC.GetInfo(10);
	}
	
	protected override void SetHeroSlotList_User()
	{
		if( IsTestMode() )
		{
			foreach(int index in _battleScene._battleSceneInfo._userHeroList)
				_battleScene._battleSceneInfo._userSlotList.Add(new HeroSlot(index));
		}
		else
		{
			HeroSlot heroSlot = null;
			// grade is the position counter into the parallel hero_id, hero_grade and hero_level
			// arrays; for example, the second hero uses hero_grade[1] and hero_level[1].
			int grade = 0;
			foreach(int index in _singPlayInfo_User.hero_id)
			{
				heroSlot = new HeroSlot(index);


				heroSlot.Grade = _singPlayInfo_User.hero_grade[grade];
				heroSlot.Level = _singPlayInfo_User.hero_level[grade];

				_battleScene._battleSceneInfo._userSlotList.Add(heroSlot);

				++grade;
			}
		}
	}
	
	protected override void SetHeroSlotList_Enemy()
	{
		if( IsTestMode() )
		{
			foreach(int index in _battleScene._battleSceneInfo._enemyHeroList)
				_battleScene._battleSceneInfo._enemySlotList.Add(new HeroSlot(index));
		}
		else
		{
			HeroSlot heroSlot = null;
			int grade = 0;
			foreach(int index in _singPlayInfo_Enemy.hero_id)
			{
				heroSlot = new HeroSlot(index);

				heroSlot.Grade = _singPlayInfo_Enemy.hero_grade[grade];
				heroSlot.Level = _singPlayInfo_Enemy.hero_level[grade];

				_battleScene._battleSceneInfo._enemySlotList.Add(heroSlot);

				++grade;
			}
		}
	}

	protected override void SetCivilization()
	{
		// Only with session data are both sides set to Asia and the enemy level set to 1.
		if( _sd != null )
		{
			deprecated.eCivilizationType civ = deprecated.eCivilizationType.Asia;
			_battleScene._battleSceneInfo._userCiv = civ;
			_battleScene._battleSceneInfo._enemeyCiv = civ;
			_battleScene._battleSceneInfo._enemyLevel = 1;

		}
	}

	protected override void SetUserName()
	{
		// Names are set even in test mode, so the NPC rows must already be loaded.
		_battleScene._battleSceneInfo._userName_ally = _singPlayInfo_User.name;
		_battleScene._battleSceneInfo._userName_enemy = _singPlayInfo_Enemy.name;
	}

	protected override void InitScriptManager()
	{
		base.InitScriptManager();
		SinglePlayScriptManager.Inst.RunScript(false, "step_1");
	}
}
