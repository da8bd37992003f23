using System.Linq;
using UnityEngine;
using Xunit;

namespace eNetData.Tests
{
	/// <summary>
	/// The account (creation, the tutorial battle, the next start's login), the options dialog and what it opens,
	/// the quit dialog and the new user's tutorial in Territory, each run as the player's taps run them.
	/// </summary>
	public class AccountTests
	{
		static GameInfo Info { get { return ns.Single<GameInfo>.Instance; } }

		// A new data folder: the start screen's tap finds no member, the account is created with the name typed, the
		// tutorial battle starts with its prologue and its script, the player leaves it from the pause menu, and the
		// next start logs the account in at the tutorial step it has reached.
		[Fact]
		public void ANewPlayerCreatesTheAccountPlaysTheTutorialBattleAndTheNextStartLogsIn()
		{
			try
			{
				GameStart.New("AccountNew");
				Assert.Equal(GameScenes.Intro, PlayerHost.CurrentScene);
				Assert.NotNull(UIManager.Instance.FindPopup(eUI.CreateAccount));

				PlayerCommands.Do("type CreateAccountUI_Guest._accountName Hero7");
				PlayerCommands.Do("tap CreateAccountUI_Guest.OnClick_ConfirmAccount");

				Assert.Equal(GameScenes.Battle, PlayerHost.CurrentScene);
				Assert.Equal(BattleMode.SINGLE_PLAY_TUTORIAL, Object.FindObjectOfType<scBattle>()._battleSceneInfo._battleMode);
				Assert.Equal("Hero7", Info.User.UserName);
				// The script starts once the prologue is over.
				SinglePlayScript_TutorialGlobal script = SinglePlayScriptManager.Inst.scriptInst as SinglePlayScript_TutorialGlobal;
				Assert.Equal(1, script.getStep(null));
				Assert.Null(UIManager.Instance.FindPopup(eUI.TutorialPrologue));

				PlayerCommands.Do("tap UIEventTrigger.OnClick Pause");
				PlayerCommands.Do("tap PauseMenuPanel.OnBattleExit");
				PlayerCommands.Do("tap MessageBox2.OnClick_Ok");
				// Conquest, from where the tutorial's first step sends the player on to Territory.
				Assert.Contains(PlayerHost.CurrentScene, new[] { GameScenes.Conquest, GameScenes.Territory });

				GameStart.Restart();
				Assert.Equal(GameScenes.Territory, PlayerHost.CurrentScene);
				Assert.Equal("Hero7", Info.User.UserName);
				Assert.Equal(ZalvanorSignIn.UserID, ns.Single<LocalDB>.Instance.Account.UserID);
				Assert.Equal(0, Tutorial.Step);
				Assert.NotNull(Tutorial.GetTutorialUI());
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// The name is checked before anything is sent: one character is too short, and no account is made, so the
		// next start asks for one again.
		[Fact]
		public void ATooShortNameIsRefusedAndNoAccountIsMade()
		{
			try
			{
				GameStart.New("AccountName");
				PlayerCommands.Do("type CreateAccountUI_Guest._accountName a");
				PlayerCommands.Do("tap CreateAccountUI_Guest.OnClick_ConfirmAccount");

				Assert.True(OnScreen.Shows("Account_NameLength"));
				Assert.Equal(GameScenes.Intro, PlayerHost.CurrentScene);
				GameStart.Restart();
				Assert.Equal(GameScenes.Intro, PlayerHost.CurrentScene);
				Assert.NotNull(UIManager.Instance.FindPopup(eUI.CreateAccount));
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// The options: music and push turned off are kept, music on this device and push by the server, whose login
		// hands it back; the dialog shows them off after a restart.
		[Fact]
		public void MusicAndPushTurnedOffInTheOptionsStayOffAfterARestart()
		{
			try
			{
				GameStart.Fresh("Options");
				PlayerCommands.Do("tap MenuBarHandler.OnClick_Option");
				GameOptionUI options = Object.FindObjectOfType<GameOptionUI>();
				Assert.True(options._bgm.value);
				PlayerCommands.Do("tap GameOptionUI.OnClick_BGM");
				PlayerCommands.Do("tap GameOptionUI.OnClick_PushMessage");
				Assert.False(options._bgm.value);
				Assert.False(ns.Single<LocalDB>.Instance.Option.BGM);

				GameStart.Restart();
				Assert.False(ns.Single<LocalDB>.Instance.Option.BGM);
				Assert.False(ns.Single<LocalDB>.Instance.Option.PushMessage);
				Assert.True(ns.Single<LocalDB>.Instance.Option.SoundEffect);
				PlayerCommands.Do("tap MenuBarHandler.OnClick_Option");
				options = Object.FindObjectOfType<GameOptionUI>();
				Assert.False(options._bgm.value);
				Assert.False(options._pushMessage.value);
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// The language chosen from the options, once confirmed, is the locale of the next start too.
		[Fact]
		public void TheLanguageChosenIsKeptAfterARestart()
		{
			try
			{
				GameStart.Fresh("Language");
				PlayerCommands.Do("tap MenuBarHandler.OnClick_Option");
				PlayerCommands.Do("tap GameOptionUI.OnClick_Language");
				PlayerCommands.Do("tap LanguageUI.OnClick_Korean");
				Assert.True(OnScreen.Shows("Language_SelectAsk"));
				PlayerCommands.Do("tap MessageBox2.OnClick_Ok");
				Assert.Equal(eGameLocale.Korean, ns.Single<GameLocale>.Instance.Locale);

				GameStart.Restart();
				Assert.Equal(eGameLocale.Korean, ns.Single<GameLocale>.Instance.Locale);
				Assert.Equal("Korean", Localization.language);
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// A coupon registers once: the server answers success, then that it was used; an empty code and one with a
		// sign are refused before anything is sent.
		[Fact]
		public void ACouponRegistersOnceAndCodesWithNothingOrSignsAreRefused()
		{
			try
			{
				GameStart.Fresh("Coupon");
				PlayerCommands.Do("tap MenuBarHandler.OnClick_Option");
				PlayerCommands.Do("tap GameOptionUI.OnClick_Coupon");
				PlayerCommands.Do("type CouponUI._couponNumber ABCD-1234");
				PlayerCommands.Do("tap CouponUI.OnClick_Send");
				Assert.True(OnScreen.Shows("System_Coupon_Success_Title"));
				PlayerCommands.Do("tap MessageBox1.OnClick_Ok");
				PlayerCommands.Do("tap CouponUI.OnClick_Send");
				Assert.True(OnScreen.Shows("System_Coupon_Msg3"));

				PlayerCommands.Do("type CouponUI._couponNumber");
				PlayerCommands.Do("tap CouponUI.OnClick_Send");
				Assert.True(OnScreen.Shows("System_Coupon_Msg1"));
				PlayerCommands.Do("type CouponUI._couponNumber AB#12");
				PlayerCommands.Do("tap CouponUI.OnClick_Send");
				Assert.True(OnScreen.Shows("System_Coupon_Msg2"));
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// The help from the options opens on its first page and its tabs turn the pages.
		[Fact]
		public void TheHelpOpensOnItsFirstPageAndItsTabsTurnThePages()
		{
			try
			{
				GameStart.Fresh("Help");
				PlayerCommands.Do("tap MenuBarHandler.OnClick_Option");
				PlayerCommands.Do("tap GameOptionUI.OnClick_Help");
				HelpUI_Old help = Object.FindObjectOfType<HelpUI_Old>();
				Assert.True(help._goPageWindow[0].activeSelf);
				Assert.False(help._goPageWindow[1].activeSelf);

				PlayerCommands.Do("tap HelpUI_Old.OnClick_ShowPage02");
				Assert.False(help._goPageWindow[0].activeSelf);
				Assert.True(help._goPageWindow[1].activeSelf);
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// Withdrawing, once confirmed, deletes the account: the game goes back to the start screen, whose tap finds
		// no member and asks for a new account.
		[Fact]
		public void AWithdrawnAccountIsGoneAndTheStartAsksForANewOne()
		{
			try
			{
				GameStart.Fresh("Withdraw");
				PlayerCommands.Do("tap MenuBarHandler.OnClick_Option");
				PlayerCommands.Do("tap GameOptionUI.OnClick_Withdraw");
				PlayerCommands.Do("tap MessageBox2.OnClick_Ok");

				Assert.Equal(GameScenes.Intro, PlayerHost.CurrentScene);
				GameScenes.Play(3600);
				Assert.NotNull(UIManager.Instance.FindPopup(eUI.CreateAccount));
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// Escape opens the quit dialog and closes it again, does nothing while the console is shown, and the dialog's
		// OK quits the game.
		[Fact]
		public void EscapeTogglesTheQuitDialogButNotOverTheConsoleAndOkQuits()
		{
			try
			{
				GameStart.Fresh("Quit");
				// The popups of the day's first entry: attendance, then the dashboard and the special attendance.
				PlayerCommands.Do("tap AttendanceUI.OnClick_Dialog");
				PlayerCommands.Do("tap ConquestDashboardUI.OnClick_Close");
				PlayerCommands.Do("tap SpecialAttendanceUI.OnClick_Close");
				PlayerCommands.Do("tap UIManager.OpenConsole");
				PlayerCommands.Do("type ConsoleUI._cmdLine help");
				PlayerCommands.Do("tap ConsoleUI.OnClick_Run");
				Assert.True(OnScreen.Shows("-- command list"));
				PlayerCommands.Do("key Escape");
				Assert.False(UIManager.Instance.IsOpenedQuitDialog());
				PlayerCommands.Do("tap ConsoleUI.OnClick_Close");

				PlayerCommands.Do("key Escape");
				Assert.True(UIManager.Instance.IsOpenedQuitDialog());
				PlayerCommands.Do("key Escape");
				Assert.False(UIManager.Instance.IsOpenedQuitDialog());
				PlayerCommands.Do("key Escape");
				PlayerCommands.Do("tap QuitDialogHandler.OnOk");
				Assert.True(PlayerHost.QuitRequested);
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// A new user's first tutorial step in Territory: its dialogue, then its touch, which opens the hero inventory;
		// the step is saved and the next one begins.
		[Fact]
		public void TheTutorialsDialogueThenItsTouchOpensTheHeroInventoryAndTheStepIsSaved()
		{
			try
			{
				GameStart.Joined("Tutorial", 0);
				Assert.True(OnScreen.Shows("Tutorial_Hero_1"));
				PlayerCommands.Do("tap TutorialUI_Dialogue.OnClick_PlayNext");
				Assert.True(OnScreen.Shows("Tutorial_Hero_2"));
				PlayerCommands.Do("tap TutorialUI_Dialogue.OnClick_PlayNext");
				Assert.Null(UIManager.Instance.FindPopup(eUI.HeroInventory));

				PlayerCommands.Do("tap TutorialUI.OnClick_Test");
				Assert.NotNull(UIManager.Instance.FindPopup(eUI.HeroInventory));
				Assert.Equal(1, Tutorial.Step);
				Assert.True(OnScreen.Shows("Tutorial_HeroInventory_1"));
			}
			finally
			{
				GameStart.Reset();
			}
		}

		// A start resumes after the step saved; the last step, which has no action of its own, is saved as soon as
		// the step before ends, and the client keeps it, so the next start has no tutorial.
		[Fact]
		public void TheTutorialResumesAfterTheSavedStepAndItsLastStepIsKept()
		{
			try
			{
				GameStart.Joined("TutorialResume", 1);
				Assert.True(OnScreen.Shows("Tutorial_StepName_2"));
				PlayerCommands.Do("tap TutorialUI_Dialogue.OnClick_PlayNext");
				Assert.Equal(GameStart.LastTutorialStep(), Tutorial.Step);

				GameStart.Restart();
				Assert.Equal(GameStart.LastTutorialStep(), Tutorial.Step);
				Assert.Null(Tutorial.GetTutorialUI());
			}
			finally
			{
				GameStart.Reset();
			}
		}
	}
}
