/*
 * Tests three model pieces directly, without screens or a server. The touch-step test drives the
 * shared Tutorial and UserTutorial singletons. Registering a step makes it the active action, and
 * a matching touch check marks it touched. Two updates then finish the step and drop it. The other
 * tests build plunder data and a reward row in place and read them back through their getters.
 */
using System.Collections.Generic;
using eNetData.Common;
using Xunit;

namespace eNetData.Tests
{
	public class ModelTests
	{
		// A touch step that finishes once touched, as the tutorial's touch steps do.
		class TouchStep : TutorialAction.Base
		{
			/// <summary>
			/// Sets up a step of the given touch type; the test expects only checks of that same
			/// type to act on it.
			/// </summary>
			public TouchStep(TutorialAction.eEventTouchType type) : base(Tutorial.Instance)
			{
				eventType = TutorialAction.eEventType.Touch;
				eventTouchType = type;
			}

			/// <summary>
			/// Defers to the base first and changes nothing when the base answers false; a touched
			/// step turns Finished but still returns true.
			/// </summary>
			protected override bool OnUpdate()
			{
				if (!base.OnUpdate())
				{
					return false;
				}
				if (isTouched)
				{
					State = TutorialState.Finished;
				}
				return true;
			}
		}

		[Fact]
		public void ATouchStepTriggersItsScreenOnceThenStaysFinishedForOneUpdateBeforeTheTutorialMovesOn()
		{
			TouchStep step = new TouchStep(TutorialAction.eEventTouchType.Territory_DongeonTouch);
			UserTutorial.Instance.RegisterAction(step);
			Assert.Same(step, Tutorial.ActiveAction);
			Assert.True(step.IsActive);

			// Only the screen of this touch type acts, and only once.
			Assert.False(Tutorial.IsTouchActionFinished(TutorialAction.eEventTouchType.Territory_ConquestTouch, false, true));
			Assert.False(Tutorial.IsTouchActionFinished(TutorialAction.eEventTouchType.Territory_DongeonTouch));
			Assert.True(Tutorial.IsTouchActionFinished(TutorialAction.eEventTouchType.Territory_DongeonTouch, false, true));
			Assert.False(Tutorial.IsTouchActionFinished(TutorialAction.eEventTouchType.Territory_DongeonTouch, false, true));

			// The first update finishes the touched step, but it stays the active action for this
			// update.
			UserTutorial.Instance.Update();
			Assert.Same(step, Tutorial.ActiveAction);
			Assert.True(step.IsFinished);

			// The second update removes the finished step, leaving the tutorial with no action.
			UserTutorial.Instance.Update();
			Assert.Null(Tutorial.ActiveAction);
			Assert.False(UserTutorial.hasAction());
		}

		[Fact]
		public void PlunderBattleResultKeepsPaidResetsWhileAResetMissionReplacesThem()
		{
			ConquestPlunderData plunder = new ConquestPlunderData();
			plunder.setData(new List<ConquestMapPlunderData> {
				new ConquestMapPlunderData { MapID = 207, PlunderMissionResetTime = 500, PlunderMissionRewardCount = 2, ResetCount = 3 }
			});

			// A battle result carries no reset count.
			plunder.updateData(new ConquestMapPlunderData { MapID = 207, PlunderMissionResetTime = 900, PlunderMissionRewardCount = 3 }, true);
			// Reward count 3 and reset time 900 come from the battle result, while the reset count
			// 3 survives though the update carried none.
			Assert.Equal(3, plunder.getRewardCount(207));
			Assert.Equal(900, plunder.getResetTime(207));
			Assert.Equal(3, plunder.getResetCount(207));

			// A paid reset zeroes the rewards and sets the server's reset count.
			plunder.updateData(new ConquestMapPlunderData { MapID = 207, PlunderMissionResetTime = plunder.getResetTime(207), ResetCount = 4 }, false);
			Assert.Equal(0, plunder.getRewardCount(207));
			Assert.Equal(900, plunder.getResetTime(207));
			Assert.Equal(4, plunder.getResetCount(207));

			// A map never set, such as 208, reads a reset count of 0.
			Assert.Equal(0, plunder.getResetCount(208));
		}

		[Fact]
		public void LevelUpPackageRewardGivesOnlyTheSlotsItsRowCounts()
		{
			LevelUpPackage_RewardInfo row = new LevelUpPackage_RewardInfo {
				index = 11, level = 20, rewardCount = 2,
				reward_type1 = (int)eDetailItemType.Gold, reward_value1 = 5000,
				reward_type2 = 0, reward_index2 = 3001, reward_value2 = 1,
				reward_type3 = (int)eDetailItemType.Gold, reward_value3 = 9999,
			};
			// With rewardCount 2, slot index 2 reads 0 despite its 9999, and index -1 also reads
			// 0.
			LevelUpPackageRewardItem reward = new LevelUpPackageRewardItem(row);

			Assert.Equal(eDetailItemType.Gold, reward.GetRewardItemType(0));
			Assert.Equal(5000, reward.GetRewardItemAmount(0));
			Assert.Equal(3001, reward.GetRewardItemIndex(1));
			Assert.Equal(0, reward.GetRewardItemAmount(2));
			Assert.Equal(0, reward.GetRewardItemAmount(-1));
		}
	}
}
