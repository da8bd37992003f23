/*
 * Checks a dialog's lifecycle by logging each overridden hook in order. The dialog is already
 * visible after creation, and Open shows it before OnOpen and OnRefreshUI.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace eNetData.Tests
{
	public class UITests
	{
		public class LoggingDialog : wUIDialog
		{
			public List<string> Calls = new List<string>();

			public LoggingDialog() : base(eUI.Quit) {}

			public override void OnOpen(params object[] parameters) { Calls.Add("open:" + parameters.Length); }
			public override void OnShow() { Calls.Add("show"); SetVisible(true); }
			public override void OnRefreshUI() { Calls.Add("refresh"); }
			public override void OnUpdate() { Calls.Add("update"); }
			public override void OnHide() { Calls.Add("hide"); }
			public override void OnClose() { Calls.Add("close"); }
		}

		[Fact]
		public void ACreatedDialogIsOnScreenOpenShowsItBeforeOnOpenAndRefreshAndItClosesOnlyOnce()
		{
			LoggingDialog dlg = new GameObject("dialog").AddComponent<LoggingDialog>();
			dlg.SetOpenEffect(false);

			dlg.UpdateFrame();
			Assert.True(dlg.IsVisible);

			dlg.Open(1, "a");
			Assert.True(dlg.IsVisible);
			dlg.UpdateFrame();

			dlg.Close();
			dlg.Close();
			Assert.False(dlg.IsVisible);
			// In this order the first update comes before Open, and open:2 counts the two
			// arguments. A single hide and close show that the second Close does nothing.
			Assert.Equal(new[] { "update", "show", "open:2", "refresh", "update", "hide", "close" }, dlg.Calls);
		}
	}
}
