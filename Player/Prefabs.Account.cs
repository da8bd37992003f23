using System.Linq;
using UnityEngine;

/// <summary>
/// The parts of the account and option dialogs: the account creation's step message label, the console kept hidden and the old
/// help's pages with their tabs.
/// </summary>
public static partial class GamePrefabs
{
	static void RegisterAccount()
	{
		// The step message that the join reports its steps on.
		Part<CreateAccountUI_Guest>(ui => ui._sceneStepMessage.AddComponent<UILabel>());

		// The console is kept hidden until OpenConsole shows it.
		Part<ConsoleUI>(ui => ui.gameObject.SetActive(false));

		// The old help: its pages, each with its tab button, the tab's sprite and its label.
		Part<HelpUI_Old>(ui =>
		{
			ui._goPageWindow = Children<UIWidget>(ui.gameObject, "Page", 3).Select(page => page.gameObject).ToArray();
			ui._pageButtonList = Children<UIButton>(ui.gameObject, "Tab", 3);
			ui._spPageButton = ui._pageButtonList.Select(tab => Child<UISprite>(tab.gameObject, "Sprite")).ToArray();
			ui._lbPageButton = ui._pageButtonList.Select(tab => Child<UILabel>(tab.gameObject, "Label")).ToArray();
		});
	}
}
