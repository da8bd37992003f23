/*
 * A popup with two tab pages, a defense deck page and a ban deck page, of which only one is shown
 * at a time. OnInitialize initializes both pages, and each OnOpen starts on the defense page.
 * Switching tabs or closing first asks the visible page's CanClose. On refusal, the page's error
 * text appears in a one-button message box and nothing changes.
 */
using UnityEngine;

public class ConquestDefenseDeckUI : wUIPopup
{
	public ConquestDefenseDeckUI_DefDeck _defenseDeckPage;
	public ConquestDefenseDeckUI_BanDeck _banDeckPage;
	public UIButton _defenseDeckButton;
	public UIButton _banDeckButton;
	public UILabel _title;

	public ConquestDefenseDeckUI() : base(eUI.ConquestDefenseDeck)
	{
	}

	/// <summary>
	/// Shows the defense page and swaps tab sprites: the shown tab's button gets "btn_015" and the
	/// other gets "btn_017". ShowBanDeck mirrors this. Every reference is null-checked, so an
	/// unassigned one only skips its own step.
	/// </summary>
	void ShowDefenseDeck()
	{
		if (_defenseDeckPage != null)
		{
			_defenseDeckPage.SetVisible(true);
		}

		if (_banDeckPage != null)
		{
			_banDeckPage.SetVisible(false);
		}

		if (_defenseDeckButton != null)
		{
			_defenseDeckButton.normalSprite = "btn_015";
		}

		if (_banDeckButton != null)
		{
			_banDeckButton.normalSprite = "btn_017";
		}

		if (_title != null)
		{
			_title.text = StringUtil.GetString("Conquest_DefenseDeck");
		}
	}

	void ShowBanDeck()
	{
		if (_banDeckPage != null)
		{
			_banDeckPage.SetVisible(true);
		}

		if (_defenseDeckPage != null)
		{
			_defenseDeckPage.SetVisible(false);
		}

		if (_banDeckButton != null)
		{
			_banDeckButton.normalSprite = "btn_015";
		}

		if (_defenseDeckButton != null)
		{
			_defenseDeckButton.normalSprite = "btn_017";
		}

		if (_title != null)
		{
			_title.text = StringUtil.GetString("Conquest_BanDeck");
		}
	}

	public override void OnInitialize()
	{
		base.OnInitialize();

		if (_banDeckPage != null)
		{
			_banDeckPage.Initialize();
		}

		if (_defenseDeckPage != null)
		{
			_defenseDeckPage.Initialize();
		}
	}

	/// <summary>
	/// Every open resets to the defense tab, whichever page was shown when the popup last closed.
	/// </summary>
	public override void OnOpen(params object[] parameters)
	{
		base.OnOpen();
		ShowDefenseDeck();
	}

	public override void OnRefreshUI()
	{
		base.OnRefreshUI();
	}

	/// <summary>
	/// Does nothing if the defense page is already showing. The ban page is only asked while it is
	/// visible. If it refuses, for example while its save is busy, the tab stays put. A refusal
	/// with an empty error text stays silent.
	/// </summary>
	public void OnClick_DefenseDeckPage()
	{
		if (_defenseDeckPage != null && !_defenseDeckPage.IsVisible)
		{
			bool canChange = true;
			string err = null;
			if (_banDeckPage != null && _banDeckPage.IsVisible && !_banDeckPage.CanClose(out err))
			{
				canChange = false;
			}

			if (canChange)
			{
				ShowDefenseDeck();
			}
			else if (!string.IsNullOrEmpty(err))
			{
				UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), err, null);
			}
		}
	}

	public void OnClick_BanDeckPage()
	{
		if (_banDeckPage != null && !_banDeckPage.IsVisible)
		{
			bool canChange = true;
			string err = null;
			if (_defenseDeckPage != null && _defenseDeckPage.IsVisible && !_defenseDeckPage.CanClose(out err))
			{
				canChange = false;
			}

			if (canChange)
			{
				ShowBanDeck();
			}
			else if (!string.IsNullOrEmpty(err))
			{
				UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), err, null);
			}
		}
	}

	/// <summary>
	/// Only the visible page can veto, and the defense page is checked first. If neither page is
	/// visible, or both references are null, the popup closes unconditionally.
	/// </summary>
	public void OnClick_Close()
	{
		if (_defenseDeckPage != null && _defenseDeckPage.IsVisible)
		{
			string err;
			if (_defenseDeckPage.CanClose(out err))
			{
				Close();
			}
			else if (!string.IsNullOrEmpty(err))
			{
				UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), err, null);
			}
		}
		else if (_banDeckPage != null && _banDeckPage.IsVisible)
		{
			string err;
			if (_banDeckPage.CanClose(out err))
			{
				Close();
			}
			else if (!string.IsNullOrEmpty(err))
			{
				UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), err, null);
			}
		}
		else
		{
			Close();
		}
	}
}
