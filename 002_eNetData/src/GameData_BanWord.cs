/*
 * Checks text against a list of banned words and masks any matches. Both methods lowercase the
 * input before searching, so a list entry matches only if it equals the lowercased text as stored.
 */
using System;
using System.Text;
using System.Collections.Generic;

[System.Serializable]
public class BanWordInfo
{
	public string Word;
}

public class GameData_BanWord : GameData
{
	public List<string> WordList = new List<string>();

    public bool ContainsBanWord(string str)
    {
        string _value = str.ToLower();
        for(int i = 0; i < WordList.Count; ++i)
        {
            if (_value.Contains(WordList[i]))
                return true;
        }

        return false;
    }

    /// <summary>
    /// Searches a lowercased copy but writes '?' into the original text at the same positions.
    /// Example: the word "ab" in "xABab" is found at 1 and 3, giving "x????".
    /// </summary>
    public string ReplaceBanWorld(string str)
    {
        StringBuilder stringBuilder = new StringBuilder(str);

        if (!string.IsNullOrEmpty(str))
        {
            int findStr = -1;
            int len = 0;
            string lowStr = str.ToLower(); // 소문자로 변환된 string

            for (int i = 0; i < WordList.Count; ++i)
            {
                len = WordList[i].Length;
                findStr = lowStr.IndexOf(WordList[i]);

                while(findStr >= 0)
                {
                    for(int s = 0; s < len; ++s)
                    {
                        stringBuilder[findStr + s] = '?';
                    }

                    // The search resumes after the masked span, so overlapping occurrences are not
                    // masked on their own.
                    findStr = lowStr.IndexOf(WordList[i], findStr + len);
                }
            }
        }

        return stringBuilder.ToString();
    }
}
