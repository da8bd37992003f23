using System;
using System.Collections.Generic;
using eNetData.Common;
using UnityEngine;

////////////////////////////////////////////////////////////////////////////////////////
// 친구 초대 정보.

public class cFriendKakao
{
	#region 멤버 변수.
	private string		_id				= null;		// 친구 ID. (Game ID)
	private string		_name			= null;		// 표시되는 친구 이름.
	private string		_userImageURL	= null;		// 유저 대표 이미지 링크.
	#endregion
	public cFriendKakao() { }

	#region 프로퍼티.
	public string		ID				{ get { return _id; } set { _id = value; } }
	public string		Name			{ get { return _name; } set { _name = value; } }
	public string		ImageURL		{ get { return _userImageURL; } set { _userImageURL = value; } }
	#endregion

	#region 멤버 함수.
	/// <summary> 클리어. </summary>
	public void Clear()
	{
		_id = null;
		_name = null;
		_userImageURL = null;
	}
	#endregion
}

////////////////////////////////////////////////////////////////////////////////////////
// 친구 정보.

public class cFriendData : GameInfoEntity
{
	#region 멤버 변수.
	private float						_recommendListReceiveTime = 0.0f;	/// <summary> '추천 친구' 리스트 수신 시간. </summary>
	private int							_dailyFriendRemoveCount	= 0;		/// <summary> 일일 '친구 삭제' 횟수. </summary>
	private int							_friendPoint		= 0;			/// <summary> 친구 포인트. </summary>
	private List<cFriend>				_friendList			= new List<cFriend>();			/// <summary> 친구 리스트. </summary>
	private List<cFriendInvite>			_inviteList			= new List<cFriendInvite>();	/// <summary> 친구 초대 리스트. </summary>
	private List<cFriendInvite>			_searchList			= new List<cFriendInvite>();	/// <summary> 친구 검색 리스트. </summary>
	private List<cFriendInvite>			_recommendList		= new List<cFriendInvite>();	/// <summary> 추천 친구 리스트. </summary>
	private List<cFriendKakao>			_kakaoList			= new List<cFriendKakao>();		/// <summary> 카카오 친구들. </summary>
	#endregion
	public cFriendData() { }

	#region 기본 함수.
	/// <summary> 리셋. </summary>
	public void Reset()
	{
		Clear();
	}

	/// <summary> 클리어. </summary>
	public void Clear()
	{
		_recommendListReceiveTime = 0.0f;
		_dailyFriendRemoveCount = 0;
		_friendPoint = 0;
		_friendList.Clear();
		_inviteList.Clear();
		_searchList.Clear();
		_recommendList.Clear();
		_kakaoList.Clear();
	}
	#endregion

	#region 프로퍼티.
	public List< cFriend >				FriendList			{ get { return _friendList; } }		/// <summary> '친구' 리스트. </summary>
	public List< cFriendInvite >		InviteList			{ get { return _inviteList; } }		/// <summary> '요청 온' 친구 리스트. </summary>
	public List< cFriendInvite >		SearchList			{ get { return _searchList; } }		/// <summary> 친구 검색 리스트. </summary>
	public List< cFriendInvite >		RecommendList		{ get { return _recommendList; } }	/// <summary> 추천 친구 리스트. </summary>
	public List< cFriendKakao >			KakaoList			{ get { return _kakaoList; } }		/// <summary> 카카오 친구들. </summary>

	public int							FriendCount			{ get { return _friendList.Count; } }	/// <summary> 친구 수. </summary>
	public int							InviteCount			{ get { return _inviteList.Count; } }	/// <summary> 요청 친구 수. </summary>
	public int							SearchCount			{ get { return _searchList.Count; } }	/// <summary> 검색 친구 수. </summary>
	public int							RecommendCount		{ get { return _recommendList.Count; } }	/// <summary> 추천 친구 수. </summary>
	public int							KakaoCount			{ get { return _kakaoList.Count; } }	/// <summary> 카카오 친구 수. </summary>

	public int							FriendPoint			/// <summary> 친구 포인트. </summary>
	{
		get { return _friendPoint; }
		set { _friendPoint = value; }
	}

