/*
 * Draws one row of the ranking scroll view. The row fills its labels from the list and index held
 * by its UIInfiniteScrollItem. In Start it subscribes to the scroll item's events and draws once.
 * It redraws when its own index is started or when a "refresh" custom event arrives. Clicking a
 * row asks the server for that player's details and opens the detail dialog. The player's own row
 * is refused.
 */
using System.Collections.Generic;
using eNetData.Common;
using UnityEngine;

public class ConquestRankUI_Item : MonoBehaviour
{
	public UILabel lbRank;

	public UISprite sprClassMark;

	public UILabel lbScore;

	public UILabel lbNickName;

	public UILabel lbHeroInfo;

	public UISprite sprBackGround;

	/// <summary>
	/// Row last drawn; kept so the click handler knows whose details to ask for.
	/// </summary>
	private UserConquestRankData _rankData;

	public void ItemNotifyCallback(UIInfiniteScrollItem.EventType eventType, int targetItemDataIndex)
	{
		UIInfiniteScrollItem component = GetComponent<UIInfiniteScrollItem>();
		// Events reach every row, so a row ignores any event whose index is not the one it
		// currently holds.
		if (component == null || component.itemDataIndex != targetItemDataIndex)
		{
			return;
		}
		switch (eventType)
		{
		case UIInfiniteScrollItem.EventType.Start:
			RefreshUI(component, component.itemDataIndex);
			break;
		case UIInfiniteScrollItem.EventType.OnClick:
			break;
		}
	}

	public void ItemCustomNotifyCallback(object param1, object param2 = null)
	{
		UIInfiniteScrollItem component = GetComponent<UIInfiniteScrollItem>();
		if (component == null)
		{
			return;
		}
		string text = param1 as string;
		if (string.IsNullOrEmpty(text))
		{
			return;
		}
		if (text == "refresh")
		{
			RefreshUI(component, component.itemDataIndex);
		}
	}

	private void Start()
	{
		UIInfiniteScrollItem component = GetComponent<UIInfiniteScrollItem>();
		if (component != null)
		{
			component.AddEvent(ItemNotifyCallback);
			component.GetCustomEvent().AddListener(ItemCustomNotifyCallback);
			RefreshUI(component, component.itemDataIndex);
		}
	}

	public void RefreshUI(UIInfiniteScrollItem scrollItem, int index)
	{
		// The scroll view stores the owning dialog's rank list here; a null list or an index
		// outside it leaves the row's labels unchanged.
		List<UserConquestRankData> list = (List<UserConquestRankData>)scrollItem.GetItemData();
		if (list == null)
		{
			return;
		}
		if (index < 0 || list.Count <= index)
		{
			return;
		}
		_rankData = list[index];
		if (_rankData == null)
		{
			return;
		}
		if (lbRank != null)
		{
			lbRank.text = StringUtil.GetString("Content_ConquestUI_Menu6", _rankData.Rank.ToString());
		}
		if (lbScore != null)
		{
			lbScore.text = StringUtil.GetString("Content_ConquestUI_Menu5", _rankData.Score.ToString());
		}
		if (lbNickName != null)
		{
			lbNickName.text = _rankData.Name;
		}
		if (lbHeroInfo != null)
		{
			lbHeroInfo.text = StringUtil.GetString("Content_ConquestUI_Menu10");
		}
		if (sprClassMark != null)
		{
			// The class mark comes from the row's score, not a class id. The icon is hidden when
			// no class matches, or when the sprite name does not resolve in the atlas.
			ClassDataInfo classDataInfo = DbManager.Instance._data_ClassData.GetClassDataInfo(_rankData.Score);
			if (classDataInfo != null)
			{
				sprClassMark.spriteName = classDataInfo.icon;
				sprClassMark.gameObject.SetActive(sprClassMark.isValid);
			}
			else
			{
				sprClassMark.gameObject.SetActive(false);
			}
		}
		if (sprBackGround != null)
		{
			// Compares game ids to pick the player's own row, which gets a half-transparent orange
			// backing; other rows get alpha 0 so recycled rows lose the highlight.
			if (ns.Single<GameInfo>.Instance.Conquest.Rank.MyRankInfo.GameId.Equals(_rankData.GameId))
			{
				sprBackGround.color = new Color(1f, 0.5f, 0.2f);
				sprBackGround.alpha = 0.5f;
			}
			else
			{
				sprBackGround.color = Color.white;
				sprBackGround.alpha = 0f;
			}
		}
	}

	public void OnClick_ViewDetailUserInfo()
	{
		if (_rankData == null)
		{
			return;
		}
		string gameID = ns.Single<GameInfo>.Instance.User.GameID;
		if (string.IsNullOrEmpty(gameID) || string.IsNullOrEmpty(_rankData.GameId))
		{
			return;
		}
		// The player's own row shows a message box instead of a request.
		if (_rankData.GameId == gameID)
		{
			UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("User_CannotRequestMyInfo"));
			return;
		}
		GameServer.Instance.Request.request_TargetDetailInfo(_rankData.GameId, 3, delegate(object data, eResType state)
		{
			if (state == eResType.ERROR_SUCCESS)
			{
				RES_TARGET_DETAIL_INFO rESInfo = data as RES_TARGET_DETAIL_INFO;
				// A non-success state or a reply of another type does nothing, with no message
				// shown.
				if (rESInfo != null)
				{
					UIManager.Instance.OpenUserDetailInfoArenaUI(rESInfo);
				}
			}
		});
	}
}
