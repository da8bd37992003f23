using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace eNetData.Tests
{
	public class BattleTests
	{
		// The controller Unit.InitController gives, for a unit built by hand.
		class Controller : UnitController
		{
			public Controller For(Unit unit) { _unit = unit; return this; }
		}

		GameManager _gm;

		// The battle's managers and the tables the units read: hero 1 (water) leads army 1 (foot,
		// attack 100 + 10 a level, critical 150, critical damage 150), hero 2 (fire) leads army 2
		// (archers, defence 220, HP 1000 + 20 a level, avoid 100). The fallback terrain "RI" gives
		// foot soldiers 120 percent attack.
		void StartBattle()
		{
			PlayerHost.Reset();
			GameObject root = new GameObject("Battle");
			_gm = root.AddComponent<GameManager>();
			BattleStatManager._instance = root.AddComponent<BattleStatManager>();
			BattleStatManager._instance.Init();
			BattleMapLoader._instance = root.AddComponent<BattleMapLoader>();
			DbManager db = DbManager._instance = root.AddComponent<DbManager>();
			db._data_hero = ScriptableObject.CreateInstance<GameData_Hero>();
			db._data_hero._dataList = new[] {
				new HeroInfo { index = 1, unit_type = (int)eUnitType.WATER, army_type = 1 },
				new HeroInfo { index = 2, unit_type = (int)eUnitType.FIRE, army_type = 2 },
			};
			db._data_Army = ScriptableObject.CreateInstance<GameData_Army>();
			db._data_Army._dataList = new[] {
				new ArmyInfo { index = 1, job = 1, atttack = 100, defence = 100, Max_HP = 100,
					Base_STAT_Physical_DMG = 100, Level_STAT_Physical_DMG = 10, Base_STAT_Critical = 150, Base_STAT_Critical_DMG = 150 },
				new ArmyInfo { index = 2, job = 2, atttack = 100, defence = 100, Max_HP = 100,
					Base_STAT_Physical_DEF = 220, Base_STAT_HP = 1000, Level_STAT_HP = 20, Base_STAT_Avoid = 100 },
			};
			db._data_landType = ScriptableObject.CreateInstance<GameData_LandType>();
			db._data_landType._dataList = new[] { new LandTypeInfo { landType = "RI", attackFoot = 120, attackArrow = 100 } };
		}

		// A unit set up as Unit.SetupUnit does it: hero slot, army row and the stats computed from them.
		static Unit MakeUnit(int heroId, int level)
		{
			Unit unit = new GameObject("Unit" + heroId).AddComponent<Unit>();
			unit._heroSlot = new HeroSlot(DbManager.Instance._data_hero.GetHeroInfo(heroId));
			unit._heroSlot.Level = level;
			unit._armyInfo = unit._heroSlot.SlotArmyInfo;
			unit._unitVars._heroID = heroId;
			unit._unitVars.Init(unit);
			unit._unitVars.CalcuateStats();
			return unit;
		}

		[Fact]
		public void AUnitStartsWithItsArmyHpAndAHitDealsAttackWithTerrainAndTypeAdvantageLessTheDefenceCut()
		{
			StartBattle();
			Unit attacker = MakeUnit(1, 1);
			Unit defender = MakeUnit(2, 10);
			Assert.Equal(1200, defender._unitVars.maxHp);
			Assert.Equal(1200, defender.hp);

			// Rolls of 5000 miss the 2% avoid and critical chances. Attack 110 at level 1, 120% on
			// this terrain, 150% water against fire = 198; defence 220 against level 1 cuts
			// 220 / 2 / 220 * 0.3 = 15%, leaving 168.
			_gm._avoidRandom = _gm._criticalRandom = 5000;
			Assert.Equal(168, BattleStatManager.Instance.CalcuateDamage(attacker, defender, false));
			Assert.False(BattleStatManager.Instance._avoid || BattleStatManager.Instance._critical);
		}

		[Fact]
		public void RollsBelowTheChanceDodgeOrCritOnlyOutsideThePreviewAndTheFlagsLastUntilTheNextTurn()
		{
			StartBattle();
			Unit attacker = MakeUnit(1, 1);
			Unit defender = MakeUnit(2, 10);
			BattleStatManager stats = BattleStatManager.Instance;

			// Avoid 100 at level 10 and critical 150 against level 10 are both 2%: rolls under 200.
			_gm._avoidRandom = _gm._criticalRandom = 199;
			Assert.Equal(0, stats.CalcuateDamage(attacker, defender, false));
			Assert.True(stats._avoid);
			Assert.False(stats._critical);

			Assert.Equal(168, stats.CalcuateDamage(attacker, defender, true));
			Assert.False(stats._avoid || stats._critical);

			// Critical damage 150 plus the neutral buff of 1 makes the hit 151%: 198 * 1.51 * 0.85.
			_gm._avoidRandom = 200;
			Assert.Equal(254, stats.CalcuateDamage(attacker, defender, false));
			Assert.True(stats._critical);
			Assert.False(stats._avoid);

			stats.OnTurnEnter();
			Assert.False(stats._avoid || stats._critical);
		}

		[Fact]
		public void WithoutARangeTableFootSoldiersHitTheFourTilesBesideThemAndOthersTheRingTwoAway()
		{
			StartBattle();
			for (int x = 0; x < 7; ++x)
			{
				_gm.map.Add(new List<Tile>());
				for (int y = 0; y < 7; ++y)
				{
					Tile tile = new GameObject("Tile").AddComponent<Tile>();
					tile.gridPosition = new Vector2(x, y);
					_gm.map[x].Add(tile);
				}
			}
			Unit swords = MakeUnit(1, 1);
			Unit bows = MakeUnit(2, 1);
			swords.gridPosition = bows.gridPosition = new Vector2(3, 3);
			Controller foot = swords.gameObject.AddComponent<Controller>().For(swords);
			Controller ranged = bows.gameObject.AddComponent<Controller>().For(bows);
			Tile at;

			Assert.True(foot.InAttackOrSkillRange(false, -1, _gm.map[3][4], out at));
			Assert.True(foot.InAttackOrSkillRange(false, -1, _gm.map[2][3], out at));
			Assert.False(foot.InAttackOrSkillRange(false, -1, _gm.map[4][4], out at));
			Assert.False(foot.InAttackOrSkillRange(false, -1, _gm.map[3][5], out at));

			Assert.True(ranged.InAttackOrSkillRange(false, -1, _gm.map[3][5], out at));
			Assert.True(ranged.InAttackOrSkillRange(false, -1, _gm.map[1][2], out at));
			Assert.False(ranged.InAttackOrSkillRange(false, -1, _gm.map[3][4], out at));
			Assert.False(ranged.InAttackOrSkillRange(false, -1, _gm.map[5][5], out at));

			// At the corner the cells off the map are left out.
			swords.gridPosition = Vector2.zero;
			Assert.True(foot.InAttackOrSkillRange(false, -1, _gm.map[1][0], out at));
			Assert.Same(_gm.map[1][0], at);
		}
	}
}