	public int							DailyFriendRemoveCount	/// <summary> 일일 '친구삭제' 횟수. </summary>
	{
		get { return _dailyFriendRemoveCount; }
		set { _dailyFriendRemoveCount = value; }
	}
	#endregion

	#region 멤버 함수.

	#region '친구 삭제' 관련 처리.
	/// <summary> 일일 '친구 삭제' 횟수가 꽉 찼는지? </summary>
	public bool IsFullDailyFriendRemove()
	{
		// The daily removal limit is 10; the count is only reset by ClearDailyFriendRemove, Clear
		// or the setter.
		return _dailyFriendRemoveCount >= 10;
	}

	/// <summary> 일일 친구 삭제 횟수 클리어. </summary>
	public void ClearDailyFriendRemove()
	{
		_dailyFriendRemoveCount = 0;
	}
	#endregion

	#region '친구' 리스트 관련 처리.
	/// <summary> 친구 리스트가 꽉찼는지? </summary>
	public bool IsFullFriend()
	{
		// The friend limit is 40, checked against the current list count.
		return FriendCount >= 40;		// 40명으로 제한.
	}

	/// <summary> 해당 인덱스에 위치한 친구 정보를 반환한다. </summary>
	public cFriend GetFriendAt(int index)
	{
		if (0 <= index && index < _friendList.Count)
		{
			return _friendList[index];
		}

		return null;
	}

	/// <summary> 해당 ID의 친구 정보를 찾는다. </summary>
	public cFriend FindFriend(string id)
	{
		// An empty or null ID never matches, even if a list entry has an empty ID. Only the first
		// match is returned when IDs repeat.
		if (false == string.IsNullOrEmpty(id))
		{
			for (int i = 0; i < _friendList.Count; i++)
			{
				cFriend friend = _friendList[i];
				if (friend != null && friend.ID == id)
				{
					return friend;
				}
			}
		}

		return null;
	}

	/// <summary> 해당 이름의 친구 정보를 찾는다. </summary>
	public cFriend FindFriend_byName(string name)
	{
		if (false == string.IsNullOrEmpty(name))
		{
			for (int i = 0; i < _friendList.Count; i++)
			{
				cFriend friend = _friendList[i];
				if (friend != null && friend.Name == name)
				{
					return friend;
				}
			}
		}

		return null;
	}

	/// <summary> 친구 추가. </summary>
	public void AddFriend(FriendData data)
	{
		if (data == null || string.IsNullOrEmpty(data.FriendGameID))
			return;

		// 이미 친구에 추가되어 있는지 확인한다.
		cFriend findFriend = this.FindFriend(data.FriendGameID);

		// 이미 친구에 추가되어 있다면 해당 정보만 갈아끼워준다.
		if (findFriend != null)
		{
			findFriend.Set(data);
		}

		// 친구에 추가되어 있지 않다면 새로 추가시켜준다.
		else
		{
			_friendList.Add(new cFriend(data));
		}
	}

	/// <summary> 친구 리스트에서 해당 ID의 친구 정보를 제거한다. </summary>
	public void RemoveFriend(string id)
	{
		// 친구 리스트에서 해당 ID를 가진 친구 정보를 찾아본다.
		cFriend friendInfo = FindFriend(id);
		// 찾았다면 친구 리스트에서 제거해준다.
		if (friendInfo != null)
		{
			// Removes only the first match; a duplicate ID further down the list stays.
			_friendList.Remove(friendInfo);
		}
	}

	/// <summary> 해당 ID의 친구 정보에 다음 하트 수령 가능 시간을 세팅한다. </summary>
	public void SetNextPresentTime(string id, long nextTime)
	{
		// 을 해당 ID를 가진 친구 정보를 찾는다.
		cFriend friendInfo = FindFriend(id);
		// 친구 정보를 찾았다면 다음 하트 수령 가능 시간을 세팅해준다.
		if (friendInfo != null)
		{
			// The time is stored as given, and an unknown ID is ignored.
			friendInfo.NextPresentTime = nextTime;
		}
	}
	#endregion

