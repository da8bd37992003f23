/*
 * Runs a tabbed help popup whose page windows, tab buttons, tab sprites and tab labels are
 * parallel arrays matched by index. Opening the popup resets to page 0, clears each tab's click
 * cooldown, shows the first window and hides the rest. Tab clicks go through ChangePage, which
 * swaps only the old and new windows. Every page change ends in RefreshUI. Its OnRefreshUI
 * override restyles each tab sprite and label as on or off by comparing the tab's index with the
 * current page.
 */
using UnityEngine;


public class HelpUI_Old : wUIPopup
{
    #region Variables

    public GameObject[]                 _goPageWindow;
    public UIButton[]                   _pageButtonList;

    public UISprite[]                   _spPageButton;
    public UILabel[]                    _lbPageButton;

    public Color                        _colorPageButtonOn = Color.white;
    public Color                        _colorPageButtonOff = Color.gray;
    public string                       _namePageButtonOn = "003_2";
    public string                       _namePageButtonOff = "003_1";

    /// <summary>
    /// Index of the visible page, shared by ShowPage, ChangePage and the tab restyling. It can hold
    /// an index past the end of the arrays, in which case no window is shown and no tab is styled
    /// as on.
    /// </summary>
    private int                         _currentPage;

    #endregion Variables

    #region Functions

    public HelpUI_Old() : base(eUI.Help_Old)
    {
    }

    /// <summary>
    /// Passes false to CheckClickTime on every non-null tab button when the popup opens. A null
    /// array or null entries are skipped.
    /// </summary>
    private void DeactiveClickCooltime()
    {
        if (_pageButtonList == null)
        {
            return;
        }

        for (int i = 0; i < _pageButtonList.Length; ++i)
        {
            if (_pageButtonList[i] != null)
            {
                _pageButtonList[i].CheckClickTime(false);
            }
        }
    }

    /// <summary>
    /// The four Get helpers return the element at the index, or null when the array is missing or
    /// the index is out of range, so callers need only a null check.
    /// </summary>
    private GameObject      GetPage(int index)
    {
        if (_goPageWindow != null && 0 <= index && index < _goPageWindow.Length)
        {
            return _goPageWindow[index];
        }

        return null;
    }

    private UIButton        GetTabButton(int index)
    {
        if (_pageButtonList != null && 0 <= index && index < _pageButtonList.Length)
        {
            return _pageButtonList[index];
        }

        return null;
    }

    private UISprite        GetTabButtonImage(int index)
    {
        if (_spPageButton != null && 0 <= index && index < _spPageButton.Length)
        {
            return _spPageButton[index];
        }

        return null;
    }

    private UILabel         GetTabButtonText(int index)
    {
        if (_lbPageButton != null && 0 <= index && index < _lbPageButton.Length)
        {
            return _lbPageButton[index];
        }

        return null;
    }

    //----------------------------------------------------------------
    public override void OnOpen( params object[] parameters )
    {
        base.OnOpen(parameters);

        // Opening always starts on the first page, whatever page was showing when the popup last
        // closed.
        _currentPage = 0;
        DeactiveClickCooltime();
        ShowPage(_currentPage);
    }

    public override void OnRefreshUI()
    {
        base.OnRefreshUI();

        if( _spPageButton != null )
        {
            for (int i = 0; i < _spPageButton.Length; ++i)
            {
                if( _spPageButton[i] != null )
                {
                    // Example: with three tabs and _currentPage 1, tab 1 gets the on sprite name
                    // and tabs 0 and 2 get the off name. Labels follow the same rule with the two
                    // colors.
                    _spPageButton[i].spriteName = (i == _currentPage) ? _namePageButtonOn : _namePageButtonOff;
                }                
            }
        }

        if (_lbPageButton != null)
        {
            for (int i = 0; i < _lbPageButton.Length; ++i)
            {
                if (_lbPageButton[i] != null)
                {
                    _lbPageButton[i].color = (i == _currentPage) ? _colorPageButtonOn : _colorPageButtonOff;
                }
            }
        }
    }

    //----------------------------------------------------------------
    void ShowPage(int pageIndex)
    {
        // The index is stored before the null check, so the current page is recorded even when
        // there are no windows to toggle. In that case RefreshUI is not reached.
        _currentPage = pageIndex;
        if (_goPageWindow == null)
        {
            return;
        }

        // Active widow accord to page index
        if (_goPageWindow != null)
        {
            for (int i = 0; i < _goPageWindow.Length; ++i)
            {
                if (_goPageWindow[i] != null)
                {
                    // Every window is toggled, unlike in ChangePage, so this leaves exactly one
                    // window active no matter which were active before.
                    _goPageWindow[i].SetActive(i == pageIndex);
                }
            }
        }

        RefreshUI();
    }

    void ChangePage(int pageIndex)
    {
        // Clicking the tab of the page already shown does nothing, not even a refresh.
        if (_currentPage == pageIndex)
        {
            return;
        }

        // Active window accord to page index
        GameObject pageWindow = GetPage(_currentPage);
        // Only the old and new windows are toggled, which relies on ShowPage having left just the
        // current one active. An out-of-range index yields null and is skipped.
        if (pageWindow != null)
        {
            pageWindow.SetActive(false);
        }

        _currentPage = pageIndex;

        pageWindow = GetPage(_currentPage);
        if (pageWindow != null)
        {
            pageWindow.SetActive(true);
        }

        RefreshUI();
    }

    //---------------------------------------------------------------------
    public void OnClick_ShowPage01()
    {
        // Each handler maps its one-based button number to a zero-based page index, so Page01 is
        // index 0 and Page10 is index 9.
        ChangePage(0);
    }

    public void OnClick_ShowPage02()
    {
        ChangePage(1);
    }

    public void OnClick_ShowPage03()
    {
        ChangePage(2);
    }

    public void OnClick_ShowPage04()
    {
        ChangePage(3);
    }

    public void OnClick_ShowPage05()
    {
        ChangePage(4);
    }

    public void OnClick_ShowPage06()
    {
        ChangePage(5);
    }

    public void OnClick_ShowPage07()
    {
        ChangePage(6);
    }

    public void OnClick_ShowPage08()
    {
        ChangePage(7);
    }

    public void OnClick_ShowPage09()
    {
        ChangePage(8);
    }

    public void OnClick_ShowPage10()
    {
        ChangePage(9);
    }

    //------------------------------------------------------------------------
    public void OnClick_Close()
    {
        Close();
    }

    #endregion
}
