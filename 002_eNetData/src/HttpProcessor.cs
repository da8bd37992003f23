/*
 * Builds and sends each HTTP request the client makes to the game server through one class. Each
 * public request_ method fills a typed request object and passes it to one of two senders.
 * RequestAuthority covers join, login and the member check, which run before a game session
 * exists. Request covers every other call and first stamps session keys and platform fields
 * through Pack. Both send through the HttpRequest chosen in Initialize. When a reply arrives, they
 * unpack it into the expected response type, let the shared HttpHandler process it, and then call
 * the caller's notify. Initialize must run before Update or any request; until then every send
 * returns without sending.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ns;

using GZIP = System.IO.Compression.GZipStream;
using MEMORY = System.IO.MemoryStream;
using COMPRESS_MODE = System.IO.Compression.CompressionMode;


public class HttpProcessor
{
	// Request 객체 (HTTP)
	private HttpRequest _request = null;
	// Response 처리기
	private HttpHandler _handler = null;

	///////////////////////////////////////////////////////////////
	// PUBLIC METHOD ///////////////////////////////////////////////
	///////////////////////////////////////////////////////////////
	public HttpProcessor()
	{}

	/// <summary>
	/// Picks the transport: dummy true creates HttpRequest_Dummy, false creates HttpRequest_Real,
	/// and the MonoBehaviour is passed on to it. Calling this again replaces both the request
	/// object and the handler with new instances.
	/// </summary>
	public void Initialize( MonoBehaviour obj, bool dummy )
	{
		if( dummy )
		{
			_request = new HttpRequest_Dummy();
		} else
		{
			_request = new HttpRequest_Real();
		}

		if( _request != null )
		{
			_request.Initialize( obj );
		}

		// A new handler is made on each Initialize, after the request object has been set up, so
		// pending callbacks from an earlier request object write into whatever _handler holds when
		// they fire.
		_handler = new HttpHandler();
	}

	/// <summary>
	/// Passes the owner's tick on to the active request object. Before Initialize there is none and
	/// the call does nothing.
	/// </summary>
	public void Update()
	{
		if( _request != null )
		{
			_request.Update();
		}
	}

	// 서버로 보낼 데이터를 패킹한다
	private eNetData.Common.REQ_DATA Pack( eNetData.Common.eHttpRequestUrl url, eNetData.Common.REQ_BASE data )
	{
		// A null request makes Pack return null, and Request then stops without sending or
		// notifying.
		if( data == null )
		{
			return null;
		}

		// Stamps the fields every session call carries: a sequence number from
		// HttpData.GetSequence, the current GameID and GameToken from the GameInfo singleton as
		// KeyValue1 and KeyValue2, and platform, market and OS from ServiceInfo. These writes go
		// into the caller's object, so a request passed in by a caller, as in
		// request_LeaveDungeon, comes back with these fields set.
		data.Seq = HttpData.GetSequence();
		data.KeyValue1 = Single<GameInfo>.Instance.User.GameID;
		data.KeyValue2 = Single<GameInfo>.Instance.User.GameToken;
		data.UserType = ServiceInfo.Platform;
		data.PgType = ServiceInfo.Market;
		data.OsType = ServiceInfo.OS;

		// Only the string produced by HttpData.Pack goes into the envelope. The typed object stays
		// local and is later handed to the handler alongside the reply.
		return new eNetData.Common.REQ_DATA{
			Data = HttpData.Pack(data)
		};
	}

	///////////////////////////////////////////////////////////////
	// 서버에 요청 /////////////////////////////////////////////////
	////////////////////////Start///////////////////////////////////
	// 이 함수에서 모든 서버 요청을 처리할 것

	// 인증 관련 (계정 없음)
	private void RequestAuthority<T>( eNetData.Common.eHttpRequestUrl url, string id, string token, eNetData.Common.REQ_BASE req, HttpNotifyCallback notify ) where T : class
	{
		// Without Initialize nothing is sent and notify is never called.
		if( _request == null )
		{
			return;
		}

		// Only the three pre-session URLs (join, login, member check) get past this check. Any
		// other URL returns silently with no notify, so session calls must use Request instead.
		if( url != eNetData.Common.eHttpRequestUrl.WcJoin &&
			url != eNetData.Common.eHttpRequestUrl.WcLogin &&
			url != eNetData.Common.eHttpRequestUrl.WcIsMember )
		{
			return;
		}

		//////////////////////////////////
		// Key Value 1, 2 세팅
		req.KeyValue1 = !string.IsNullOrEmpty( id ) ? id : Single<LocalDB>.Instance.Account.UserID;
		// KeyValue1 takes the given id, or LocalDB's stored UserID when id is null or empty.
		// KeyValue2 takes the given token if it is non-empty. Otherwise it falls back by platform:
		// the stored UserPassword on MOBILE, the stored UserToken elsewhere. Example: id "" and
		// token "" on MOBILE send LocalDB's UserID and UserPassword.
		if( ServiceInfo.Platform == eNetData.Common.eUserType.MOBILE )
		{
			req.KeyValue2 = !string.IsNullOrEmpty( token ) ? token : Single<LocalDB>.Instance.Account.UserPassword;
		} else
		{
			req.KeyValue2 = !string.IsNullOrEmpty( token ) ? token : Single<LocalDB>.Instance.Account.UserToken;
		}

		// No sequence number and no game session key are set on this path, only the identity keys
		// above and the platform, market and OS fields.
		req.UserType = ServiceInfo.Platform;
		req.PgType = ServiceInfo.Market;
		req.OsType = ServiceInfo.OS;

		// Packs directly instead of going through Pack, because Pack would overwrite KeyValue1 and
		// KeyValue2 with the GameInfo session values chosen above.
		var sentReq = new eNetData.Common.REQ_DATA{
			Data = HttpData.Pack(req)
		};

		// 요청
		_request.Request( url, sentReq, ( res, state, responseTime ) => {
			// resT stays null unless a response object arrived, the state is ERROR_SUCCESS and
			// ResData is non-empty. Only then is ResData unpacked into T.
			T resT = null;
			if( res != null && state == eNetData.Common.eResType.ERROR_SUCCESS && !string.IsNullOrEmpty( res.ResData ) )
			{
				resT = HttpData.Unpack<T>( res.ResData );
			}

			// Handler에 의해 처리됬는지
			bool isHandling = false;
			if( _handler != null )
			{
				// The time is stored before Handle runs, so handling code sees the value for this
				// reply and not the previous one.
				_handler.LastResponseTime = responseTime;
				// Handle gets the typed request as built here, not the packed envelope, along with
				// resT (possibly null) and the state. Its return value decides what the caller
				// receives.
				isHandling = _handler.Handle( url, req, resT, state );
			}

			// notify gets resT only when Handle returned true. A reply the handler did not accept
			// reaches the caller as null with the real state, so a caller can see ERROR_SUCCESS
			// with a null result.
			if( notify != null )
			{
				// handler 에서 처리된 경우에만 데이터를 전달하고, 아니면 null을 전달
				if( isHandling )
				{
					notify( resT, state );
				} else
				{
					notify( null, state );
				}
			}
		} );
	}

	// 일반
	private void Request<T>( eNetData.Common.eHttpRequestUrl url, eNetData.Common.REQ_BASE req, HttpNotifyCallback notify ) where T : class
	{
		// Same guard as RequestAuthority: before Initialize, nothing is sent and notify is not
		// called.
		if( _request == null )
		{
			return;
		}


		//////////////////////////////////
		// 패킹하고
		var sentReq = Pack( url, req );

		//////////////////////////////////
		// 패킹된요청이 null 가능성 있음
		if( sentReq == null )
		{
			// Reached when req was null. The call ends here with no send and no notify, so the
			// caller hears nothing back.
			return;
		}

		// 요청
		_request.Request( url, sentReq, ( res, state, responseTime ) => {
			// This response path is identical to the one in RequestAuthority: unpack only on
			// success with data, record the response time, let the handler decide, then pass resT
			// or null to notify. A change to one copy needs the same change in the other.
			T resT = null;
			if( res != null && state == eNetData.Common.eResType.ERROR_SUCCESS && !string.IsNullOrEmpty( res.ResData ) )
			{
				resT = HttpData.Unpack<T>( res.ResData );
			}

			// Handler에 의해 처리됬는지
			bool isHandling = false;
			if( _handler != null )
			{
				_handler.LastResponseTime = responseTime;
				isHandling = _handler.Handle( url, req, resT, state );
			}

			if( notify != null )
			{
				// handler 에서 처리된 경우에만 데이터를 전달하고, 아니면 null을 전달
				if( isHandling )
				{
					notify( resT, state );
				} else
				{
					notify( null, state );
				}
			}
		} );
	}

	/// <summary>
	/// Sends a keep-alive that bypasses both Pack and HttpData.Pack; the envelope carries plain
	/// text instead of a packed object.
	/// </summary>
	private void RequestHeartBeat()
	{
		if( _request == null )
		{
			return;
		}
			
		// A missing GameInfo or user ends the call silently, since the key below cannot be formed
		// without them.
		GameInfo gameInfo = Single<GameInfo>.Instance;
		if( gameInfo == null )
		{
			return;
		}

		var user = gameInfo.User;
		if( user == null )
		{
			return;
		}

		// The key joins the two session values with a bar. For example, GameID "A7" and GameToken
		// "x9" give "A7|x9".
		var key = string.Format( "{0}|{1}", user.GameID, user.GameToken );

		var sentReq = new eNetData.Common.REQ_DATA {
			Data = key
		};

		// The callback is null, so no reply is unpacked, the handler never runs and no caller is
		// notified.
		_request.Request( eNetData.Common.eHttpRequestUrl.HeartBeat, sentReq, null );
	}

	// 계정원 유무 확인
	public void request_IsMember( string UserID, HttpNotifyCallback notify = null )
	{
		/*
		 *  패킷 전처리
		 */
		var req = new eNetData.Common.REQ_ISMEMBER {
			UserID = UserID,
		};

		/*
		*  요청
		*/
		RequestAuthority<eNetData.Common.RES_ISMEMBER>(
			eNetData.Common.eHttpRequestUrl.WcIsMember,
			UserID,
			"IsMember",
			req,
			notify
		);
	}

	// 계정원 가입 요청
	public void request_Join( string name, string userID, string userToken, string userEmail, string pushKey, ZalvanorInfo zalvanorInfo, HttpNotifyCallback notify = null )
	{
		// A null or empty name ends the call before anything is built, with no notify. userID and
		// userToken may be empty; RequestAuthority then falls back to LocalDB values.
		if( string.IsNullOrEmpty( name ) )
		{
			return;
		}

		/*
		*  패킷 전처리
		*/
		var req = new eNetData.Common.REQ_JOIN {
			Name = name,
			PushKey = string.IsNullOrEmpty( pushKey ) ? string.Empty : pushKey,
			TempValue = string.IsNullOrEmpty( userEmail ) ? string.Empty : userEmail,
			zalvanorInfo = zalvanorInfo,
		};

		/*
		*  요청
		*/
		RequestAuthority<eNetData.Common.RES_JOIN>(
			eNetData.Common.eHttpRequestUrl.WcJoin,
			userID,
			userToken,
			req,
			notify
		);
	}

	// 계정원 로그인 요청
	public void request_Login( string userID, string userToken, string pushKey, ZalvanorInfo zalvanorInfo, HttpNotifyCallback notify = null )
	{
		// 로그인을 하기 위해서는 아이디와 토큰값이 있어야한다
		if( string.IsNullOrEmpty( userID ) ||
			string.IsNullOrEmpty( userToken ) )
		{
			// Because both values must be non-empty to get past this check, RequestAuthority's
			// LocalDB fallback never applies to login. pushKey below is sent as given, null
			// included, while request_Join turns a null pushKey into string.Empty.
			return;
		}

		/*
		 *  패킷 전처리
		 */
		var req = new eNetData.Common.REQ_LOGIN
		{
			PushKey = pushKey,
			zalvanorInfo = zalvanorInfo,
		};

		/*
		 *  요청
		 */
		RequestAuthority<eNetData.Common.RES_LOGIN>(
			eNetData.Common.eHttpRequestUrl.WcLogin,
			userID,
			userToken,
			req,
			notify
		);
	}

	// 다운로드 가능한 모든 게임데이터 요청
	public void request_GetGameData( eNetData.Common.eGetGameDataType type, HttpNotifyCallback notify = null )
	{
		/*
		 *  패킷 전처리
		 */
		var req = new eNetData.Common.REQ_GET_GAME_DATA {
			Type = (int)type,
			Version = type == eNetData.Common.eGetGameDataType.DUNGEON ? "1" : null,
		};

		/*
		 *  요청
		 */
		Request<eNetData.Common.RES_GET_GAME_DATA>( 
			eNetData.Common.eHttpRequestUrl.WcGetGameData, 
			req, 
			notify
		);
	}

	// (WcEvent) : 출석 이벤트 정보
	public void request_AttendanceEvent(bool eventInfo, HttpNotifyCallback notify = null)
	{
		// Only EventInfo is filled here; Request adds the session fields.
		var req = new eNetData.Common.REQ_ATTANDANCE_EVENT()
		{
			EventInfo = eventInfo
		};

		Request<eNetData.Common.RES_ATTANDANCE_EVENT>(
			eNetData.Common.eHttpRequestUrl.ReqAttandanceEvent, 
			req, 
			notify);
	}
	// (SmAttendance) : 특별 출석 이벤트 일일 보상
	public void request_GetSpecialAttendanceReward( HttpNotifyCallback notify = null )
	{
		// The body is empty; only the fields Pack stamps are sent.
		var req = new eNetData.Common.REQ_SPECIAL_ATTANDANCE()
		{};

		Request<eNetData.Common.RES_SPECIAL_ATTANDANCE>(
			eNetData.Common.eHttpRequestUrl.ReqSpecialAttandanceEvent, 
			req, 
			notify);
	}
	// (SmEvent) : 이벤트 보상 획득
	public void request_PlayTimeEventReward( HttpNotifyCallback notify = null )
	{
		/*
		 *  패킷 전처리
		 */
		var req = new eNetData.Common.REQ_EVENT_REWARD
		{
			EventCode = "T",
		};

		/*
		 *  요청
		 */
		Request<eNetData.Common.RES_EVENT_REWARD>( 
			eNetData.Common.eHttpRequestUrl.WcEventGet, 
			req, 
			notify
		);
	}


	// (SmHeartBeat) : 접속 유지 메시지
	public void request_HeartBeat(HttpNotifyCallback notify = null)
	{
		RequestHeartBeat();
	}

	// (SmWithdraw) : 회원 탈퇴
	public void request_Withdraw( HttpNotifyCallback notify = null )
	{
		// The body carries only the fields Pack stamps. The reply type is UnityEngine.Object, so
		// the caller should not rely on typed reply data here.
		var req = new eNetData.Common.REQ_WITHDRAW {
		};

		/*
		 *  요청
		 */
		Request<UnityEngine.Object>( 
			eNetData.Common.eHttpRequestUrl.WcWithdraw, 
			req, 
			notify
		);
	}

	// (WcGameOption) : 게임 내 설정값 변경 정보
	public void request_GameOption( int OptionType, int OptionValue, HttpNotifyCallback notify = null )
	{
		// Both values are forwarded unchecked; their meaning is left to the server.
		var req = new eNetData.Common.REQ_GAME_OPTION {
			OptionType = OptionType,
			OptionValue = OptionValue
		};

		Request<UnityEngine.Object>( 
			eNetData.Common.eHttpRequestUrl.WcGameOption, 
			req, 
			notify
		);
	}

	// (WcEnterDungeon) : 던전 입장 요청
	public void request_EnterDungeon( int dungeonID, int fieldID, int fieldType, HttpNotifyCallback notify = null )
	{
		/*
		 *  패킷 전처리
		 */
		var req = new eNetData.Common.REQ_ENTER_DUNGEON {
			DungeonId = dungeonID,
			FieldId = fieldID,
			FieldType = fieldType
		};

		/*
		 *  요청
		 */
		Request<eNetData.Common.RES_ENTER_DUNGEON>( 
			eNetData.Common.eHttpRequestUrl.WcEnterDungeon, 
			req, 
			notify
		);
	}

	// (WcLeaveDungeon) : 던전 클리어 또는 패배
	public void request_LeaveDungeon( eNetData.Common.REQ_LEAVE_DUNGEON req, HttpNotifyCallback notify = null )
	{
		// The caller's object is sent as is, after Pack writes the session fields into it.
		Request<eNetData.Common.RES_LEAVE_DUNGEON>( 
			eNetData.Common.eHttpRequestUrl.WcLeaveDungeon, 
			req, 
			notify
		);
	}

	// (WcInitClearCount) : 일일 클리어 카운트 초기화
	public void request_InitClearCount( int fieldType, int fieldId, int dungeonId, HttpNotifyCallback notify = null )
	{
		/*
		 *  패킷 전처리
		 */
		var req = new eNetData.Common.REQ_INIT_CLEARCOUNT {
			FieldType = fieldType,
			FieldId = fieldId,
			DungeonId = dungeonId
		};

		/*
		 *  요청
		 */
		Request<eNetData.Common.RES_INIT_CLEARCOUNT>( 
			eNetData.Common.eHttpRequestUrl.WcInitClearCount, 
			req, 
			notify
		);
	}

	// (WcUseAutoClear) : 자동 소탕
	public void request_UseAutoClear( eNetData.Common.REQ_USE_AUTOCLEAR req, HttpNotifyCallback notify = null )
	{
		// Expects a RES_LEAVE_DUNGEON reply, the same response type as leaving a dungeon.
		Request<eNetData.Common.RES_LEAVE_DUNGEON>(
			eNetData.Common.eHttpRequestUrl.WcUseAutoClear,
			req,
			notify
		);
	}

	// (WcDungeonClearPointReward) : 단계별 던전 클리어 보상
	public void request_DungeonClearPointReward( int StepIndex, HttpNotifyCallback notify = null )
	{
		/*
		 *  패킷 전처리
		 */
		var req = new eNetData.Common.REQ_DUNGEON_CLEAR_POINT_REWARD {
			StepIndex = StepIndex
		};

		/*
		 *  요청
		 */
		Request<UnityEngine.Object>( 
			eNetData.Common.eHttpRequestUrl.DungenClearPointReward, 
			req, 
			notify
		);
	}

	// (WcDungeonSubMissionReward) : 영웅 던전 서브 미션 보상획득 요청
	public void request_DungoenSubMissionReward( int DungeonID, HttpNotifyCallback notify = null )
	{
		/*
		 *  패킷 전처리
		 */
		var req = new eNetData.Common.REQ_DUNGEON_SUB_REWARD {
			DungeonID = DungeonID
		};

		/*
		 *  요청
		 */
		Request<UnityEngine.Object>( 
			eNetData.Common.eHttpRequestUrl.DungeonSubMissionReward, 
			req, 
			notify
		);
	}

	// (SmDayOfToday) : 서버 현재시간 (심야바)
	public void request_DayOfToday( HttpNotifyCallback notify = null )
	{
		/*
		 *  패킷 전처리
		 */
		var req = new eNetData.Common.REQ_DAY_OF_TODAY {};

		/*
		 *  요청
		 */
		Request<eNetData.Common.RES_DAY_OF_TODAY>( 
			eNetData.Common.eHttpRequestUrl.WcDayOfToday, 
			req, 
			notify
		);
	}

	// Arena - Match 체크
	public void request_ArenaMatchCheck( bool isFairMode, InventoryDeck deck, HttpNotifyCallback notify = null )
	{
		// ModeType is Fair when isFairMode is true, otherwise Normal, each cast to int. The same
		// rule is used by the other arena requests below.
		var req = new eNetData.Common.REQ_ARENA_MATCH_CHECK {
			ModeType = isFairMode ? (int)eArenaMatchMode.Fair : (int)eArenaMatchMode.Normal,
		};

		// A null deck leaves Deck at its default and sends no list. A deck with no usable heroes
		// sends an empty list.
		if( deck != null )
		{
			req.Deck = new List<eNetData.Common.DeckHero>();
			for( int i = 0; i < deck.Count; i++ )
			{
				InventoryDeckData deckData = deck.GetSlot( i );
				// Missing or empty deck slots are skipped, so list order follows slot order with
				// gaps removed.
				if( deckData == null || deckData.IsEmpty() )
				{
					continue;
				}

				HeroSlot heroSlot = deck.GetInvenHero( i );
				// Handles a missing or empty inventory hero. In fair mode, or whenever the slot is
				// null, a new HeroSlot is built from the deck slot's HeroID and kept only if Set
				// leaves it non-empty. In normal mode, an existing but empty slot drops that
				// position. Example: slot 2 holds HeroID 15 with an empty inventory slot; normal
				// mode skips it, while fair mode sends hero 15 if Set accepts it.
				if( heroSlot == null || heroSlot.IsEmpty() )
				{
					if( isFairMode || heroSlot == null )
					{
						heroSlot = new HeroSlot();
						heroSlot.Set( deck.GetSlot( i ).HeroID );
						if( heroSlot.IsEmpty() )
						{
							continue;
						}
					} else
					{
						continue;
					}
				}

				var deckHero = new eNetData.Common.DeckHero();
				deckHero.HeroIndex = heroSlot.HeroID;
				// Arena entries always send HP 0, unlike the conquest battle deck, which sends
				// 100.
				deckHero.HP = 0;
				deckHero.PositionX = deckData.PosX;
				deckHero.PositionY = deckData.PosY;
				// Positions come from the deck slot, not from the hero data.
				req.Deck.Add( deckHero );
			}
		}

		Request<eNetData.Common.RES_ARENA_MATCH_CHECK>(
			eNetData.Common.eHttpRequestUrl.ReqArenaMatchCheck,
			req,
			notify
		);
	}

	// Arena - Target Find
	public void request_ArenaTargetFind( bool isFairMode, string MatchInfoTempPIN, HttpNotifyCallback notify = null )
	{
		// The friendly-match flag is read from GameGlobal here and again just below; both reads
		// must agree for MatchInfo to match IsFriendlyMatch.
		var req = new eNetData.Common.REQ_ARENA_TARGET_FIND {
			IsFriendlyMatch = GameGlobal.Inst.GetIsFriendlyMatch(),
		};

		// MatchInfo is checked in this order, so a friendly match wins even when the TCP flag is
		// also set. Example: PIN "4821" gives "FriendlyMatch4821". With the TCP flag alone, the
		// value is "NEW". With neither, MatchInfo keeps its default.
		if( GameGlobal.Inst.GetIsFriendlyMatch() )
		{
			req.MatchInfo = "FriendlyMatch" + MatchInfoTempPIN;
		} else if( GameGlobal.Inst._arenaUseTCP )
		{
			req.MatchInfo = "NEW";
		}
		// Set after MatchInfo and regardless of which branch ran.
		req.ModeType = isFairMode ? (int)eArenaMatchMode.Fair : (int)eArenaMatchMode.Normal;

		Request<eNetData.Common.RES_ARENA_TARGET_FIND>(
			eNetData.Common.eHttpRequestUrl.WcArenaTargetFind,
			req,
			notify
		);
	}

	// Arena Invalid Host
	public void request_ArenaInvalidHost( string hostId, HttpNotifyCallback notify = null )
	{
		NSDebug.Assert( !string.IsNullOrEmpty( hostId ), string.Empty );

		// This method and the next two reuse REQ_ARENA_TARGET_FIND and the same URL as
		// request_ArenaTargetFind, differing only in which fields they fill. Here only LostHostID
		// is set, so IsFriendlyMatch, MatchInfo and ModeType keep their defaults.
		var req = new eNetData.Common.REQ_ARENA_TARGET_FIND {
			LostHostID = hostId,
		};

		Request<eNetData.Common.RES_ARENA_TARGET_FIND>(
			eNetData.Common.eHttpRequestUrl.WcArenaTargetFind,
			req,
			notify
		);
	}

	// Arena Register Host
	public void request_ArenaRegisterHost( string matchInfo, HttpNotifyCallback notify = null )
	{
		NSDebug.Assert( !string.IsNullOrEmpty( matchInfo ), string.Empty );

		// Only MatchInfo is set; LostHostID and ModeType keep their defaults.
		var req = new eNetData.Common.REQ_ARENA_TARGET_FIND {
			MatchInfo = matchInfo,
		};

		Request<eNetData.Common.RES_ARENA_TARGET_FIND>(
			eNetData.Common.eHttpRequestUrl.WcArenaTargetFind,
			req,
			notify
		);
	}

	// Arena Cancel Host
	public void request_ArenaCancelHost( bool isFairMode, string hostId, HttpNotifyCallback notify = null )
	{
		NSDebug.Assert( !string.IsNullOrEmpty( hostId ), string.Empty );

		// Both LostHostID and ModeType are set, which is what separates a cancel from
		// request_ArenaInvalidHost at the request level.
		var req = new eNetData.Common.REQ_ARENA_TARGET_FIND {
			LostHostID = hostId,
			ModeType = isFairMode ? (int)eArenaMatchMode.Fair : (int)eArenaMatchMode.Normal,
		};

		Request<eNetData.Common.RES_ARENA_TARGET_FIND>(
			eNetData.Common.eHttpRequestUrl.WcArenaTargetFind,
			req,
			notify
		);
	}

	// Arena - Match
	public void request_ArenaMatch( bool isFairMode, List<string> NameList, HttpNotifyCallback notify = null )
	{
		// The caller's list is placed in the request without copying.
		var req = new eNetData.Common.REQ_ARENA_MATCH {
			NameList = NameList,
			ModeType = isFairMode ? (int)eArenaMatchMode.Fair : (int)eArenaMatchMode.Normal,
		};

		Request<eNetData.Common.RES_ARENA_MATCH>(
			eNetData.Common.eHttpRequestUrl.ReqArenaMatch,
			req,
			notify
		);
	}

	// Arena - BattleResult
	public void request_ArenaBattleResult( eNetData.Common.REQ_ARENA_BATTLE_RESULT reqData, HttpNotifyCallback notify )
	{
		var req = new eNetData.Common.REQ_ARENA_BATTLE_RESULT();
		// The new instance is replaced at once by reqData, so IsFriendlyMatch is written into the
		// caller's own object, and that object is what gets sent.
		req = reqData;
		req.IsFriendlyMatch = GameGlobal.Inst.GetIsFriendlyMatch();

		Request<eNetData.Common.RES_ARENA_BATTLE_RESULT>(
			eNetData.Common.eHttpRequestUrl.ReqArenaBattleResult,
			req,
			notify
		);
	}

	// Arena - Rank
	public void request_ArenaRankData( int rankType, int subType, int MinRank, int MaxRank, HttpNotifyCallback notify )
	{
		// The rank type is chosen by the caller here. request_ConquestRankData sends the same
		// request with the type fixed to Conquest.
		var req = new eNetData.Common.REQ_RANK_DATA {
			RankType = rankType,
			SubType = subType,
			MinRank = MinRank,
			MaxRank = MaxRank,
		};

		Request<eNetData.Common.RES_RANK_DATA>(
			eNetData.Common.eHttpRequestUrl.ReqRankData,
			req,
			notify
		);
	}

	// (WcDetailInfo): 대상 유저 상세 정보
	public void request_TargetDetailInfo( string gameID, int type/* 0=Arena, 1=Chat, 2=Guild */, HttpNotifyCallback notify )
	{
		// Reads the player's own GameID from GameInfo for the guard below.
		var myGameID = Single<GameInfo>.Instance.User.GameID;
		// An empty target ID, an empty own ID, or the player's own ID makes notify run at once
		// with null and ERROR_FAIL, and nothing is sent. Example: gameID equal to the player's
		// GameID gives an ERROR_FAIL callback without a network call.
		if( string.IsNullOrEmpty( gameID ) ||
			string.IsNullOrEmpty( myGameID ) ||
			gameID == myGameID )
		{
			if( notify != null )
			{
				notify.Invoke( null, eNetData.Common.eResType.ERROR_FAIL );
			}

			return;
		}

		var req = new eNetData.Common.REQ_TARGET_DETAIL_INFO {
			Type = type,
			GameID = gameID,
		};

		Request<eNetData.Common.RES_TARGET_DETAIL_INFO>(
			eNetData.Common.eHttpRequestUrl.WcDetailInfo,
			req,
			notify
		);
	}

	// 유저 도전 보상 받기
	public void request_ArenaReward( int modeType, HttpNotifyCallback notify )
	{
		// The mode type is forwarded as a raw int.
		var req = new eNetData.Common.REQ_ARENA_REWARD {
			ModeType = modeType
		};

		Request<eNetData.Common.RES_ARENA_REWARD>(
			eNetData.Common.eHttpRequestUrl.WcGetArenaReward,
			req,
			notify
		);
	}

	// (Arena) 초대장 보내기
	public void request_ArenaInvite( int modeType, string GameName, string InviteGameName, int PIN, int Channel, HttpNotifyCallback notify )
	{
		// All invite fields are forwarded unchecked; PIN and Channel are plain ints.
		var req = new eNetData.Common.REQ_ARENA_INVITE {
			ModeType = modeType,
			GameName = GameName,
			InviteGameName = InviteGameName,
			PIN = PIN,
			Channel = Channel
		};

		Request<eNetData.Common.RES_ARENA_INVITE>(
			eNetData.Common.eHttpRequestUrl.WcArenaInvite,
			req,
			notify
		);
	}

	// (Arena) 초대장 리스트
	public void request_ArenaInviteList( int modeType, string GameName, HttpNotifyCallback nofify )
	{
		// Filtered by mode type and game name, both forwarded as given.
		var req = new eNetData.Common.REQ_ARENA_INVITE_LIST {
			ModeType = modeType,
			GameName = GameName
		};

		Request<eNetData.Common.RES_ARENA_INVITE_LIST>(
			eNetData.Common.eHttpRequestUrl.WcArenaInviteList,
			req,
			nofify
		);
	}

	// 인앱상품 리스트
	public void request_InappList( HttpNotifyCallback notify = null )
	{
		// The body is empty; the reply type is RES_INAPPLIST.
		var req = new eNetData.Common.REQ_INAPPLIST();

		Request<eNetData.Common.RES_INAPPLIST>(
			eNetData.Common.eHttpRequestUrl.WcInappList,
			req,
			notify
		);
	}

	// 성장 패키지 보상 획득
	public void request_LevelUpPackage_GetReward( int packageIndex, int rewardIndex, HttpNotifyCallback notify = null)
	{
		// The package index travels as a string and the reward index as an int. For example,
		// packageIndex 3 becomes "3". Type is always the Package bonus type.
		var req = new eNetData.Common.REQ_SHOP_PACKAGE_REWARD_GET()
		{
			Type = (int)eBonusType.Package,
			PIndex = packageIndex.ToString(),
			RIndex = rewardIndex,
		};

		Request<eNetData.Common.RES_SHOP_PACKAGE_REWARD_GET>(
			eNetData.Common.eHttpRequestUrl.WcShopPackageGet,
			req,
			notify
		);
	}

	// (SmDetailInfo): 연맹원 정보
	public void request_ChatUserInfo( string gameID, HttpNotifyCallback notify )
	{
		// Same guard and immediate ERROR_FAIL callback as request_TargetDetailInfo, but the
		// request type is fixed at 1.
		var myGameID = Single<GameInfo>.Instance.User.GameID;
		if( string.IsNullOrEmpty( gameID ) ||
			string.IsNullOrEmpty( myGameID ) ||
			gameID == myGameID )
		{
			if( notify != null )
			{
				notify.Invoke( null, eNetData.Common.eResType.ERROR_FAIL );
			}

			return;
		}

		var req = new eNetData.Common.REQ_TARGET_DETAIL_INFO {
			Type = 1,
			GameID = gameID
		};

		Request<eNetData.Common.RES_TARGET_DETAIL_INFO>(
			eNetData.Common.eHttpRequestUrl.WcDetailInfo,
			req,
			notify
		);
	}

	// 게임 공지 확인
	public void request_GameNotice( int NationType_, string SecureKey_, HttpNotifyCallback notify )
	{
		// Both values are forwarded as given, including a null or empty key.
		var req = new eNetData.Common.REQ_GAME_NOTICE {
			NationType = NationType_,
			SecureKey = SecureKey_
		};

		Request<eNetData.Common.RES_GAME_NOTICE>(
			eNetData.Common.eHttpRequestUrl.WcGameNoticeList,
			req,
			notify
		);
	}

	// 투기장 테스트용 서버 패킷
	public void request_EnterColosseum( HttpNotifyCallback notify = null )
	{
		// Never contacts the server. It builds a RES_ENTER_COLOSSEUM locally with a fixed target
		// name, a fixed battle key and an empty hero string.
		string strData = string.Empty;

		var res = new eNetData.Common.RES_ENTER_COLOSSEUM {
			targetName = "enemyName",
			battleKey = "111111111111",
			heroDataString = strData,
		};

		// notify runs synchronously with ERROR_SUCCESS, and the handler is not involved.
		if( notify != null )
		{
			notify( res, eNetData.Common.eResType.ERROR_SUCCESS );
		}
	}

	// 원정 대전 매칭
	public void request_ConquestMatch( eNetData.Common.REQ_CONQUEST_MATCH req, HttpNotifyCallback notify = null )
	{
		// 매칭 맵 정보 저장 처리
		Single<GameInfo>.Instance.Conquest.Matching.SetMatchingArea( req.MapID );
		// Runs after SetMatchingArea, so the matching area stays stored even when this send is
		// dropped or the server rejects it.
		Request<eNetData.Common.RES_CONQUEST_MATCH>(
			eNetData.Common.eHttpRequestUrl.WcConquestMatch,
			req,
			notify
		);
	}

	// 원정 대전 매칭 재시도 
	public void request_ConquestRematch( string matchingKey, HttpNotifyCallback notify = null)
	{
		// An empty key ends the call without notify.
		if( string.IsNullOrEmpty( matchingKey ) )
		{
			return;
		}
		eNetData.Common.REQ_CONQUEST_REMATCH REQ = new eNetData.Common.REQ_CONQUEST_REMATCH()
		{
			MatchID = matchingKey,
		};
		Request<eNetData.Common.RES_CONQUEST_MATCH>(
			eNetData.Common.eHttpRequestUrl.WcConquestReMatch,
			REQ,
			notify
		);
	}

	// 원정 대전 맟춤
	public void request_ConquestBattle( string matchingKey, string friendID,HttpNotifyCallback notify = null)
	{
		if( string.IsNullOrEmpty( matchingKey ) )
		{
			return;
		}

		// 서버와 로컬에서 맞는지 확인 검증 제한을 걸어본다
		InventoryDeck temp = Single<GameInfo>.Instance.HeroDeck.GetDeck( eHeroDeckType.ConquestAttack, 0 );
		// A missing or empty deck ends the call without notify.
		if( temp == null || temp.IsEmpty() )
		{
			return;
		}

		// A null or empty friendID is sent as string.Empty, never as null.
		eNetData.Common.REQ_CONQUEST_BATTLE REQ = new eNetData.Common.REQ_CONQUEST_BATTLE()
		{
			MatchID = matchingKey,
			FriendGameID = !string.IsNullOrEmpty(friendID) ? friendID : string.Empty,
			DeckList = new List<eNetData.Common.DeckHero>(),
		};
		for( int i = 0; i < temp.Count; ++i )
		{
			InventoryDeckData deckdata = temp.GetSlot( i );
			if( deckdata == null || deckdata.IsEmpty() )
			{
				continue;
			}

			// Unlike the arena builders, heroes are looked up in HeroInven by the deck slot's
			// HeroID, and unknown or empty heroes are dropped without any rebuild.
			HeroSlot slot = Single<GameInfo>.Instance.HeroInven.GetHero( deckdata.HeroID );
			if( slot == null || slot.IsEmpty() )
			{
				continue;
			}

			var deckHero = new eNetData.Common.DeckHero();
			deckHero.HeroIndex = slot.HeroID;
			deckHero.HP = 100; // 원정 대전은 HP 리필이라 운영진의 요청으로 100으로 고정하기로 했다고 한다
			deckHero.PositionX = deckdata.PosX;
			deckHero.PositionY = deckdata.PosY;
			REQ.DeckList.Add( deckHero );
		}

		Request<eNetData.Common.RES_CONQUEST_BATTLE>(
			eNetData.Common.eHttpRequestUrl.WcConquestBattle,
			REQ,
			notify
		);
	}

	// 원정 대전 수비측 패배 전달
	public void request_ConquestBattleLeave( eNetData.Common.REQ_CONQUEST_BATTLE_LEAVE data, HttpNotifyCallback notify = null )
	{
		// The caller's object is sent as is, after Pack writes the session fields into it.
		Request<eNetData.Common.RES_CONQUEST_BATTLE_LEAVE>( 
			eNetData.Common.eHttpRequestUrl.WcConquestBattleLeave,
			data,
			notify
		);
	}
	
	// 랭킹 조회
	public void request_ConquestRankData( int subType, int MinRank, int MaxRank, HttpNotifyCallback notify)
	{
		// Same request type and URL as request_ArenaRankData, with RankType fixed to Conquest.
		var req = new eNetData.Common.REQ_RANK_DATA {
			RankType = (int)eRankingType.Conquest,
			SubType = subType,
			MinRank = MinRank,
			MaxRank = MaxRank,
		};

		Request<eNetData.Common.RES_RANK_DATA>(
			eNetData.Common.eHttpRequestUrl.ReqRankData,
			req,
			notify
		);
	}

	// 원정대전 HP 리셋
	public void request_ConquestHpReset( HttpNotifyCallback notify)
	{
		// A fresh empty request is sent; only the fields Pack stamps are present.
		Request<eNetData.Common.RES_CONQUEST_HP_RECOVER>(
			eNetData.Common.eHttpRequestUrl.WcConquestHpRecover,
			new eNetData.Common.REQ_CONQUEST_HP_RECOVER(),
			notify
		);
	}

	// 원정 대전 로그 정보
	public void request_ConquestLogInfo( string logID, HttpNotifyCallback notify )
	{
		// An empty log ID ends the call without notify.
		if( string.IsNullOrEmpty( logID ) )
		{
			return;
		}
		eNetData.Common.REQ_CONQUEST_LOG_INFO REQ = new eNetData.Common.REQ_CONQUEST_LOG_INFO(){
			LogID = logID,
		};
		Request<eNetData.Common.RES_CONQUEST_LOG_INFO>(
			eNetData.Common.eHttpRequestUrl.WcConquestLogInfo,
			REQ,
			notify
		);
	}

	// 원정 대전 일일 보상
	public void request_ConquestDailyReward( HttpNotifyCallback notify )
	{
		// The body is empty; the reply type is RES_CONQUEST_DAILY_ITEM.
		eNetData.Common.REQ_CONQUEST_DAILY_ITEM REQ = new eNetData.Common.REQ_CONQUEST_DAILY_ITEM(){
		};
		Request<eNetData.Common.RES_CONQUEST_DAILY_ITEM>(
			eNetData.Common.eHttpRequestUrl.WcConquestDailyItem,
			REQ,
			notify
		);
	}

	// 시즌 종료 보상
	public void request_ConquestSeasonReward( HttpNotifyCallback notify )
	{
		eNetData.Common.REQ_CONQUEST_SEASON_REWARD REQ = new eNetData.Common.REQ_CONQUEST_SEASON_REWARD(){
		};
		Request<eNetData.Common.RES_CONQUEST_SEASON_REWARD>(
			eNetData.Common.eHttpRequestUrl.WcConquestSeasonReward,
			REQ,
			notify
		);
	}

	// 미션 리셋
	public void request_ConquestResetMission( int mapId, HttpNotifyCallback notify )
	{
		// Only the map ID is sent.
		eNetData.Common.REQ_CONQUEST_RESET_MISSION REQ = new eNetData.Common.REQ_CONQUEST_RESET_MISSION(){
			MapID = mapId
		};
		Request<eNetData.Common.RES_CONQUEST_RESET_MISSION>(
			eNetData.Common.eHttpRequestUrl.WcConquestResetMission,
			REQ,
			notify
		);
	}

	// 마지막 점령 완료 최상위 보상획득
	public void request_ConquestGetReward( HttpNotifyCallback notify )
	{
		eNetData.Common.REQ_CONQUEST_GET_REWARD REQ = new eNetData.Common.REQ_CONQUEST_GET_REWARD(){
		};
		Request<eNetData.Common.RES_CONQUEST_GET_REWARD>(
			eNetData.Common.eHttpRequestUrl.WcConquestGetReward,
			REQ,
			notify
		);
	}

	// 원정여행 가능한 영웅 리스트
	public void request_ExploreList( HttpNotifyCallback notify = null )
	{
		var req = new eNetData.Common.REQ_EXPLORE_LIST();

		Request<eNetData.Common.RES_EXPLORE_LIST>(
			eNetData.Common.eHttpRequestUrl.WcExploreList,
			req,
			notify
		);
	}

	// 원정여행 시작
	public void request_StartExplore( eNetData.Common.REQ_START_EXPLORE data, HttpNotifyCallback notify = null )
	{
		// The caller's object is sent after Pack writes the session fields into it.
		Request<eNetData.Common.RES_START_EXPLORE>(
			eNetData.Common.eHttpRequestUrl.WcStartExplore,
			data,
			notify
		);
	}

	// 원정여행 종료 
	public void request_EndExplore( int exploreID, bool isImmediately, HttpNotifyCallback notify = null )
	{
		// isImmediately is sent as the Immediately flag.
		eNetData.Common.REQ_END_EXPLORE REQ = new eNetData.Common.REQ_END_EXPLORE(){
			ExploreID = exploreID,
			Immediately = isImmediately,
		};

		Request<eNetData.Common.RES_END_EXPLORE>( 
			eNetData.Common.eHttpRequestUrl.WcEndExplore,
			REQ, 
			notify 
		);
	}

	// 친구 찾기 ( by ID )
	public void request_FriendSearch_byID( string id, HttpNotifyCallback notify )
	{
		// An empty id ends the call without notify. The ID search and the nick search share this
		// URL and request type and differ only in Type.
		if( string.IsNullOrEmpty( id ) )
		{
			return;
		}

		var req = new eNetData.Common.REQ_FRIEND_SEARCH {
			Type = (int)eFriendSearchType.ID, 
			Name = id 
		};

		Request<eNetData.Common.RES_FRIEND_SEARCH>(
			eNetData.Common.eHttpRequestUrl.WcFriendSearch,
			req,
			notify
		);
	}

	// 친구 찾기 ( by Name )
	public void request_FriendSearch_byName( string name, HttpNotifyCallback notify )
	{
		// An empty name ends the call without notify. Type Nick makes Name a nickname instead of
		// an ID.
		if( string.IsNullOrEmpty( name ) )
		{
			return;
		}

		var req = new eNetData.Common.REQ_FRIEND_SEARCH {
			Type = (int)eFriendSearchType.Nick,
			Name = name 
		};

		Request<eNetData.Common.RES_FRIEND_SEARCH>(
			eNetData.Common.eHttpRequestUrl.WcFriendSearch,
			req,
			notify
		);
	}

	// 친구 초대 ( by ID )
	public void request_FriendInvite_byID( string id, HttpNotifyCallback notify )
	{
		// An empty id ends the call without notify. It mirrors the ID search but uses the invite
		// URL.
		if( string.IsNullOrEmpty( id ) )
		{
			return;
		}

		var req = new eNetData.Common.REQ_FRIEND_INVITE {
			Type = (int)eFriendSearchType.ID,
			Name = id
		};

		Request<eNetData.Common.RES_FRIEND_INVITE>(
			eNetData.Common.eHttpRequestUrl.WcFriendInvite,
			req,
			notify
		);
	}

	// 친구 초대 ( by Name )
	public void request_FriendInvite_byName( string name, HttpNotifyCallback notify )
	{
		// An empty name ends the call without notify. Type is Nick, as in the nickname search.
		if( string.IsNullOrEmpty( name ) )
		{
			return;
		}

		var req = new eNetData.Common.REQ_FRIEND_INVITE {
			Type = (int)eFriendSearchType.Nick,
			Name = name
		};

		Request<eNetData.Common.RES_FRIEND_INVITE>(
			eNetData.Common.eHttpRequestUrl.WcFriendInvite,
			req,
			notify
		);
	}

	// 친구 초대 결과 처리
	public void request_FriendInviteResult( string friendID, eFriendInviteResult resultType, HttpNotifyCallback notify )
	{
		// An empty friend key ends the call without notify. resultType is sent cast to int.
		if( string.IsNullOrEmpty( friendID ) )
		{
			return;
		}

		var req = new eNetData.Common.REQ_FRIEND_INVITE_RESULT {
			FriendKey = friendID,
			Type = (int)resultType,
		};

		Request<eNetData.Common.RES_FRIEND_INVITE_RESULT>(
			eNetData.Common.eHttpRequestUrl.WcFriendInviteResult,
			req,
			notify
		);
	}

	// 친구 제거
	public void request_FriendRemove( string id, HttpNotifyCallback notify )
	{
		// An empty id ends the call without notify. The id travels as FriendKey.
		if( string.IsNullOrEmpty( id ) )
		{
			return;
		}

		var req = new eNetData.Common.REQ_FRIEND_CLOSE {
			FriendKey = id,
		};

		Request<eNetData.Common.RES_FRIEND_CLOSE>(
			eNetData.Common.eHttpRequestUrl.WcFriendClose,
			req,
			notify
		);
	}

	// 친구에게 선물
	public void request_FriendPresent( string id, HttpNotifyCallback notify )
	{
		// An empty id ends the call without notify. The id travels as FriendKey.
		if( string.IsNullOrEmpty( id ) )
		{
			return;
		}

		var req = new eNetData.Common.REQ_FRIEND_PRESENT {
			FriendKey = id,
		};

		Request<eNetData.Common.RES_FRIEND_PRESENT>(
			eNetData.Common.eHttpRequestUrl.WcFriendPresent,
			req,
			notify
		);
	}

	// 추천 친구 찾기
	public void request_RecommendFriend( string name, HttpNotifyCallback notify )
	{
		// An empty name ends the call without notify.
		if( string.IsNullOrEmpty( name ) )
		{
			return;
		}

		var req = new eNetData.Common.REQ_FRIEND_RECOMMAND {
			Name = name,
		};

		Request<eNetData.Common.RES_FRIEND_RECOMMAND>(
			eNetData.Common.eHttpRequestUrl.WcFriendRecommand,
			req,
			notify
		);
	}

	// 추천 친구 목록
	public void request_RecommendedFriendList( HttpNotifyCallback notify )
	{
		// The body is empty; the reply type is RES_FRIEND_RECOMMAND_LIST.
		var req = new eNetData.Common.REQ_FRIEND_RECOMMAND_LIST();

		Request<eNetData.Common.RES_FRIEND_RECOMMAND_LIST>(
			eNetData.Common.eHttpRequestUrl.WcFriendRecommandList,
			req,
			notify
		);
	}


	#region 연맹 관련
	//---------------------------------------------------------------------------------
	// 연맹 랭킹 요청
	public void request_GuildRanking( HttpNotifyCallback notify = null )
	{
		var req = new eNetData.Common.REQ_GET_GUILD_RANKING();

		Request<eNetData.Common.RES_GET_GUILD_RANKING>(
			eNetData.Common.eHttpRequestUrl.WcGetGuildRanking,
			req,
			notify
		);
	}
	// 연맹 지난주 보상 받기
	public void request_GuildRankReward( HttpNotifyCallback notify = null )
	{
		eNetData.Common.REQ_GET_GUILD_RANK_REWARD req = new eNetData.Common.REQ_GET_GUILD_RANK_REWARD();

		Request<eNetData.Common.RES_GET_GUILD_RANK_REWARD>(
			eNetData.Common.eHttpRequestUrl.WcGetGuildRankReward,
			req,
			notify
		);
	}

	// 내 길드정보 요청
	public void request_MyGuildInfo( bool needRecommandList = false, HttpNotifyCallback notify = null )
	{
		// ReqRecommandGuildList defaults to false, so the recommended list is asked for only when
		// the caller passes true.
		eNetData.Common.REQ_GET_MY_GUILD_INFO req = new eNetData.Common.REQ_GET_MY_GUILD_INFO()
		{
			ReqRecommandGuildList = needRecommandList
		};

		Request<eNetData.Common.RES_GET_MY_GUILD_INFO>(
			eNetData.Common.eHttpRequestUrl.WcGetMyGuildInfo,
			req,
			notify
		);
	}

	// 선택한 길드의 정보를 요청 
	public void request_GuildInfo( string guildKey, HttpNotifyCallback notify = null )
	{
		// guildKey is forwarded unchecked, including null.
		eNetData.Common.REQ_GET_GUILD_INFO req = new eNetData.Common.REQ_GET_GUILD_INFO()
		{
			GuildKey = guildKey
		};

		Request<eNetData.Common.RES_GET_GUILD_INFO>(
			eNetData.Common.eHttpRequestUrl.WcGetGuildInfo,
			req,
			notify
		);
	}

	// 길드 생성 요청
	public void request_MakeGuild( string name, string notice, int emblemIndex, HttpNotifyCallback notify = null )
	{
		// Name, notice and emblem index are forwarded unchecked.
		eNetData.Common.REQ_MAKE_GUILD req = new eNetData.Common.REQ_MAKE_GUILD()
		{
			Name = name,
			Notice = notice,
			EmblemIndex = emblemIndex,
		};

		Request<eNetData.Common.RES_MAKE_GUILD>(
			eNetData.Common.eHttpRequestUrl.WcMakeGuild,
			req,
			notify
		);
	}

	/// <summary>
	/// 멤버의 등급을 변경 요청을 보낸다.
	/// </summary>
	/// <param name="guildKey">변경 요청 하는 길드의 Key 값</param>
	/// <param name="memberGameID">변경 하려는 멤버의 GameID 값</param>
	/// <param name="grade">변경하려는 등급</param>
	public void request_ChangeGuildMemberGrade( string guildKey, string memberGameID, int grade, HttpNotifyCallback notify = null )
	{
		// Grade is sent as a raw int.
		eNetData.Common.REQ_CHANGE_MEMBER_GRADE req = new eNetData.Common.REQ_CHANGE_MEMBER_GRADE()
		{
			GuildKey = guildKey,
			MemberGameID = memberGameID,
			Grade = grade
		};

		Request<eNetData.Common.RES_CHANGE_MEMBER_GRADE>(
			eNetData.Common.eHttpRequestUrl.WcChangeGuildMemberGrade,
			req,
			notify
		);
	}

	/// <summary>
	/// 길드에 가입 요청 을 보낸다
	/// </summary>
	/// <param name="guildKey">가입하기를 원하는 길드의 Key값</param>
	public void request_JoinGuild( string guildKey, HttpNotifyCallback notify = null )
	{
		eNetData.Common.REQ_JOIN_GUILD req = new eNetData.Common.REQ_JOIN_GUILD()
		{
			GuildKey = guildKey,
		};

		Request<eNetData.Common.RES_JOIN_GUILD>(
			eNetData.Common.eHttpRequestUrl.WcJoinGuild,
			req,
			notify
		);
	}

	// 가입 요청에 대한 수락,거절 처리 요청
	public void request_HandleJoinRequest( string guildKey, string memberGameID, bool isAccept, HttpNotifyCallback notify = null )
	{
		// isAccept picks between accepting and rejecting the same pending request.
		eNetData.Common.REQ_HANDLE_JOIN_REQUEST req = new eNetData.Common.REQ_HANDLE_JOIN_REQUEST()
		{
			GuildKey = guildKey,
			UserGameID = memberGameID,
			IsAccept = isAccept,
		};

		Request<eNetData.Common.RES_HANDLE_JOIN_REQUEST>(
			eNetData.Common.eHttpRequestUrl.WcHandleGuildJoinRequest,
			req,
			notify
		);
	}

	// 멤버를 해고한다
	public void request_FireGuildMember( string guildKey, string memberGameID, HttpNotifyCallback notify = null )
	{
		eNetData.Common.REQ_FIRE_GUILD_MEMBER req = new eNetData.Common.REQ_FIRE_GUILD_MEMBER()
		{
			GuildKey = guildKey,
			MemberGameID = memberGameID,
		};

		Request<eNetData.Common.RES_FIRE_GUILD_MEMBER>(
			eNetData.Common.eHttpRequestUrl.WcFireGuildMember,
			req,
			notify
		);
	}

	// 가입 요청을 취소한다
	public void request_CancelJoinGuildRequest( string guildKey, HttpNotifyCallback notify = null )
	{
		// The reply type is UnityEngine.Object, so no typed reply data is expected.
		eNetData.Common.REQ_CANCEL_JOIN_GUILD_REQUEST req = new eNetData.Common.REQ_CANCEL_JOIN_GUILD_REQUEST()
		{
			GuildKey = guildKey,
		};

		Request<UnityEngine.Object>(
			eNetData.Common.eHttpRequestUrl.WcCancelJoinGuildRequest,
			req,
			notify
		);
	}

	// 길드정보 변경요청
	public void request_ModifyGuildInfo( string notice, int embelmIndex, int joinType, HttpNotifyCallback notify = null )
	{
		// No guild key is sent; the request carries only the new notice, emblem and join type.
		eNetData.Common.REQ_MODIFY_GUILD_INFO req = new eNetData.Common.REQ_MODIFY_GUILD_INFO()
		{
			Notice = notice,
			EmblemIndex = embelmIndex,
			JoinType = joinType
		};

		Request<eNetData.Common.RES_MODIFY_GUILD_INFO>(
			eNetData.Common.eHttpRequestUrl.WcModifyGuildInfo,
			req,
			notify
		);
	}

	// 길드삭제
	public void request_RemoveGuild( string guildKey, HttpNotifyCallback notify = null )
	{
		eNetData.Common.REQ_REMOVE_GUILD req = new eNetData.Common.REQ_REMOVE_GUILD()
		{
			GuildKey = guildKey,
		};

		Request<eNetData.Common.RES_REMOVE_GUILD>(
			eNetData.Common.eHttpRequestUrl.WcRemoveGuild,
			req,
			notify
		);
	}

	// 길드 탈퇴
	public void request_LeaveGuild( HttpNotifyCallback notify = null )
	{
		eNetData.Common.REQ_LEAVE_GUILD req = new eNetData.Common.REQ_LEAVE_GUILD()
		{
		};

		Request<eNetData.Common.RES_LEAVE_GUILD>(
			eNetData.Common.eHttpRequestUrl.WcLeaveGuild,
			req,
			notify
		);
	}

	// 길드 버프 구매요청
	public void request_UpgradeGuildBuff( byte buffType, int buffLevel, HttpNotifyCallback notify = null )
	{
		// The buff type is a byte and the level an int.
		eNetData.Common.REQ_UPGRADE_GUILD_BUFF req = new eNetData.Common.REQ_UPGRADE_GUILD_BUFF()
		{
			BuffType = buffType,
			BuffLevel = buffLevel,
		};

		Request<eNetData.Common.RES_UPGRADE_GUILD_BUFF>(
			eNetData.Common.eHttpRequestUrl.WcUpgradeGuildBuff,
			req,
			notify
		);
	}

	// 길드 검색
	public void request_SearchGuild( string searchName, HttpNotifyCallback notify = null )
	{
		eNetData.Common.REQ_SEARCH_GUILD req = new eNetData.Common.REQ_SEARCH_GUILD()
		{
			Name = searchName
		};

		Request<eNetData.Common.RES_SEARCH_GUILD>(
			eNetData.Common.eHttpRequestUrl.WcSearchGuild,
			req,
			notify
		);
	}

	// 워드 리스트 정보 요청
	public void request_GetGuildRaidList( HttpNotifyCallback notify = null )
	{
		eNetData.Common.REQ_GET_GUILD_RAID_LIST req = new eNetData.Common.REQ_GET_GUILD_RAID_LIST()
		{
		};

		Request<eNetData.Common.RES_GET_GUILD_RAID_LIST>(
			eNetData.Common.eHttpRequestUrl.WcGetGuildRaidList,
			req,
			notify
		);
	}

	// 공략방 개방
	public void request_OpenGuildRaid( int guildRaidIndex, HttpNotifyCallback notify = null )
	{
		eNetData.Common.REQ_OPEN_GUILD_RAID req = new eNetData.Common.REQ_OPEN_GUILD_RAID()
		{
			GuildRaidIndex = guildRaidIndex
		};

		Request<eNetData.Common.RES_OPEN_GUILD_RAID>(
			eNetData.Common.eHttpRequestUrl.WcOpenGuildRaid,
			req,
			notify
		);
	}

	// 공략 보상 변경
	public void request_LockGuildRaid( int guildRaidIndex, HttpNotifyCallback notify = null )
	{
		// Expects a RES_GET_LOCK_GUILD_RAID reply.
		eNetData.Common.REQ_LOCK_GUILD_RAID req = new eNetData.Common.REQ_LOCK_GUILD_RAID()
		{
			GuildRaidIndex = guildRaidIndex
		};

		Request<eNetData.Common.RES_GET_LOCK_GUILD_RAID>(
			eNetData.Common.eHttpRequestUrl.WcLockGuildRaid,
			req,
			notify
		);
	}

	// 길드 레이드 시작
	public void request_StartGuildRaid( int guildRaidIndex, HttpNotifyCallback notify = null )
	{
		eNetData.Common.REQ_START_GUILD_RAID req = new eNetData.Common.REQ_START_GUILD_RAID()
		{
			GuildRaidIndex = guildRaidIndex
		};

		Request<eNetData.Common.RES_START_GUILD_RAID>(
			eNetData.Common.eHttpRequestUrl.WcStartGuildRaid,
			req,
			notify
		);
	}

	// 길드 레이드 종료
	public void request_EndGuildRaid( int guildRaidIndex, List<eNetData.Common.GuildRaidUnit> unitList, HttpNotifyCallback notify = null )
	{
		// The guild key is taken from GameInfo's MyGuild rather than from the caller.
		eNetData.Common.Guild guild = Single<GameInfo>.Instance.MyGuild.GuildInfo;
		// Without guild info the call ends without notify.
		if( guild == null )
		{
			return;
		}

		// unitList is placed in the request without copying.
		eNetData.Common.REQ_END_GUILD_RAID req = new eNetData.Common.REQ_END_GUILD_RAID()
		{
			GuildRaidIndex = guildRaidIndex,
			GuildKey = guild.Key,
			UnitList = unitList,
		};

		Request<eNetData.Common.RES_END_GUILD_RAID>(
			eNetData.Common.eHttpRequestUrl.WcEndGuildRaid,
			req,
			notify
		);
	}

	// 길드 레이드 보상 수령하기
	public void request_RewardGuildRaid( int guildRaidIndex, HttpNotifyCallback notify = null )
	{
		eNetData.Common.REQ_REWARD_GUILD_RAID req = new eNetData.Common.REQ_REWARD_GUILD_RAID()
		{
			GuildRaidIndex = guildRaidIndex,
		};

		// The reply type is UnityEngine.Object, so no typed reply data is expected.
		Request<UnityEngine.Object>(
			eNetData.Common.eHttpRequestUrl.WcRewardGuildRaid,
			req,
			notify
		);
	}

	// 길드 포인트 추가 - 디버그용
	public void request_DebugAddGuildPoint( HttpNotifyCallback notify = null )
	{
		eNetData.Common.REQ_DEBUG_ADD_GUILD_POINT req = new eNetData.Common.REQ_DEBUG_ADD_GUILD_POINT()
		{
		};

		Request<eNetData.Common.RES_DEBUG_ADD_GUILD_POINT>(
			eNetData.Common.eHttpRequestUrl.WcDebugAddGuildPoint,
			req,
			notify
		);
	}
	#endregion



	#region 연맹 전쟁 관련
	// // // // // // // // // // // // // // // // // // // // // // // // // // // // // //
	// 연맹전쟁 정보
	public void request_GuildBattleInfo( HttpNotifyCallback notify = null )
	{
		eNetData.Common.REQ_GUILD_BATTLE_INFO req = new eNetData.Common.REQ_GUILD_BATTLE_INFO()
		{
		};

		Request<eNetData.Common.RES_GUILD_BATTLE_INFO>(
			eNetData.Common.eHttpRequestUrl.WcGuildBattleInfo,
			req,
			notify
		);
	}
	// 연맹전쟁 신청
	public void request_GuildBattleApply( HttpNotifyCallback notify = null )
	{
		eNetData.Common.REQ_GUILD_BATTLE_APPLY req = new eNetData.Common.REQ_GUILD_BATTLE_APPLY()
		{
		};

		Request<eNetData.Common.RES_GUILD_BATTLE_APPLY>(
			eNetData.Common.eHttpRequestUrl.WcGuildBattleApply,
			req,
			notify
		);
	}
	// 연맹전쟁 입장
	public void request_GuildBattleEnter( HttpNotifyCallback notify = null )
	{
		eNetData.Common.REQ_GUILD_BATTLE_ENTER req = new eNetData.Common.REQ_GUILD_BATTLE_ENTER()
		{
		};

		Request<eNetData.Common.RES_GUILD_BATTLE_ENTER>(
			eNetData.Common.eHttpRequestUrl.WcGuildBattleEnter,
			req,
			notify
		);
	}
	// 연맹 전쟁 진입 ( 1이면 정찰대, 2를 선택하면 공격대 )
	public void request_GuildBattleStart( int StrongHoldIUnitIndex, HttpNotifyCallback notify = null )
	{
		// The unit index is forwarded as given, with no range check.
		eNetData.Common.REQ_GUILD_BATTLE_START req = new eNetData.Common.REQ_GUILD_BATTLE_START()
		{
			StrongHoldUnitIndex = StrongHoldIUnitIndex,
		};

		Request<eNetData.Common.RES_GUILD_BATTLE_START>(
			eNetData.Common.eHttpRequestUrl.WcGuildBattleStart,
			req,
			notify
		);
	}
	// 전쟁 종료를 보냄
	public void request_GuildBattleEnd( eNetData.Common.REQ_GUILD_BATTLE_END data, HttpNotifyCallback notify = null )
	{
		// The caller's object is sent after Pack writes the session fields into it.
		Request<eNetData.Common.RES_GUILD_BATTLE_END>( 
			eNetData.Common.eHttpRequestUrl.WcGuildBattleEnd,
			data,
			notify
		);
	}
	// 진영 선택
	public void request_GuildBattleSelectUnit( int StrongHoldUnitIndex, HttpNotifyCallback notify = null )
	{
		eNetData.Common.REQ_GUILD_BATTLE_SELECT_UNIT req = new eNetData.Common.REQ_GUILD_BATTLE_SELECT_UNIT()
		{
			StrongHoldUnitIndex = StrongHoldUnitIndex,
		};

		Request<eNetData.Common.RES_GUILD_BATTLE_SELECT_UNIT>(
			eNetData.Common.eHttpRequestUrl.WcGuildBattleSelectUnit,
			req,
			notify
		);
	}
	// 진영 재 선택 요청
	public void request_GuildBattleResetUnit( int StrongHoldUnitIndex, HttpNotifyCallback notify = null )
	{
		eNetData.Common.REQ_GUILD_BATTLE_RESET_UNIT req = new eNetData.Common.REQ_GUILD_BATTLE_RESET_UNIT()
		{
			StrongHoldUnitIndex = StrongHoldUnitIndex,
		};

		Request<eNetData.Common.RES_GUILD_BATTLE_RESET_UNIT>(
			eNetData.Common.eHttpRequestUrl.WcGuildBattleResetUnit,
			req,
			notify
		);
	}
	// 전쟁 덱 등록
	public void request_GuildBattleSetDeck( InventoryDeck workDeck, int StrongHoldUnitIndex, HttpNotifyCallback notify = null )
	{
		eNetData.Common.REQ_GUILD_BATTLE_SET_DECK req = new eNetData.Common.REQ_GUILD_BATTLE_SET_DECK()
		{
			StrongHoldUnitIndex = StrongHoldUnitIndex,
		};

		// The list is always created, so a deck with no usable heroes still sends an empty Decks
		// list.
		req.Decks = new List<eNetData.Common.DeckHero>();
		for( int i = 0; i < workDeck.Count; i++ )
		{
			InventoryDeckData deckData = workDeck.GetSlot( i );
			if( deckData == null || deckData.IsEmpty() )
			{
				continue;
			}

			HeroSlot heroSlot = workDeck.GetInvenHero( i );
			// Every missing or empty inventory hero is rebuilt from the deck slot's HeroID,
			// whatever the mode. When the slot object is not null, Set is called on that same
			// object rather than on a new one.
			if( heroSlot == null || heroSlot.IsEmpty() )
			{
				if( heroSlot == null )
				{
					heroSlot = new HeroSlot();
				}
				heroSlot.Set( deckData.HeroID );
				if( heroSlot.IsEmpty() )
				{
					continue;
				}
			}

			var deckHero = new eNetData.Common.DeckHero();
			deckHero.HeroIndex = heroSlot.HeroID;
			// HP is 0 here, as in the arena deck.
			deckHero.HP = 0;
			deckHero.PositionX = deckData.PosX;
			deckHero.PositionY = deckData.PosY;
			req.Decks.Add( deckHero );
		}

		Request<eNetData.Common.RES_GUILD_BATTLE_SET_DECK>(
			eNetData.Common.eHttpRequestUrl.WcGuildBattleSetDeck,
			req,
			notify
		);
	}
	// 진영 보상 받기
	public void request_GuildBattleReward( HttpNotifyCallback notify = null )
	{
		eNetData.Common.REQ_GUILD_BATTLE_REWARD req = new eNetData.Common.REQ_GUILD_BATTLE_REWARD()
		{
		};

		Request<eNetData.Common.RES_GUILD_BATTLE_REWARD>(
			eNetData.Common.eHttpRequestUrl.WcGuildBattleReward,
			req,
			notify
		);
	}
	#endregion


	// 소환석으로 영웅얻기
	public void request_UseHeroPiece( int heroIndex, HttpNotifyCallback notify = null )
	{
		// A zero or negative hero index ends the call without notify.
		if( heroIndex <= 0 )
		{
			return;
		}

		eNetData.Common.REQ_USE_HERO_PEICES REQ = new eNetData.Common.REQ_USE_HERO_PEICES(){
			HeroSourceIndex = heroIndex,
		};
		Request<eNetData.Common.RES_USE_HERO_PEICES>( 
			eNetData.Common.eHttpRequestUrl.WcUseHeroPieces, 
			REQ, 
			notify 
		);
	}

	// 영웅 승급
	public void request_EnchantHero( int heroIndex, HttpNotifyCallback notify = null )
	{
		// A zero or negative hero index ends the call without notify.
		if( heroIndex <= 0 )
		{
			return;
		}

		eNetData.Common.REQ_ENCHANT_HERO REQ = new eNetData.Common.REQ_ENCHANT_HERO(){
			HeroSourceIndex = heroIndex,
		};
		Request<eNetData.Common.RES_ENCHANT_HERO>( 
			eNetData.Common.eHttpRequestUrl.WcEnchantHero, 
			REQ, 
			notify 
		);
	}

	// 원정대전 덱 정보 저장
	public void request_SaveConquestBanDeck( ConquestBanDeck banDeck, HttpNotifyCallback notify )
	{
		// A null ban deck ends the call without notify.
		if( banDeck == null )
		{
			return;
		}

		// Shares the URL and request type with request_SaveHeroDeck. Type 0 with ContentNo 0 marks
		// this as the conquest ban deck, while hero decks use Type 1 and the deck type as
		// ContentNo.
		var req = new eNetData.Common.REQ_CONQUEST_SAVE_DECK {
			Type = 0,
			ContentNo = 0,
			DeckList = new List<eNetData.Common.DeckHero>(),
		};

		// The ban deck fills the list itself; no slot filtering happens here.
		banDeck.CopyTo( req.DeckList );

		Request<eNetData.Common.RES_BASE>(
			eNetData.Common.eHttpRequestUrl.WcConquestSaveDeck,
			req,
			notify
		);
	}

	// [NetworkOpt] 순회마다 개별 요청하던것을 하나의 패킷으로 보내도록 수정
	public void request_SaveHeroDeck( InventoryDeck deck, eHeroDeckType deckType, HttpNotifyCallback notify )
	{
		// A null deck ends the call without notify.
		if( deck == null )
		{
			return;
		}

		// All slots go into one request instead of one request per slot. ContentNo carries the
		// deck type as an int.
		var req = new eNetData.Common.REQ_CONQUEST_SAVE_DECK {
			Type = 1,
			ContentNo = (int)deckType,
			DeckList = new List<eNetData.Common.DeckHero>(),
		};

		for( int i = 0; i < deck.Count; i++ )
		{
			InventoryDeckData deckData = deck.GetSlot( i );
			if( deckData == null || deckData.IsEmpty() )
			{
				continue;
			}

			HeroSlot heroSlot = deck.GetInvenHero( i );
			// Missing or empty inventory heroes are rebuilt from the deck slot's HeroID, as in
			// request_GuildBattleSetDeck.
			if( heroSlot == null || heroSlot.IsEmpty() )
			{
				if( heroSlot == null )
				{
					heroSlot = new HeroSlot();
				}
				heroSlot.Set( deckData.HeroID );
				if( heroSlot.IsEmpty() )
				{
					continue;
				}
			}

			var deckHero = new eNetData.Common.DeckHero();
			deckHero.HeroIndex = heroSlot.HeroID;
			deckHero.HP = 0;
			deckHero.PositionX = deckData.PosX;
			deckHero.PositionY = deckData.PosY;
			req.DeckList.Add( deckHero );
		}

		Request<eNetData.Common.RES_BASE>(
			eNetData.Common.eHttpRequestUrl.WcConquestSaveDeck,
			req,
			notify
		);
	}
	/// <summary>
	/// Same as the single-deck overload, but flattens every deck into one DeckList in list order.
	/// Example: two decks with five filled slots each give one list of ten entries, first deck
	/// first. Nothing in the list marks where one deck ends.
	/// </summary>
	public void request_SaveHeroDeck( List<InventoryDeck> decks, eHeroDeckType deckType, HttpNotifyCallback notify )
	{
		// A null list ends the call without notify; an empty list sends an empty DeckList.
		if( decks == null )
		{
			return;
		}

		var req = new eNetData.Common.REQ_CONQUEST_SAVE_DECK {
			Type = 1,
			ContentNo = (int)deckType,
			DeckList = new List<eNetData.Common.DeckHero>(),
		};

		foreach( var deck in decks )
		{
			for( int i = 0; i < deck.Count; i++ )
			{
				InventoryDeckData deckData = deck.GetSlot( i );
				if( deckData == null || deckData.IsEmpty() )
				{
					continue;
				}

				HeroSlot heroSlot = deck.GetInvenHero( i );
				if( heroSlot == null || heroSlot.IsEmpty() )
				{
					if( heroSlot == null )
					{
						heroSlot = new HeroSlot();
					}
					heroSlot.Set( deckData.HeroID );
					if( heroSlot.IsEmpty() )
					{
						continue;
					}
				}

				var deckHero = new eNetData.Common.DeckHero();
				deckHero.HeroIndex = heroSlot.HeroID;
				deckHero.HP = 0;
				deckHero.PositionX = deckData.PosX;
				deckHero.PositionY = deckData.PosY;
				req.DeckList.Add( deckHero );
			}
		}

		Request<eNetData.Common.RES_BASE>(
			eNetData.Common.eHttpRequestUrl.WcConquestSaveDeck,
			req,
			notify
		);
	}


	// 메인씬 영웅 변경
	public void request_ChangeMasterHero( long id, int heroidx, HttpNotifyCallback notify)
	{
		// id becomes NextID and heroidx becomes MasterHeroIDX.
		var req = new eNetData.Common.REQ_CHANGE_MASTER_HERO{
			NextID = id,
			MasterHeroIDX = heroidx
		};
		Request<eNetData.Common.RES_BASE>(
			eNetData.Common.eHttpRequestUrl.WcChangeMasterHero,
			req,
			notify
		);
	}

	// 영웅 추억 수령
	public void request_HeroWakeupReward( int heroIdx, int step, HttpNotifyCallback notify )
	{
		// The step index is forwarded as given.
		var req = new eNetData.Common.REQ_HERO_WAKEUP_REWARD
		{
			HeroID = heroIdx,
			WakeUpStepIndex = step,
		};

		Request<eNetData.Common.RES_BASE>(
			eNetData.Common.eHttpRequestUrl.HeroWakeupReward,
			req,
			notify
		);
	}

	// (SmPieceGotcha) : 영웅 조각 가차 획득
	public void request_HeroStoneGotcha( int heroIDX, HttpNotifyCallback notify )
	{
		var req = new eNetData.Common.REQ_HERO_PIECE_GOTCHA
		{
			HeroIndex = heroIDX
		};

		Request<eNetData.Common.RES_HERO_PEICE_GOTCHA>(
			eNetData.Common.eHttpRequestUrl.WcHeroPieceGotcha,
			req,
			notify
		);
	}

	// 설득 데이터 요청
	public void request_GetPersuadeData(HttpNotifyCallback notify)
	{
		var req = new eNetData.Common.REQ_GET_PERSUADE_DATA
		{};

		Request<eNetData.Common.RES_GET_PERSUADE_DATA>(
			eNetData.Common.eHttpRequestUrl.WcGetPersuadeData,
			req,
			notify
		);
	}

	// 설득 리셋
	public void request_ResetPersuadeData(HttpNotifyCallback notify)
	{
		var req = new eNetData.Common.REQ_RESET_PERSUADE_DATA
		{};

		Request<eNetData.Common.RES_RESET_PERSUADE_DATA>(
			eNetData.Common.eHttpRequestUrl.WcResetPersuadeData,
			req,
			notify
		);
	}

	// 설득 성공 시도
	public void request_TryPersuade(int persuadeID, bool useCash, HttpNotifyCallback notify )
	{
		// useCash is sent as IsInstantly.
		var req = new eNetData.Common.REQ_TRY_PERSUADE{
			IsInstantly = useCash,
			No = persuadeID
		};
			
		Request<eNetData.Common.RES_TRY_PERSUADE>(
			eNetData.Common.eHttpRequestUrl.WcTryPersuade,
			req,
			notify
		);
	}

	// (WcEquipItem) : 장비 장착
	public void request_EquipItem( long heroID, long itemID, int slotIndex, HttpNotifyCallback notify = null )
	{
		// A zero or negative hero or item ID ends the call without notify. slotIndex is not
		// checked.
		if( heroID <= 0 || itemID <= 0 )
		{
			return;
		}

		var req = new eNetData.Common.REQ_EQUIP_ITEM {
			HeroID = heroID,
			ItemID = itemID,
			SlotIndex = slotIndex
		};

		Request<eNetData.Common.RES_EQUIP_ITEM>(
			eNetData.Common.eHttpRequestUrl.WcEquipItem,
			req,
			notify
		);
	}

	// (WcTakeOffItem) : 장비 탈착
	public void request_TakeOffItem( long heroID, long itemID, HttpNotifyCallback notify = null )
	{
		// Unlike equipping, no ID check is done here.
		var req = new eNetData.Common.REQ_TAKE_OFF_ITEM {
			HeroID = heroID,
			ItemID = itemID
		};

		Request<eNetData.Common.RES_TAKE_OFF_ITEM>(
			eNetData.Common.eHttpRequestUrl.WcTakeOffItem,
			req,
			notify
		);
	}

	// (SmSellItem) : 아이템 판매
	public void request_SellItem( long itemKey, int amount, HttpNotifyCallback notify = null )
	{
		// A zero or negative key or amount ends the call without notify.
		if( itemKey <= 0 || amount <= 0 )
		{
			return;
		}

		// A single-item sale leaves BulkList null.
		var req = new eNetData.Common.REQ_SELL_ITEM {
			ItemID = itemKey,
			SellCount = amount,
			BulkList = null,
		};

		Request<eNetData.Common.RES_SELL_ITEM>(
			eNetData.Common.eHttpRequestUrl.WcSellItem,
			req,
			notify
		);
	}

	// (SmSellItem) : 아이템 판매 
	public void request_SellItemList( List<long> itemList, HttpNotifyCallback notify = null )
	{
		// A null or empty list ends the call without notify.
		if( itemList == null || itemList.Count <= 0 )
		{
			return;
		}

		// A bulk sale zeroes ItemID and SellCount and sends a copy of the list, so later changes
		// to the caller's list do not affect it.
		var req = new eNetData.Common.REQ_SELL_ITEM {
			ItemID = 0,
			SellCount = 0,
			BulkList = new List<long>( itemList ),
		};

		Request<eNetData.Common.RES_SELL_ITEM>(
			eNetData.Common.eHttpRequestUrl.WcSellItem,
			req,
			notify
		);
	}

	// (SmItem) : 아이템 사용
	public void request_ItemUse( int HeroIDX, eNetData.Common.ItemUseData data, HttpNotifyCallback notify = null )
	{
		if( data == null )
		{
			return;
		}

		// A single use is wrapped in a new one-element list together with the hero index.
		var req = new eNetData.Common.REQ_ITEM_USE {
			UseInfo = new List<eNetData.Common.ItemUseData>(),
			HeroIDX = HeroIDX,
		};
		req.UseInfo.Add( data );

		Request<eNetData.Common.RES_ITEM_USE>(
			eNetData.Common.eHttpRequestUrl.WcItemUse,
			req,
			notify
		);
	}
	// (SmItem) : 아이템 사용 - Bulk
	public void request_ItemUse( int HeroIDX, List<eNetData.Common.ItemUseData> data, HttpNotifyCallback notify = null )
	{
		if( data == null || data.Count <= 0 )
		{
			return;
		}

		// The caller's list is used as UseInfo directly, without copying.
		var req = new eNetData.Common.REQ_ITEM_USE {
			UseInfo = data,
			HeroIDX = HeroIDX,
		};


		Request<eNetData.Common.RES_ITEM_USE>(
			eNetData.Common.eHttpRequestUrl.WcItemUse,
			req,
			notify
		);
	}

	// (SmItem) : 아이템 사용
	public void request_ItemUse( eNetData.Common.ItemUseData data, HttpNotifyCallback notify = null )
	{
		if( data == null )
		{
			return;
		}

		// HeroIDX is not set and keeps its default.
		var req = new eNetData.Common.REQ_ITEM_USE {
			UseInfo = new List<eNetData.Common.ItemUseData>(),
		};
		req.UseInfo.Add( data );

		Request<eNetData.Common.RES_ITEM_USE>(
			eNetData.Common.eHttpRequestUrl.WcItemUse,
			req,
			notify
		);
	}

	// (SmItem) : 아이템 사용 - Bulk
	public void request_ItemUse( List<eNetData.Common.ItemUseData> data, HttpNotifyCallback notify = null )
	{
		if( data == null || data.Count <= 0 )
		{
			return;
		}

		// The caller's list is used directly, and HeroIDX keeps its default.
		var req = new eNetData.Common.REQ_ITEM_USE {
			UseInfo = data,
		};


		Request<eNetData.Common.RES_ITEM_USE>(
			eNetData.Common.eHttpRequestUrl.WcItemUse,
			req,
			notify
		);
	}

	// (WcEnchantEquipment) : 장비 인챈트
	public void request_ItemInfuse( long targetItemID, long heroID, List<ItemSlot> materialItemIDList, HttpNotifyCallback notify = null )
	{
		// A null list ends the call without notify. An empty list still sends, with no materials.
		if( materialItemIDList == null )
		{
			return;
		}

		var req = new eNetData.Common.REQ_ENCHANT_EQUIPMENT {
			MaterialItemIDList = new List<long>()
		};

		// Only positive item IDs are kept. For example, slots with IDs 12, 0 and 35 send [12, 35].
		for( int i = 0; i < materialItemIDList.Count; i++ )
		{
			long itemID = materialItemIDList[i].ItemID;
			if( itemID > 0 )
			{
				req.MaterialItemIDList.Add( itemID );
			}
		}

		req.TargetItemID = targetItemID;
		req.HeroID = heroID;

		Request<eNetData.Common.RES_ENCHANT_EQUIPMENT>(
			eNetData.Common.eHttpRequestUrl.WcEnchantEquipment,
			req,
			notify
		);
	}

	// (SmItemCombine) : 아이템 합성 요청
	public void request_ItemCombine( long targetItemID, long materialItemID, long heroID, HttpNotifyCallback notify = null )
	{
		// Only a zero ID stops the call; negative IDs are sent.
		if( targetItemID == 0 || materialItemID == 0 )
		{
			return;
		}

		var req = new eNetData.Common.REQ_ITEM_COMBINE {
			TargetList = new List<long>()
		};

		// Order matters: target first, then material.
		req.TargetList.Add( targetItemID );
		req.TargetList.Add( materialItemID );
		req.HeroID = heroID;

		Request<eNetData.Common.RES_ITEM_COMBINE>(
			eNetData.Common.eHttpRequestUrl.WcItemCombine,
			req,
			notify
		);
	}

	// (SmUpgradeItem) : 아이템 강화 요청
	public void request_ItemUpgrade( long targetItemID, long heroID, HttpNotifyCallback notify = null )
	{
		// A zero target ID ends the call without notify.
		if( targetItemID == 0 )
		{
			return;
		}

		var req = new eNetData.Common.REQ_UPGRADE_ITEM()
		{
			ItemID = targetItemID,
			HeroID = heroID
		};

		Request<eNetData.Common.RES_UPGRADE_ITEM>(
			eNetData.Common.eHttpRequestUrl.WcUpgradeItem,
			req,
			notify
		);
	}

	// (SmSummonItem) : 소환석
	public void request_SummonItem( int SummonIndex, bool IsOneTime, bool IsFree, bool IsDiscount, bool IsRetry, HttpNotifyCallback notify = null )
	{
		// Each flag is forwarded as given; note the lowercase isDiscount and isRetry fields.
		var req = new eNetData.Common.REQ_SUMMON_ITEM() {
			SummonIndex = SummonIndex,
			IsOneTime = IsOneTime,
			IsFree = IsFree,
			isDiscount = IsDiscount,
			isRetry = IsRetry
		};

		Request<eNetData.Common.RES_SUMMON_ITEM>(
			eNetData.Common.eHttpRequestUrl.WcSummonItem,
			req,
			notify
		);
	}

	// (WcMissionLoad) : 미션 로드
	public void request_MissionData( HttpNotifyCallback notify = null )
	{
		var req = new eNetData.Common.REQ_MISSION_LOAD{};

		Request<eNetData.Common.RES_MISSION_LOAD>(
			eNetData.Common.eHttpRequestUrl.WcMissionLoad,
			req,
			notify
		);
	}

	// (WcMissionReward) : 미션 완료 확인
	public void request_MissionReward( int missionType, int missionIndex, HttpNotifyCallback notify = null )
	{
		// Both values are forwarded as raw ints.
		var req = new eNetData.Common.REQ_MISSION_REWARD
		{
			MissionType = missionType,
			MissionIndex = missionIndex
		};

		Request<eNetData.Common.RES_MISSION_REWARD>(
			eNetData.Common.eHttpRequestUrl.WcMissionReward,
			req,
			notify
		);
	}

	// (WcPostlist) : 우편 정보들 획득
	public void request_PostList(HttpNotifyCallback notify = null)
	{
		var req = new eNetData.Common.REQ_POSTLIST {
		};

		Request<eNetData.Common.RES_POSTLIST>(
			eNetData.Common.eHttpRequestUrl.PostList,
			req,
			notify
		);
	}

	// (WcPostitemget) : 우편 아이템 획득
	public void request_GetPostItem(long postID, HttpNotifyCallback notify = null)
	{
		// A single post is sent with its ID as a string and All false.
		var req = new eNetData.Common.REQ_POSTITEMGET {
			PostID = postID.ToString(),
			All = false,
		};

		Request<eNetData.Common.RES_POSTITEMGET>(
			eNetData.Common.eHttpRequestUrl.PostItemGet,
			req,
			notify
		);
	}

	// (WcPostitemget) : 우편 아이템 획득 ( 전체 획득 )
	public void request_GetPostItemAll(HttpNotifyCallback notify = null)
	{
		// Collect-all uses an empty PostID with All true.
		var req = new eNetData.Common.REQ_POSTITEMGET {
			PostID = string.Empty,
			All = true,
		};

		Request<eNetData.Common.RES_POSTITEMGET>(
			eNetData.Common.eHttpRequestUrl.PostItemGet,
			req,
			notify
		);
	}

	// (WcRegisterCoupon) : 쿠폰 사용
	public void request_RegisterCoupon( string couponCode, HttpNotifyCallback notify = null )
	{
		// The code is forwarded unchecked, including null or empty.
		var req = new eNetData.Common.REQ_REGISTER_COUPON {
			CouponCode = couponCode
		};

		Request<eNetData.Common.RES_REGISTER_COUPON>(
			eNetData.Common.eHttpRequestUrl.WcRegisterCoupon,
			req,
			notify
		);
	}

	// (WcSocialInvite) : SNS 대표 코드 입력
	public void request_SocialInvite( HttpNotifyCallback notify = null )
	{
		// Expects a RES_FRIEND_INVITE reply, the same type as a friend invite.
		var req = new eNetData.Common.REQ_SOCIAL_INVITE { };

		Request<eNetData.Common.RES_FRIEND_INVITE>(
			eNetData.Common.eHttpRequestUrl.WcSocialInvite,
			req,
			notify
		);
	}

	// (WcSocialGroupInvite): SNS 그룹 초대
	public void request_SocialGroupInvite(int InviteCount, HttpNotifyCallback notify = null )
	{
		var req = new eNetData.Common.REQ_FRIEND_GROUP_INVITE
		{
			InviteCount = InviteCount
		};

		Request<UnityEngine.Object>(
			eNetData.Common.eHttpRequestUrl.WcSocialGroupInvite,
			req,
			notify
		);
	}


	// (SmShopItemBuy) : 인앱 상품 구매
	public void request_BuyItem( int productID, string userName, HttpNotifyCallback notify = null )
	{
		// The product ID travels as a string. For example, 1001 becomes "1001".
		var req = new eNetData.Common.REQ_SHOPITEMBUY {
			ShopCode = productID.ToString(),
			PresentRecvName = userName,
		};

		Request<eNetData.Common.RES_SHOPITEMBUY>(
			eNetData.Common.eHttpRequestUrl.WcShopItemBuy,
			req,
			notify
		);
	}

	// (SmIapSign): 인앱 상품 구매 사인 요청
	public void request_SignItem( int type, string shopCode, string userName, HttpNotifyCallback notify = null )
	{
		// CliVersion is the client version turned into a string.
		var req = new eNetData.Common.REQ_INAPP_SIGN {
			Type = type,
			ShopCode = shopCode,
			CliVersion = Single<ClientData>.Instance.GetClientVersion().ToString()
		};

		Request<eNetData.Common.RES_INAPP_SIGN>(
			eNetData.Common.eHttpRequestUrl.WcShopSign,
			req,
			notify
		);
	}

	// (SmIapVerify) : 인앱 상품 구매 검증 요청
	public void request_VerifyItem( eNetData.Common.REQ_INAPP_VERIFY reqInappVerity, HttpNotifyCallback notify = null )
	{
        // The caller's object is sent after Pack writes the session fields into it.
        eNetData.Common.REQ_INAPP_VERIFY req = reqInappVerity;

        Request<eNetData.Common.RES_INAPP_VERIFY>(
			eNetData.Common.eHttpRequestUrl.WcShopVerify,
			req,
			notify
		);
	}

	// (WcContentShopRefresh) : 컨텐츠 상점 리프레쉬
	public void request_ContentShopRefresh( int shopType, bool free, HttpNotifyCallback notify = null )
	{
		// free is forwarded as the Free flag.
		var req = new eNetData.Common.REQ_CONTENTSHOP_REFRESH {
			Type = shopType,
			Free = free,
		};

		Request<eNetData.Common.RES_CONTENTSHOP_REFRESH>(
			eNetData.Common.eHttpRequestUrl.WcContentShopRefresh,
			req,
			notify
		);
	}

	// (WcContentShopItemBuy) : 컨텐츠 상점 구매
	public void request_ContentShopBuy( int shopType, int listIndex, int itemCode, HttpNotifyCallback notify = null )
	{
		// Shop type, list index and item code are forwarded as raw ints.
		var req = new eNetData.Common.REQ_CONTENTSHOP_BUY {
			Type = shopType,
			Index = listIndex,
			ItemCode = itemCode,
		};

		Request<eNetData.Common.RES_CONTENTSHOP_BUY>(
			eNetData.Common.eHttpRequestUrl.WcContentShopItemBuy,
			req,
			notify
		);
	}

	// 스킬포인트로 스킬레벨업
	public void request_SkillLevelUp(long heroID, int skillIndex, HttpNotifyCallback notify = null)
	{
		var req = new eNetData.Common.REQ_SKILL_LEVEL_UP{
			HeroID  = heroID,
			SkillIndex = skillIndex
		};
			
		Request<eNetData.Common.RES_SKILL_LEVEL_UP>(
			eNetData.Common.eHttpRequestUrl.WcSkillLevelUp,
			req,
			notify
		);
	}

	// 스킬포인트 충전
	public void request_ChargeSkillPoint(HttpNotifyCallback notify = null)
	{
		var req = new eNetData.Common.REQ_SKILL_POINT_CHARGE{
		};

		Request<eNetData.Common.RES_SKILL_POINT_CHARGE>(
			eNetData.Common.eHttpRequestUrl.WcSkillPointCharge,
			req,
			notify
		);
	}

	// 소켓 채집 시작
	public void request_StartSocketGathering( List<long> heroList, int slotNum, int selectHour, HttpNotifyCallback notify = null )
	{
		// A null list ends the call without notify.
		if( heroList == null )
		{
			return;	
		}

		var req = new eNetData.Common.REQ_START_SOCKET_GATHERING{
			SlotNum = slotNum,
			Hour = selectHour,
			HeroIdList = new List<long>(),
		};

		// Only positive hero IDs are kept. For example, [5, 0, 9] sends [5, 9].
		for( int i = 0; i < heroList.Count; ++i )
		{
			long heroID = heroList[i];
			if( heroID > 0 )
			{
				req.HeroIdList.Add( heroID );
			}
		}

		Request<eNetData.Common.RES_START_SOCKET_GATHERING>(
			eNetData.Common.eHttpRequestUrl.WcStartSocketGathering,
			req,
			notify
		);
	}

	// 소켓 채집 종료
	public void request_EndSocketGathering( int slotNum, HttpNotifyCallback notify = null )
	{
		var req = new eNetData.Common.REQ_END_SOCKET_GATHERING{
			SlotNum = slotNum,
		};
			
		Request<eNetData.Common.RES_END_SOCKET_GATHERING>(
			eNetData.Common.eHttpRequestUrl.WcEndSocketGathering,
			req,
			notify
		);
	}

	// 소켓 채집 취소
	public void request_CancelSocketGathering( int slotNum, HttpNotifyCallback notify = null )
	{
		var req = new eNetData.Common.REQ_CANCEL_SOCKET_GATHERING {
			SlotNum = slotNum,
		};

		Request<eNetData.Common.RES_CANCEL_SOCKET_GATHERING>(
			eNetData.Common.eHttpRequestUrl.WcCancelSocketGathering,
			req,
			notify
		);
	}

	// 소켓 합성
	public void request_SocketCombine( List<long> itemIdList, int combine_index, int amount, HttpNotifyCallback notify = null )
	{
		var req = new eNetData.Common.REQ_COMBINE_SOCKET{
			ItemIdList = new List<long>(),
			TableIndex = combine_index,
			TryCount = amount,
		};

		// Every ID is copied as is; no filtering happens here.
		for( int i = 0; i < itemIdList.Count; ++i )
		{
			req.ItemIdList.Add( itemIdList[i] );
		}

		Request<eNetData.Common.RES_COMBINE_SOCKET>(
			eNetData.Common.eHttpRequestUrl.WcCombineSocket,
			req,
			notify
		);
	}

	// 장비에 소켓 붙이기
	public void request_AttachSocket( long heroID, long oldItemID, long socketItemID, int socketIndex, HttpNotifyCallback notify = null )
	{
		// oldItemID is sent as the equipment item that receives the socket.
		var req = new eNetData.Common.REQ_ATTACH_SOCKET{
			HeroID = heroID,
			EquipmentItemID = oldItemID,
			SocketItemID = socketItemID,
			SlotNum = socketIndex,
		};

		Request<eNetData.Common.RES_ATTACH_SOCKET>(
			eNetData.Common.eHttpRequestUrl.WcAttachSocket,
			req,
			notify
		);
	}

	// TCP 서버 정보
	public void request_TcpServerInfo( HttpNotifyCallback notify = null )
	{
		var req = new eNetData.Common.REQ_TCP_SERVER_INFO {};

		Request<eNetData.Common.RES_TCP_SERVER_INFO>(
			eNetData.Common.eHttpRequestUrl.ReqTcpServerInfo,
			req,
			notify
		);
	}

	// (SmCrossBannerClick) : 자사 배너 클릭 확인
	public void request_GameLinkNotify( int gameCode )
	{
		// There is no notify parameter here.
		var req = new eNetData.Common.ReqCrossBannerClick
		{
			GameCode = gameCode,
		};

		// The null callback means the caller is never told the result, though the handler still
		// processes the reply.
		Request<UnityEngine.Object>(
			eNetData.Common.eHttpRequestUrl.ClientCrossBannerClick,
			req,
			null
		);
	}

    // 특수 동기화 요청
    public void request_SyncData(eNetData.Common.eDataSyncType type, HttpNotifyCallback notify = null)
    {
        // The sync type is sent cast to int.
        var req = new eNetData.Common.REQ_SYNC
        {
			SyncType = (int)type
        };
        Request<eNetData.Common.RES_SYNC>(
        eNetData.Common.eHttpRequestUrl.WcSync,
        req,
        notify);
    }

    // 거래 시작
    public void request_StartTrade(eNetData.Common.REQ_START_TRADE data, HttpNotifyCallback notify = null)
    {
        // The caller's object is sent after Pack writes the session fields into it.
        Request<eNetData.Common.RES_START_TRADE>(
            eNetData.Common.eHttpRequestUrl.WcStartTrade,
            data,
            notify
        );
    }

	//병사양성 튜토리얼 ( SmTutorial )
	public void request_Tutorial(int Step, int State , HttpNotifyCallback notify = null)
	{
		// Step and State are forwarded as raw ints.
		var req = new eNetData.Common.REQ_TUTORIAL
		{
			Step = Step, 
			State = State
		};

		Request<eNetData.Common.RES_TUTORIAL>(
			eNetData.Common.eHttpRequestUrl.WcTutorial, 
			req, 
			notify);
	}
	// 서버로 요청한다
	///////////////////////////////////////////////////////////////
	// 서버에 요청 /////////////////////////////////////////////////
	////////////////////////End ///////////////////////////////////
	///////////////////////////////////////////////////////////////
}
