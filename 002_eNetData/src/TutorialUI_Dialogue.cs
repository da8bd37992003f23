/*
 * Plays a keyed list of tutorial dialogue lines, one line per PlayNext, each shown with a speaker
 * name, an illustration and a typewriter effect. SetupAndPlay loads the list and plays entry 0.
 * Play resolves the text and unit-name tokens, then schedules CreateTypewriterEffect, which
 * advances index and attaches the effect to the label. A click while a line is typing completes it
 * at once, and a click after that plays the next entry. Once the list is exhausted, a
 * Dialogue-type active action is finished and the panel hides.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class TutorialUI_Dialogue : MonoBehaviour
{
    public UILabel _heroNameLb;

    public UILabel _heroDigLb;

    public UITexture _heroIllusTx;

    public GameObject arrow;

    /// <summary>
    /// True from the moment the typewriter effect is attached until the effect finishes or a click
    /// completes the line.
    /// </summary>
    private bool isPlaying;

    private string heroDlgText = string.Empty;

    /// <summary>
    /// Position of the next entry to play. It advances in CreateTypewriterEffect, not when Play is
    /// called.
    /// </summary>
    private int index;

    /// <summary>
    /// Full text of the current line, used to show the whole line at once when a click interrupts
    /// typing.
    /// </summary>
    private string _fullHeroDlgText = string.Empty;

    private List<Tutorial_DialogueInfo> tutorial_DialogueInfoList;

    public void Start()
    {
        // The panel and its label start hidden until a dialogue is played.
        base.gameObject.SetActive(false);
        if (this.arrow != null)
        {
            this.arrow.SetActive(false);
        }
        if (this._heroDigLb != null)
        {
            this._heroDigLb.text = string.Empty;
        }
        if (this._heroDigLb != null)
        {
            this._heroDigLb.gameObject.SetActive(false);
        }
    }

    public void SetupAndPlay(string dialogKey_)
    {
        this.tutorial_DialogueInfoList = ns.Single<GameInfo>.Instance.Tutor.GetTutorial_DialogueInfoList(dialogKey_);
        // Nothing plays for an empty key or when no list is found for it.
        if (this.tutorial_DialogueInfoList == null || string.IsNullOrEmpty(dialogKey_))
        {
            NSDebug.DebugLog("string tutorial_ActionInfoList == nul l|  string dialogKey_ == null");
            return;
        }
        this.index = 0;
        this.PlayNext();
    }

    private void Play(string dlgStringKey, HeroInfo heroInfo, bool stringFromTable = false)
    {
        this.heroDlgText = string.Empty;
        // PlayNext always passes true, so its entry text is a string-table key; with false the
        // argument is used as the text itself.
        if (stringFromTable)
        {
            this.heroDlgText = StringUtil.GetString(dlgStringKey, new object[0]);
        }
        else
        {
            this.heroDlgText = dlgStringKey;
        }
        List<string> list = new List<string>();
        list.Add("{f\\d}");
        list.Add("{e\\d}");
        // Each pattern is matched once, so only the first {f<digit>} and the first {e<digit>}
        // token are resolved, though Replace swaps every copy of that exact token. For example,
        // "{f0} meets {e1}" gets the names of user unit 0 and enemy unit 1, each wrapped in
        // [ffc300]...[-] colour markup. A null unit replaces its token with an empty string.
        using (List<string>.Enumerator enumerator = list.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                string current = enumerator.Current;
                Match match = Regex.Match(this.heroDlgText, current);
                if (match.Success)
                {
                    string str = string.Empty;
                    char[] array = null;
                    int array_index = -1;
                    Unit unit = null;
                    if (current == "{f\\d}")
                    {
                        array = match.Value.ToCharArray();
                        // Character 2 of a match such as {f3} is the digit, which gives index 3
                        // into the unit list.
                        array_index = Convert.ToInt32(array[2].ToString());
                        unit = GameManager.Instance._userUnits[array_index];
                        if (unit != null)
                        {
                            str = "[ffc300]" + StringUtil.GetString(unit._unitVars.GetHeroInfo().name, new object[0]) + "[-]";
                        }
                    }
                    else if (current == "{e\\d}")
                    {
                        array = match.Value.ToCharArray();
                        array_index = Convert.ToInt32(array[2].ToString());
                        unit = GameManager.Instance._enemyUnits[array_index];
                        if (unit != null)
                        {
                            str = "[ffc300]" + StringUtil.GetString(unit._unitVars.GetHeroInfo().name, new object[0]) + "[-]";
                        }
                    }
                    this.heroDlgText = this.heroDlgText.Replace(match.Value, str);
                }
            }
        }
        // The effect is created after a short delay rather than here, so index advances only when
        // the delayed call runs.
        base.Invoke("CreateTypewriterEffect", 0.001f);
        if (heroInfo != null)
        {
            if (this._heroNameLb != null)
            {
                this._heroNameLb.text = StringUtil.GetString(heroInfo.name, new object[0]);
            }
            UIUtils.SetHeroIllust_Tex(this._heroIllusTx, heroInfo.image_card1);
        }
        else
        {
            if (this._heroNameLb != null)
            {
                this._heroNameLb.text = "Unknown";
            }
            UIUtils.SetHeroIllust_Tex(this._heroIllusTx, "1000_card");
        }
    }

    private void CreateTypewriterEffect()
    {
        this.DestroyTypewriterEffect();
        this.isPlaying = true;
        this.index++;
        TypewriterEffect typewriterEffect = null;
        this._fullHeroDlgText = this.heroDlgText;
        if (this._heroDigLb != null)
        {
            this._heroDigLb.text = this.heroDlgText;
        }
        // The previous effect was removed above, so the label holds one effect at a time. The new
        // effect's speed is tripled, and its finish callback clears isPlaying.
        typewriterEffect = this._heroDigLb.gameObject.AddComponent<TypewriterEffect>();
        typewriterEffect.charsPerSecond *= 3;
        typewriterEffect.onFinished.Add(new EventDelegate(this, "OnFinished_typewriterEffect"));
        // The label is shown after another short delay, once the effect is attached.
        base.Invoke("ShowHeroDigLb", 0.001f);
    }

    private void DestroyTypewriterEffect()
    {
        TypewriterEffect component = this._heroDigLb.gameObject.GetComponent<TypewriterEffect>();
        if (component != null)
        {
            UnityEngine.Object.Destroy(component);
        }
    }

    private void FinishTypewriterEffect()
    {
        TypewriterEffect component = this._heroDigLb.gameObject.GetComponent<TypewriterEffect>();
        if (component != null)
        {
            component.Finish();
        }
    }

    private void ShowHeroDigLb()
    {
        if (this._heroDigLb != null)
        {
            this._heroDigLb.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Called by the typewriter effect when typing ends.
    /// </summary>
    public void OnFinished_typewriterEffect()
    {
        this.isPlaying = false;
        this.DestroyTypewriterEffect();
    }

    public void OnClick_PlayNext()
    {
        // PlayNext returns true on every path, so every click plays the select sound.
        if (this.PlayNext())
        {
            SoundManager.Instance.PlayEffectSound("SelectButton", false);
        }
    }

    private bool PlayNext()
    {
        // A click during typing drops the effect and shows the whole line. index does not move, so
        // the next click plays the following entry.
        if (this.isPlaying)
        {
            this.DestroyTypewriterEffect();
            if (this._heroDigLb != null)
            {
                this._heroDigLb.text = this._fullHeroDlgText;
            }
            this.isPlaying = false;
            return true;
        }
        if (this._heroDigLb != null)
        {
            this._heroDigLb.text = string.Empty;
        }
        if (this._heroDigLb != null)
        {
            this._heroDigLb.gameObject.SetActive(false);
        }
        // After the last entry, index equals the count; for example, three entries leave index at
        // 3. The panel hides here only when the active action is a Dialogue action.
        if (this.tutorial_DialogueInfoList.Count <= this.index)
        {
            if (Tutorial.ActiveAction != null && Tutorial.ActiveAction.eventType == TutorialAction.eEventType.Dialogue)
            {
                Tutorial.ActiveAction.State = TutorialState.Finished;
                base.gameObject.SetActive(false);
            }
            if (this.arrow != null)
            {
                this.arrow.SetActive(false);
            }
            if (this._heroDigLb != null)
            {
                this._heroDigLb.text = string.Empty;
            }
            if (this._heroDigLb != null)
            {
                this._heroDigLb.gameObject.SetActive(false);
            }
            NSDebug.DebugLog("tutorial_ActionInfoList.Count < step");
            return true;
        }
        base.gameObject.SetActive(true);
        // The entry's hero id selects the speaker; an unknown id shows the name Unknown and the
        // fallback illustration.
        int hero = this.tutorial_DialogueInfoList[this.index].hero;
        HeroInfo heroInfo = DbManager.Instance._data_hero.GetHeroInfo(hero);
        this.Play(this.tutorial_DialogueInfoList[this.index].text, heroInfo, true);
        return true;
    }
}
