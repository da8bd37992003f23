using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The engine stand-in's frame loop and objects are global, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace eNetData.Tests
{
	public class TableTests
	{
		// The Data folder shipped beside the scripts, found from this file's place in the repository.
		internal static string ShippedData([CallerFilePath] string testFile = "")
		{
			return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", "..", "002_eNetData", "Data"));
		}

		[Fact]
		public void TablesLoadFromTheShippedBundlesThroughTheLoaderAndDbManager()
		{
			PlayerHost.DataPath = ShippedData();

			GameObject root = new GameObject("GameGlobal");
			BundleManager bundles = root.AddComponent<BundleManager>();
			bundles._bundleLoader = root.AddComponent<BundleLoader>();
			bundles._bundleLoader._bundleTableLocal = Resources.Load("BundleTable", typeof(TextAsset)) as TextAsset;
			bundles._atlasMatTable = ScriptableObject.CreateInstance<AtlasMaterialTable>();
			DbManager db = root.AddComponent<DbManager>();
			BundleManager._instance = bundles;
			DbManager._instance = db;

			bundles.Init(string.Empty);
			// The bundle files are read in the background, so frames run until they are in.
			Stopwatch wait = Stopwatch.StartNew();
			while (!bundles._bundleLoader._allBundleLoaded && wait.Elapsed.TotalSeconds < 10)
			{
				PlayerHost.Step();
			}
			Assert.True(bundles._bundleLoader._allBundleLoaded);
			bundles.InitAtlasTextures();

			db.Init();

			// A hero the offline login gives, with the skill its first slot uses.
			HeroInfo hero = db._data_hero.GetHeroInfo(1001);
			Assert.NotNull(hero);
			SkillInfo strike = db._data_skill.GetData(hero.active_skill1);
			Assert.Equal(SkillType.ATTACK, strike.type);
			Assert.False(strike.IsForAlly());

			// The second skill heals the caster without choosing a target and drops no buff object.
			SkillInfo mend = db._data_skill.GetData(hero.active_skill2);
			Assert.True(mend.IsInstantBuff());
			Assert.True(mend.IsHealSkill());
			Assert.Equal(-1, mend.GetBuffObjectIndex());

			// The string table fills the arguments, and an unknown key comes back as itself.
			Assert.Equal("Ardin", StringUtil.GetString(hero.name));
			Assert.Equal("3 days left", StringUtil.GetString("Time_DayFormat", "3"));
			Assert.Equal("No_Such_Key", StringUtil.GetString("No_Such_Key"));

			// The hero's army names the unit model the battle places.
			UnitInfo unit = db._data_unitInfo.GetUnitInfo(db._data_Army.GetArmyInfo(hero.army_type, 0).model);
			Assert.Equal(1, unit.memberCount);
			Assert.Equal(2, db._data_SkillLevel.GetMaxLevel());

			// Tables no job reads a row of still load, empty.
			Assert.Empty(db._data_MapGroup._dataList);
			Assert.Equal("Tip_1", db._data_Tip.GetRandomTip().Tip_StringKey);
		}
	}
}