	#region '요청온 친구' 리스트 관련 처리.
	/// <summary> 해당 인덱스에 위치한 친구 정보를 반환한다. </summary>
	public cFriendInvite GetInviteAt(int index)
	{
		if (0 <= index && index < _inviteList.Count)
		{
			return _inviteList[index];
		}

		return null;
	}

	/// <summary> 해당 ID의 친구 정보를 찾는다. </summary>
	public cFriendInvite FindInvite(string id)
	{
		if (string.IsNullOrEmpty(id) == false)
		{
			for (int i = 0; i < _inviteList.Count; ++i)
			{
				cFriendInvite invite = _inviteList[i];
				if (invite != null && invite.ID == id)
				{
					return invite;
				}
			}
		}

		return null;
	}

	/// <summary> 요청온 친구 리스트에서 해당 ID의 친구 정보를 제거한다. </summary>
	public void RemoveInvite(string id)
	{
		// 요청온 친구 리스트에서 해당 ID를 가진 친구 정보를 찾아본다.
		cFriendInvite friendInfo = FindInvite(id);
		// 찾았다면 요청온 친구 리스트에서 제거해준다.
		if (friendInfo != null)
		{
			_inviteList.Remove(friendInfo);
		}
	}
	#endregion

	#region '친구 검색' 리스트 관련 처리.
	/// <summary> 해당 인덱스에 위치한 친구 정보를 반환한다. </summary>
	public cFriendInvite GetSearchAt(int index)
	{
		if (0 <= index && index < _searchList.Count)
		{
			return _searchList[index];
		}
		return null;
	}

	/// <summary> 해당 ID의 친구 정보를 찾는다. </summary>
	public cFriendInvite FindSearch(string id)
	{
		if (string.IsNullOrEmpty(id) == false)
		{
			for (int i = 0; i < _searchList.Count; i++)
			{
				cFriendInvite searchInfo = _searchList[i];
				if (searchInfo != null && searchInfo.ID == id)
				{
					return searchInfo;
				}
			}
		}

		return null;
	}

	/// <summary> 해당 이름의 친구 정보를 찾는다. </summary>
	public cFriendInvite FindSearch_byName(string name)
	{
		if (string.IsNullOrEmpty(name) == false)
		{
			for (int i = 0; i < _searchList.Count; ++i)
			{
				cFriendInvite searchInfo = _searchList[i];
				if (searchInfo != null && searchInfo.Name == name)
				{
					return searchInfo;
				}
			}
		}

		return null;
	}

	/// <summary> 친구 검색 리스트에서 해당 ID의 친구 정보를 제거한다. </summary>
	public void RemoveSearch(string id)
	{
		// 친구 검색 리스트에서 해당 ID를 가진 친구 정보를 찾아본다.
		cFriendInvite friendInfo = FindSearch(id);
		// 찾았다면 요청온 친구 리스트에서 제거해준다.
		if (friendInfo != null)
		{
			_searchList.Remove(friendInfo);
		}
	}

	/// <summary> 친구 검색 리스트에서 해당 이름의 친구 정보를 제거한다. </summary>
	public void RemoveSearch_byName(string name)
	{
		cFriendInvite friendInfo = FindSearch_byName(name);
		// 찾았다면 요청온 친구 리스트에서 제거해준다.
		if (friendInfo != null)
		{
			_searchList.Remove(friendInfo);
		}
	}
	#endregion

	#region '추천 친구' 리스트 관련 처리.
	/// <summary> 해당 인덱스에 위치한 친구 정보를 반환한다. </summary>
	public cFriendInvite GetRecommendAt(int index)
	{
		if (0 <= index && index < _recommendList.Count)
		{
			return _recommendList[index];
		}
		return null;
	}

	/// <summary> 해당 ID의 친구 정보를 찾는다. </summary>
	public cFriendInvite FindRecommend(string id)
	{
		if (string.IsNullOrEmpty(id) == false)
		{
			for (int i = 0; i < _recommendList.Count; ++i)
			{
				cFriendInvite invite = _recommendList[i];
				if (invite != null && invite.ID == id)
				{
					return invite;
				}
			}
		}

		return null;
	}

