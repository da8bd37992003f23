/*
 * Shows one arena ranking entry and, on click, opens the detail view of the ranked player. SetItem
 * stores the rank data and arena mode that Click_ShowInfo later sends with the detail request, so
 * SetItem must run before any click does anything.
 */
using UnityEngine;
using eNetData.Common;

public class ArenaRankingItem : MonoBehaviour
{
	public UILabel _nameLb = null;
	public UILabel _rankLb = null;
	public UISprite _markSp = null;
	public UILabel _titleLb = null;

	public UILabel _ScoreLb = null;
	private UserArenaRankData _rankData = null;
	private eArenaMode _arenaType = eArenaMode.NONE;

	public void Click_ShowInfo()
	{
		if (_rankData == null)
			return;

		string _gameID = GameInfo.Instance.User.GameID;

		// Without the player's own GameID or the entry's GameId, no request is sent.
		if (string.IsNullOrEmpty(_gameID) || string.IsNullOrEmpty(_rankData.GameId))
			return;

		// Clicking one's own entry shows a message box instead of sending a request.
		if (_rankData.GameId == _gameID)
		{
			UIManager.Instance.OpenMessageBox1(StringUtil.GetString("Ok"), StringUtil.GetString("User_CannotRequestMyInfo"));
			return;
		}

		GameServer.Instance.Request.request_TargetDetailInfo(_rankData.GameId, (int)_arenaType, 
		                                                     delegate(object data, eResType state)
		                                                     {
			// A failed reply, or a body of another type, opens nothing and shows no message.
			if(state == eResType.ERROR_SUCCESS) 
			{
				RES_TARGET_DETAIL_INFO res = data as RES_TARGET_DETAIL_INFO;

				if(res != null) 
				{
					UIManager.Instance.OpenUserDetailInfoArenaUI(res);
				}
			}
		}
		);
	}

	public void SetItem(UserArenaRankData data, eArenaMode arenaType)
	{
		_rankData = data;
		_nameLb.text = data.Name;
		_rankLb.text = data.Rank.ToString();
		_ScoreLb.text = data.Score.ToString();
		_arenaType = arenaType;
	}
}
