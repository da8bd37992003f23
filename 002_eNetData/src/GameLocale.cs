/// <summary>
/// Defines per-locale character whitelists for player names and chat, a singleton that picks the
/// active whitelist and Localization language, and a dialog for switching between them. Each
/// LocaleCharSet subclass fills its base's _nameCheck and _chatCheck with character ranges in its
/// constructor. GameLocale builds all five sets up front. SetLocale() reads the saved language key
/// from LocalDB, maps it to an eGameLocale and points _locale at the matching set; until that call,
/// name and chat checks return false and chat filtering passes text through. LanguageUI asks for
/// confirmation, then assigns GameLocale.Locale, which also writes the new key back to LocalDB, and
/// redraws its buttons.
/// </summary>
public class KoreanCharSet : LocaleCharSet
{
    public KoreanCharSet() : base(eGameLocale.Korean)
    {
            _nameCheck.AddCharRange('0', '9');
            _nameCheck.AddCharRange('a', 'z');
            _nameCheck.AddCharRange('A', 'Z');
            // Korean names add the precomposed Hangul syllable block to the ASCII digits and
            // letters.
            _nameCheck.AddCharRange('가', '힣');

            // Chat allows every printable ASCII character from space to tilde.
            _chatCheck.AddCharRange(' ', '~');
            _chatCheck.AddCharRange('가', '힣');
            // Chat also admits standalone Hangul compatibility jamo, which names do not.
            _chatCheck.AddCharRange('ㄱ', 'ㅣ');
    }
}

public class JapaneseCharSet : LocaleCharSet
{
    public JapaneseCharSet() : base(eGameLocale.Japanese)
    {
            // Japanese names take only ASCII digits and letters, and chat only printable ASCII;
            // neither set gets a kana or kanji range.
            _nameCheck.AddCharRange('0', '9');
            _nameCheck.AddCharRange('a', 'z');
            _nameCheck.AddCharRange('A', 'Z');

            _chatCheck.AddCharRange(' ', '~');
    }
}

public class ChineseCharSet : LocaleCharSet
{
    public ChineseCharSet() : base(eGameLocale.Chinese)
    {
            _nameCheck.AddCharRange('0', '9');
            _nameCheck.AddCharRange('a', 'z');
            _nameCheck.AddCharRange('A', 'Z');
            // Unlike the Korean and Japanese sets, Chinese names also accept the whole printable
            // ASCII range, including spaces and punctuation.
            _nameCheck.AddCharRange(' ', '~');
            // The ranges that follow cover CJK ideograph blocks, compatibility ideographs and
            // radicals, and some of them overlap one another.
            _nameCheck.AddCharRange('㐀', '㶿');
            _nameCheck.AddCharRange('一', '龯');
            _nameCheck.AddCharRange('豈', '\uFAFF');
            _nameCheck.AddCharRange('⺀', '⿕');
            _nameCheck.AddCharRange('㐀', '䶿');
            _nameCheck.AddCharRange('一', '鿌');

            _chatCheck.AddCharRange(' ', '~');
            _chatCheck.AddCharRange('㐀', '㶿');
            _chatCheck.AddCharRange('一', '龯');
            _chatCheck.AddCharRange('豈', '\uFAFF');
            _chatCheck.AddCharRange('⺀', '⿕');
            _chatCheck.AddCharRange('㐀', '䶿');
            _chatCheck.AddCharRange('一', '鿌');
    }
}