	/// <summary> 해당 이름의 친구 정보를 찾는다. </summary>
	public cFriendInvite FindRecommend_byName(string name)
	{
		if (string.IsNullOrEmpty(name) == false)
		{
			for (int i = 0; i < _recommendList.Count; ++i)
			{
				cFriendInvite invite = _recommendList[i];
				if (invite != null && invite.Name == name)
				{
					return invite;
				}
			}
		}

		return null;
	}

	/// <summary> 추천 친구 리스트에서 해당 ID의 친구 정보를 제거한다. </summary>
	public void RemoveRecommend(string id)
	{
		// 친구 검색 리스트에서 해당 ID를 가진 친구 정보를 찾아본다.
		cFriendInvite friendInfo = FindRecommend(id);
		// 찾았다면 요청온 친구 리스트에서 제거해준다.
		if (friendInfo != null)
		{
			_recommendList.Remove(friendInfo);
		}
	}

	/// <summary> 추천 친구 리스트에서 해당 이름의 친구 정보를 제거한다. </summary>
	public void RemoveRecommend_byName(string name)
	{
		// 친구 검색 리스트에서 해당 이름을 가진 친구 정보를 찾아본다.
		cFriendInvite friendInfo = FindRecommend_byName(name);
		// 찾았다면 요청온 친구 리스트에서 제거해준다.
		if (friendInfo != null)
		{
			_recommendList.Remove(friendInfo);
		}
	}

	/// <summary> '추천 친구' 리스트 갱신이 가능한지? </summary>
	public bool CanRefreshRecommendList()
	{
		// 친구 추가 창을 처음 열었다면 리프레쉬 가능.
		if (_recommendList.Count <= 0 || _recommendListReceiveTime == 0.0f)
		{
			return true;
		}

		// 30분이 지났다면 리프레쉬 가능.
		var diffTime = Time.realtimeSinceStartup - _recommendListReceiveTime;
		return diffTime >= 30 * 60.0f;
	}
	#endregion

	#region '카카오' 리스트 관련 처리.
	/// <summary> 해당 인덱스에 위치한 카카오 친구 정보를 반환한다. </summary>
	public cFriendKakao GetKakaoFriendAt(int index)
	{
		if (0 <= index && index < _kakaoList.Count)
		{
			return _kakaoList[index];
		}
		return null;
	}
	#endregion
	#endregion

	#region 설정 함수.
	/// <summary> 설정. </summary>
	public void Setup(List<FriendData> friendList, List<FriendInvite> inviteList)
	{
		Clear();

		if (friendList != null)
		{
			for (int i = 0; i < friendList.Count; ++i)
			{
				FriendData data = friendList[i];
				if (data != null && string.IsNullOrEmpty(data.FriendGameID) == false)
				{
					_friendList.Add(new cFriend(data));
				}
			}
		}

		if (inviteList != null)
		{
			for (int i = 0; i < inviteList.Count; ++i)
			{
				FriendInvite data = inviteList[i];
				if (data != null && string.IsNullOrEmpty(data.FriendGameID) == false)
				{
					_inviteList.Add(new cFriendInvite(data));
				}
			}
		}
	}

	/// <summary> 설정. (친구 검색) </summary>
	public void Setup_SearchFriend(RES_FRIEND_SEARCH data)
	{
		_searchList.Clear();

		if (data != null && string.IsNullOrEmpty(data.GameID) == false)
		{
			_searchList.Add(new cFriendInvite(data));
		}
	}

	/// <summary> 설정. (추천 친구) </summary>
	public void Setup_RecommendedFriend(List<FriendInvite> friendList)
	{
		_recommendList.Clear();
		// The receive time is stamped even when the new list is null or empty, but an empty list
		// still allows an immediate refresh.
		_recommendListReceiveTime = Time.realtimeSinceStartup;

		if (friendList != null)
		{
			for (int i = 0; i < friendList.Count; ++i)
			{
				FriendInvite data = friendList[i];
				if (data != null && string.IsNullOrEmpty(data.FriendGameID) == false)
				{
					_recommendList.Add(new cFriendInvite(data));
				}
			}
		}
	}
	#endregion
}
