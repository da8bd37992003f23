/*
 * Shows one line of hero dialogue with a portrait and a typewriter reveal. Play takes the text
 * either from the string table or as given. It replaces {fN} and {eN} tokens with highlighted
 * names of the N-th user or enemy unit, puts the result in the label, restarts or adds the
 * TypewriterEffect, and picks the portrait. Update lets a left click finish the reveal.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class HeroDialogueUI : MonoBehaviour
{
    public UILabel _heroNameLb;
    public UILabel _heroDigLb;
    public UITexture _heroIllusTx;

    TypewriterEffect eff;

    public void Init()
    {

    }

    /// <summary>
    /// 표시할 대사를 stringKey로 받을지, 받은 대사를 그대로 출력할 지
    /// </summary>
    /// <param name="dlgStringKey"></param>
    /// <param name="heroInfo"></param>
    /// <param name="stringFromTable"></param>
    public void Play(string dlgStringKey, HeroInfo heroInfo, bool stringFromTable = false, string spriteName = "")
    {
        string digText = "";
        if (stringFromTable == true)
        {
            digText = StringUtil.GetString(dlgStringKey);
        }
        else
        {
            digText = dlgStringKey;
        }

        List<string> regexList = new List<string>();
        regexList.Add("{f\\d}");
        regexList.Add("{e\\d}");

        // Each pattern takes exactly one digit between braces, so tokens can only address units 0
        // to 9.
        foreach (string re in regexList)
        {
            // Each match of the pattern is visited in turn; Replace then swaps every copy of
            // that exact text.
            Match m = Regex.Match(digText, re);

            while (m.Success)
            {
                string targetName = string.Empty;

                char[] value = null;
                int unitIndex = -1;

                Unit unit = null;

                // {f}
                if (re == "{f\\d}")
                {
                    // {f0}의 문자에서 '0'만 뽑는다
                    value = m.Value.ToCharArray();
                    unitIndex = System.Convert.ToInt32(value[2].ToString());
                    // The digit indexes GameManager's user unit list directly, with no range
                    // check.
                    unit = GameManager.Instance._userUnits[unitIndex];

                    // [ffc300]...[-] is NGUI inline color markup: the name shows in that color,
                    // then the label's own color resumes.
                    if (unit != null)
                        targetName = "[ffc300]" + StringUtil.GetString(unit._unitVars.GetHeroInfo().name) + "[-]";

                }

                // {e}
                else if (re == "{e\\d}")
                {
                    value = m.Value.ToCharArray();
                    unitIndex = System.Convert.ToInt32(value[2].ToString());
                    unit = GameManager.Instance._enemyUnits[unitIndex];

                    if (unit != null)
                        targetName = "[ffc300]" + StringUtil.GetString(unit._unitVars.GetHeroInfo().name) + "[-]";
                }

                // If the slot held no unit, targetName stays empty and the token is deleted from
                // the text.
                digText = digText.Replace(m.Value, targetName);
                m = m.NextMatch();
            }
        }

        _heroDigLb.text = digText;

        // 타자기 효과
        eff = _heroDigLb.gameObject.GetComponent<TypewriterEffect>();

        // Reusing an existing component only restarts the reveal for the new text. The speed
        // multiplier is applied when the component is first added, so repeated plays do not
        // compound it.
        if (eff != null)
        {
            eff.ResetToBeginning();
        }
            
        else
        {
            eff = _heroDigLb.gameObject.AddComponent<TypewriterEffect>();
            // 자연스러운 연출 위해 타자기 속도 조절
            eff.charsPerSecond *= (int)BattleCommonDefine.DIALOGUE_SPEED;
        }


        // A non-empty spriteName overrides heroInfo and clears the name label. With neither, the
        // panel falls back to "Unknown" and the 1000_card illustration.
        if (spriteName != string.Empty)
        {
            _heroNameLb.text = string.Empty;
            UIUtils.SetHeroIllust_Tex(_heroIllusTx, spriteName);
        }
        else if (heroInfo != null)
        {
            // UI 셋팅
            _heroNameLb.text = StringUtil.GetString(heroInfo.name);
            UIUtils.SetHeroIllust_Tex(_heroIllusTx, heroInfo.image_card1);
        }
        else
        {
            _heroNameLb.text = "Unknown";
            UIUtils.SetHeroIllust_Tex(_heroIllusTx, "1000_card");
        }

    }


    void Update()
    {
        // 타자기 효과 끝내기
        if (eff != null && Input.GetMouseButtonDown(0))
        {
            eff.Finish();
        }
    }
}