public class TaiwaneseCharSet : LocaleCharSet
{
    public TaiwaneseCharSet() : base(eGameLocale.Taiwanese)
    {
            // Taiwanese uses the same name and chat ranges as Chinese; only the locale passed to
            // the base differs.
            _nameCheck.AddCharRange('0', '9');
            _nameCheck.AddCharRange('a', 'z');
            _nameCheck.AddCharRange('A', 'Z');
            _nameCheck.AddCharRange(' ', '~');
            _nameCheck.AddCharRange('㐀', '㶿');
            _nameCheck.AddCharRange('一', '龯');
            _nameCheck.AddCharRange('豈', '\uFAFF');
            _nameCheck.AddCharRange('⺀', '⿕');
            _nameCheck.AddCharRange('㐀', '䶿');
            _nameCheck.AddCharRange('一', '鿌');

            _chatCheck.AddCharRange(' ', '~');
            _chatCheck.AddCharRange('㐀', '㶿');
            _chatCheck.AddCharRange('一', '龯');
            _chatCheck.AddCharRange('豈', '\uFAFF');
            _chatCheck.AddCharRange('⺀', '⿕');
            _chatCheck.AddCharRange('㐀', '䶿');
            _chatCheck.AddCharRange('一', '鿌');
    }
}

public class GameLocale : ns.ISingleton
{
    /// <summary>
    /// The active set stays null until SetLocale runs, and every member below falls back when it is
    /// null.
    /// </summary>
    private LocaleCharSet _locale = null;

    private LocaleCharSet _eng = new EnglishCharSet();
    private LocaleCharSet _kor = new KoreanCharSet();
    private LocaleCharSet _jpn = new JapaneseCharSet();
    private LocaleCharSet _cha = new ChineseCharSet();
    private LocaleCharSet _twn = new TaiwaneseCharSet();

    public GameLocale() {}

    /// <summary>
    /// This is also the result for an unknown or empty saved key, and the value CheckLocale
    /// compares against before any locale is set.
    /// </summary>
    static public readonly eGameLocale DefaultLocale = eGameLocale.Taiwanese;

    public override void OnCreate() {}

    static public string GetDefaultLanguageKey()
    {
        // The returned keys match the strings ConvertToLocale accepts and SetLocale writes to
        // Localization.language; with DefaultLocale set to Taiwanese, this returns "Taiwanese".
        switch (DefaultLocale)
        {
            case eGameLocale.English:
                return "English";
            case eGameLocale.Korean:
                return "Korean";
            case eGameLocale.Japanese:
                return "Japanese";
            case eGameLocale.Chinese:
                return "Chinese";
            case eGameLocale.Taiwanese:
                return "Taiwanese";
        }
        return string.Empty;
    }

    private eGameLocale ConvertToLocale(string lang)
    {
        // Matching is exact and case-sensitive, so "english", an empty key or a null key falls
        // through to DefaultLocale.
        if (!string.IsNullOrEmpty(lang))
        {
            if (lang.Equals("English"))
                return eGameLocale.English;

            if (lang.Equals("Korean"))
                return eGameLocale.Korean;

            if (lang.Equals("Japanese"))
                return eGameLocale.Japanese;

            if (lang.Equals("Chinese"))
                return eGameLocale.Chinese;

            if (lang.Equals("Taiwanese"))
                return eGameLocale.Taiwanese;
       }
       return DefaultLocale;
    }

    public void SetLocale()
    {
        eGameLocale locale = DefaultLocale;

        LocalDB localDB = ns.Single<LocalDB>.Instance;
        // Without a saved language the default is applied but not written back to LocalDB; only
        // the Locale setter persists a choice.
        if (localDB.Language.HasLanguage())
            locale = ConvertToLocale(localDB.Language.Language);
        
        SetLocale(locale);
    }

    private void SetLocale(eGameLocale loc)
    {
        switch (loc)
        {
            case eGameLocale.Korean:
                _locale = _kor;
                Localization.language = "Korean";
                break;
            case eGameLocale.Japanese:
                _locale = _jpn;
                Localization.language = "Japanese";
                break;
            case eGameLocale.Chinese:
                _locale = _cha;
                Localization.language = "Chinese"; //중국어 간체
                break;
            case eGameLocale.Taiwanese:
                _locale = _twn;
                Localization.language = "Taiwanese"; //중국어 번체
                break;
            case eGameLocale.English:
            // Any enum value not listed above also lands on the English set and language.
            default:
                _locale = _eng;
                Localization.language = "English";
                break;
        }
    }

