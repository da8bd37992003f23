/*
 * Fills the arena user detail popup from a RES_TARGET_DETAIL_INFO reply. SetHeroInfo sets the
 * portrait from the master hero's database entry, then the name and level. It also sets experience
 * against the level table's required exp and the title grade icon, and shows either the guild
 * details or the no-guild object. The deck hero cells are filled in order from HeroList, one
 * record per cell, and any cells past the end of the list are hidden. CloseUI hands the popup back
 * to UIManager.
 */
using UnityEngine;
using System.Collections.Generic;
using eNetData.Common;

public class UserDetailInfoUI_Arena : wUIDialog
{
    public UISprite _heroPortrait;
    public UISprite _gradeImage; 

    public UILabel userName;
    public UILabel userExp;
    public UILabel userGrade;
    public UILabel userLevel; 

    public GameObject nonexistent;
    public GameObject GuildInfo;
    public UILabel _guildName;
    public UILabel _guildLevel;
    public UILabel _guildRank;
    public UISprite _guildEmblem;


    public List<UserDetailInfoHeroItem> _deckHeroItem;

    public UserDetailInfoUI_Arena() : base(eUI.UserDetailUIArena) { }


    public void SetHeroInfo(RES_TARGET_DETAIL_INFO userInfo)
    {
        var info = DbManager.Instance._data_hero.GetHeroInfo(userInfo.MasterIdx);
        if (info != null)
        {
            UIUtils.SetHeroFace(_heroPortrait, info.image_face1);
        }
        userName.text = userInfo.Name;
        userLevel.text = "Lv " + userInfo.Level.ToString();

        
		// A level of 0 is raised to 1 before the table lookup, so it reads the level-1 row. This
		// writes back into the response object. The level label was set above, so it still shows
		// "Lv 0".
		if( userInfo.Level == 0 )
		{
			userInfo.Level = 1;
		}
		LordLevelInfo levelInfo = DbManager.Instance._data_UserLevel.GetData( userInfo.Level );
        userExp.text = "Exp " + userInfo.Exp.ToString() + " / " + levelInfo.requireExp.ToString();

        var gradeInfo = DbManager.Instance._data_ClassData.GetNewClassDataInfo(userInfo.Title);
        if (_gradeImage != null && gradeInfo != null)
        {
            _gradeImage.spriteName = gradeInfo.icon;
        }

        // A null or empty guild name counts as no guild.
        if (userInfo.GuildName == null || userInfo.GuildName == string.Empty)
        {
            nonexistent.SetActive(true);
            GuildInfo.SetActive(false);
        }
        else
        {
            nonexistent.SetActive(false);
            GuildInfo.SetActive(true);
            _guildName.text = userInfo.GuildName;
            _guildLevel.text = "Lv." + userInfo.GuildLevel.ToString();
            _guildRank.text = userInfo.GuildRank.ToString();
        }


        // With no hero list, every deck cell is hidden.
        if (userInfo.HeroList == null)
        {
            foreach (var item in _deckHeroItem)
            {
                item.gameObject.SetActive(false);
            }
            return;
        }

        int i = 0;

        foreach (var item in _deckHeroItem)
        {
            // For example, with 5 cells and 3 heroes, cells 0 to 2 get heroes and cells 3 and 4
            // are hidden.
            if (userInfo.HeroList != null && i < userInfo.HeroList.Count)
            {
                HeroSimple item2 = userInfo.HeroList[i];
                item.SetItem(item2);
            }
            else
            {
                item.gameObject.SetActive(false);
            }
            ++i;
        }
    }


    public void CloseUI()
    {
       UIManager.Instance.ClosePopup(this);
       
    }

    public override void OnOpen(params object[] parameters)
    {
        base.OnOpen();

    }
}