    public bool CheckLocale(eGameLocale loc)
    {
        // Before SetLocale runs, this compares against DefaultLocale, so LanguageUI still treats
        // Taiwanese as the current language.
        if (_locale != null)
            return (_locale.Locale == loc);

        return (DefaultLocale == loc);
    }

    /// <summary>
    /// The getter falls back to Taiwanese, the same value as DefaultLocale. The setter applies the
    /// locale first and then stores Localization.language in LocalDB, so the saved key is the one
    /// the switch chose; for example, an unlisted value saves "English".
    /// </summary>
    public eGameLocale Locale { get { return (_locale != null) ? _locale.Locale : eGameLocale.Taiwanese; } set { SetLocale(value); ns.Single<LocalDB>.Instance.Language.Language = Localization.language; } }

    public bool IsValidCharacterSet_Name(string name)
    {
        // Returns false for any input until a locale is active.
        return (_locale != null) ? _locale.NameCharSet.IsValid(name) : false;
    }

    public bool IsValidCharacterSet_Chat(string msg)
    {
        return (_locale != null) ? _locale.ChatCharSet.IsValid(msg) : false;
    }

    public string FilteredString_Chat(string msg)
    {
        // Returns the message untouched when no locale is active.
        return (_locale != null) ? _locale.ChatCharSet.Filter(msg) : msg;
    }
}

public class LanguageUI : wUIDialog
{
    public UIButton _btnEnglish;
    public UIButton _btnKorean;
    public UIButton _btnJapanese;
    public UIButton _btnChinese;
    public UIButton _btnTaiwanese;

    public LanguageUI() : base(eUI.Language) {}

    public override void OnOpen(params object[] parameters)
    {
        base.OnOpen();
    }

    public override void OnClose()
    {
        base.OnClose();
    }

    private void SelectLanguage(eGameLocale loc)
    {
        // Picking the current language does nothing and does not open the confirmation box.
        if (ns.Single<GameLocale>.Instance.CheckLocale(loc))
            return;

        UIManager.Instance.OpenMessageBox2(StringUtil.GetString("Language_Select"),
            StringUtil.GetString("Language_SelectAsk"),
            delegate
            {
                // Confirming switches and persists the locale and redraws the buttons while the
                // dialog stays open; cancelling closes it.
                ns.Single<GameLocale>.Instance.Locale = loc;
                RefreshUI();
            },
            delegate
            {
                CloseMe();
            });
    }

    private void SetButtonImage(UIButton btn, bool selected)
    {
        if (btn == null)
            return;

        // Each state uses one sprite for both hover and pressed.
        btn.normalSprite = (selected) ? "003_3" : "003_1";
        btn.hoverSprite = (selected) ? "003_4" : "003_2";
		btn.pressedSprite = (selected) ? "003_4" : "003_2";
    }

    public override void OnRefreshUI()
    {
        base.OnRefreshUI();

        // At most one button gets the selected sprites, because each one is compared against the
        // same current locale.
        eGameLocale curLoc = ns.Single<GameLocale>.Instance.Locale;
        SetButtonImage(_btnEnglish, (curLoc == eGameLocale.English));
        SetButtonImage(_btnKorean, (curLoc == eGameLocale.Korean));
        SetButtonImage(_btnJapanese, (curLoc == eGameLocale.Japanese));
        SetButtonImage(_btnChinese, (curLoc == eGameLocale.Chinese));
        SetButtonImage(_btnTaiwanese, (curLoc == eGameLocale.Taiwanese));
    }

    private void CloseMe()
    {
        UIManager.Instance.ClosePopup(this);
    }

    public void OnClick_English()
    {
        SelectLanguage(eGameLocale.English);
    }

    public void OnClick_Korean()
    {
        SelectLanguage(eGameLocale.Korean);
    }

    public void OnClick_Japanese()
    {
        SelectLanguage(eGameLocale.Japanese);
    }

    public void OnClick_Chinese()
    {
        SelectLanguage(eGameLocale.Chinese);
    }

    public void OnClick_Taiwanese()
    {
        SelectLanguage(eGameLocale.Taiwanese);
    }

    public void OnClick_Close()
    {
        CloseMe();
    }
}
