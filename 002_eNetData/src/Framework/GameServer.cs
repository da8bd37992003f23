using System.Collections;
using UnityEngine;
using eNetData.Common;
using ns;

/// <summary>
/// The link to the game server, kept for the whole run (DontDestroyOnLoad). It owns the HTTP
/// processor (Request), the TCP client (TcpNetWork), billing and the server clock, and drives the
/// HTTP transport, the TCP client and GameTimer every frame. Nothing can be sent before Init, which
/// the global initialise step calls once. _useDummyServer picks the offline server.
/// </summary>
public class GameServer : MonoBehaviour
{
	public static GameServer _instance = null;

	/// <summary>
	/// True: every request is answered offline by HttpRequest_Dummy; false: sent to the game server
	/// named in ClientData.
	/// </summary>
	public bool _useDummyServer = true;

	public InAppBilling _billing = new InAppBilling();

	private HttpProcessor _request = new HttpProcessor();
	private TcpClient _tcpNetWork = new TcpClient();
	private ServerTimeSync _timeSync = new ServerTimeSync();
	private bool _logined = false;
	private bool _arenaCloseOnConnect = false;

	/// <summary>
	/// The GameServer in the scene, or null when there is none.
	/// </summary>
	public static GameServer Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(GameServer)) as GameServer;
			}
			return _instance;
		}
	}

	public HttpProcessor Request { get { return _request; } }
	public TcpClient TcpNetWork { get { return _tcpNetWork; } }

	void Awake()
	{
		_instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void OnDestroy()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}

	/// <summary>
	/// Readies the packet cipher and the HTTP transport. Until the cipher is ready every packet packs
	/// to null.
	/// </summary>
	public void Init()
	{
		CNLib.AES128.Init();
		_request.Initialize(this, _useDummyServer);
	}

	void Update()
	{
		_request.Update();
		_tcpNetWork.Update();
		GameTimer.Instance.Update();

		if (_arenaCloseOnConnect && _tcpNetWork.IsConnect())
		{
			_arenaCloseOnConnect = false;
			_tcpNetWork.SendArenaClose();
		}
	}

	//---------------------------------------------------------------------------------------------
	// Server clock: server time is in whole seconds.

	public void SetupServerTime(long serverTime)
	{
		_timeSync.SetupBaseTime(serverTime);
	}

	public long CurrentServerTime()
	{
		return _timeSync.CurrentServerTime();
	}

	/// <summary>
	/// Seconds left until serverTime, never below 0.
	/// </summary>
	public long GetRemainedTime(long serverTime)
	{
		return _timeSync.RemainedServerTime(serverTime);
	}

	//---------------------------------------------------------------------------------------------
	// Account

	public bool IsLogined()
	{
		return _logined;
	}

	/// <summary>
	/// The session is over: timers stop, the TCP link closes and the game goes back to the intro,
	/// where the player logs in again.
	/// </summary>
	public void OnLogout()
	{
		_logined = false;
		GameTimer.Instance.RemoveAll();
		_tcpNetWork.Close();
		Single<SceneManager>.Instance.ChangeScene(eScene.Intro);
	}

	/// <summary>
	/// The arena close could not be sent: it is sent once the TCP link is up again.
	/// </summary>
	public void ArenaCloseReconnect()
	{
		_arenaCloseOnConnect = true;
		_tcpNetWork.RetryConnect();
	}

	/// <summary>
	/// Logs in and loads the user's data. A null id or password falls back to the account stored in
	/// LocalDB; with no account at all the result is ERROR_NEW_CREATE. cbResult gets success, or the
	/// failing result code as text.
	/// </summary>
	public IEnumerator TryLogin(string id, string pw, ZalvanorInfo zalvanorInfo, GameCallback_CertificationStep cbStep, GameCallback_Result cbResult)
	{
		if (_logined)
		{
			Step(cbStep, eCertStep.AlreayLogin);
			Result(cbResult, true, null);
			yield break;
		}

		LocalAccountData account = Single<LocalDB>.Instance.Account;
		if (string.IsNullOrEmpty(id))
		{
			id = account.UserID;
		}
		if (string.IsNullOrEmpty(pw))
		{
			pw = (ServiceInfo.Platform == eUserType.MOBILE) ? account.UserPassword : account.UserToken;
		}

		Step(cbStep, eCertStep.LoginTry);
		if (string.IsNullOrEmpty(id) || string.IsNullOrEmpty(pw))
		{
			Step(cbStep, eCertStep.LoginFail);
			Result(cbResult, false, eResType.ERROR_NEW_CREATE.ToString());
			yield break;
		}

		bool wait = true;
		eResType loginState = eResType.ERROR_FAIL;
		_request.request_Login(id, pw, zalvanorInfo.pushKey, zalvanorInfo, (data, state) => {
			loginState = state;
			wait = false;
		});
		while (wait)
		{
			yield return null;
		}

		if (loginState != eResType.ERROR_SUCCESS)
		{
			Step(cbStep, eCertStep.LoginFail);
			Result(cbResult, false, loginState.ToString());
			yield break;
		}
		Step(cbStep, eCertStep.LoginSuccess);

		yield return StartCoroutine(LoadUserData(cbStep, cbResult));
	}

	/// <summary>
	/// Creates the account, then loads its data as a login does.
	/// </summary>
	public IEnumerator TryJoin(string name, string id, string pw, string email, ZalvanorInfo zalvanorInfo, GameCallback_CertificationStep cbStep, GameCallback_Result cbResult)
	{
		Step(cbStep, eCertStep.JoinTry);

		bool wait = true;
		eResType joinState = eResType.ERROR_FAIL;
		_request.request_Join(name, id, pw, email, zalvanorInfo.pushKey, zalvanorInfo, (data, state) => {
			joinState = state;
			wait = false;
		});
		while (wait)
		{
			yield return null;
		}

		if (joinState != eResType.ERROR_SUCCESS)
		{
			Step(cbStep, eCertStep.JoinFail);
			Result(cbResult, false, joinState.ToString());
			yield break;
		}
		Step(cbStep, eCertStep.JoinSuccess);

		yield return StartCoroutine(LoadUserData(cbStep, cbResult));
	}

	/// <summary>
	/// The game data that follows a login, in an order the handler needs: ITEM before TIME (socket
	/// gathering timers), CONQUEST and PLAYTIME_EVENT before TIME (their timer stamps), the mission
	/// data before TIME (its reset times). TIME comes last and starts the timers.
	/// </summary>
	private static readonly eGetGameDataType[] LoginDataTypes = {
		eGetGameDataType.HERO, eGetGameDataType.ITEM, eGetGameDataType.DUNGEON, eGetGameDataType.ARENA,
		eGetGameDataType.ARENA_FAIR, eGetGameDataType.CONQUEST, eGetGameDataType.CONQUEST_MAP,
		eGetGameDataType.CONQUEST_MAP_PLUNDER, eGetGameDataType.CONQUEST_LOG, eGetGameDataType.CONQUEST_SEASON,
		eGetGameDataType.CONTENT_SHOP, eGetGameDataType.VIP, eGetGameDataType.SOCIAL, eGetGameDataType.FRIEND,
		eGetGameDataType.ITEM_SUMMON, eGetGameDataType.GROWTH_PACKAGE, eGetGameDataType.HERO_GOTCHA,
		eGetGameDataType.SPECIAL_ATTANDANCE, eGetGameDataType.PLAYTIME_EVENT,
	};

	/// <summary>
	/// Each entry's request, success and fail steps.
	/// </summary>
	private static readonly eCertStep[,] LoginDataSteps = {
		{ eCertStep.GetHeroData, eCertStep.GetHeroDataSuccess, eCertStep.GetHeroDataFail },
		{ eCertStep.GetItemData, eCertStep.GetItemDataSuccess, eCertStep.GetItemDataFail },
		{ eCertStep.GetDungeonData, eCertStep.GetDungeonDataSuccess, eCertStep.GetDungeonDataFail },
		{ eCertStep.GetArenaData, eCertStep.GetArenaDataSuccess, eCertStep.GetArenaDataFail },
		{ eCertStep.GetArenaPairData, eCertStep.GetArenaPairDataSuccess, eCertStep.GetArenaPairDataFail },
		{ eCertStep.GetConquestData, eCertStep.GetConquestDataSuccess, eCertStep.GetConquestDataFail },
		{ eCertStep.GetConquestMapData, eCertStep.GetConquestMapDataSuccess, eCertStep.GetConquestMapDataFail },
		{ eCertStep.GetConquestMapPlunderData, eCertStep.GetConquestMapPlunderDataSuccess, eCertStep.GetConquestMapPlunderDataFail },
		{ eCertStep.GetConquestBattleLog, eCertStep.GetConquestBattleLogSuccess, eCertStep.GetConquestBattleLogFail },
		{ eCertStep.GetConquestSeasonData, eCertStep.GetConquestSeasonDataSuccess, eCertStep.GetConquestSeasonDataFail },
		{ eCertStep.GetConquestShopData, eCertStep.GetConquestShopDataSuccess, eCertStep.GetConquestShopDataFail },
		{ eCertStep.GetExtraUserData, eCertStep.GetExtraUserDataSuccess, eCertStep.GetExtraUserDataFail },
		{ eCertStep.GetSocialData, eCertStep.GetSocialDataSuccess, eCertStep.GetSocialDataFail },
		{ eCertStep.GetFriendData, eCertStep.GetFriendDataSuccess, eCertStep.GetFriendDataFail },
		{ eCertStep.GetItemSummonData, eCertStep.GetItemSummonDataSuccess, eCertStep.GetItemSummonDataFail },
		{ eCertStep.GetLevelUpPackageData, eCertStep.GetLevelUpPackageDataSuccess, eCertStep.GetLevelUpPackageDataFail },
		{ eCertStep.GetHeroGotchaData, eCertStep.GetHeroGotchaDataSuccess, eCertStep.GetHeroGotchaDataFail },
		{ eCertStep.GetSpecialAttendanceData, eCertStep.GetSpecialAttendanceDataResult, eCertStep.GetSpecialAttendanceDataResult },
		{ eCertStep.GetPlayTimeEventData, eCertStep.GetPlayTimeEventDataSuccess, eCertStep.GetPlayTimeEventDataFail },
	};

	private IEnumerator LoadUserData(GameCallback_CertificationStep cbStep, GameCallback_Result cbResult)
	{
		Step(cbStep, eCertStep.GetUserData);

		bool wait = false;
		eResType result = eResType.ERROR_SUCCESS;
		HttpNotifyCallback notify = (data, state) => {
			result = state;
			wait = false;
		};

		for (int i = 0; i < LoginDataTypes.Length; ++i)
		{
			Step(cbStep, LoginDataSteps[i, 0]);
			wait = true;
			_request.request_GetGameData(LoginDataTypes[i], notify);
			while (wait)
			{
				yield return null;
			}
			if (!DataStepDone(cbStep, cbResult, LoginDataSteps[i, 1], LoginDataSteps[i, 2], result))
			{
				yield break;
			}
		}

		Step(cbStep, eCertStep.GetMissionData);
		wait = true;
		_request.request_MissionData(notify);
		while (wait)
		{
			yield return null;
		}
		if (!DataStepDone(cbStep, cbResult, eCertStep.GetMissionDataSuccess, eCertStep.GetMissionDataFail, result))
		{
			yield break;
		}

		// The attendance event, whose day the Territory shows on entry; without an answer none shows.
		wait = true;
		_request.request_AttendanceEvent(true, notify);
		while (wait)
		{
			yield return null;
		}

		Step(cbStep, eCertStep.GetTimeData);
		wait = true;
		_request.request_GetGameData(eGetGameDataType.TIME, notify);
		while (wait)
		{
			yield return null;
		}
		if (!DataStepDone(cbStep, cbResult, eCertStep.GetTimeDataSuccess, eCertStep.GetTimeDataFail, result))
		{
			yield break;
		}
		Step(cbStep, eCertStep.GetUserDataSuccess);

		Step(cbStep, eCertStep.SetupBilling);
		_billing.Init(Single<LocalDB>.Instance.Account.UserID, (int)ServiceInfo.Platform, null);

		// The TCP server's address comes from the server as "host:port"; without one no link is made.
		Step(cbStep, eCertStep.FindTCPBegin);
		string tcpInfo = null;
		wait = true;
		_request.request_TcpServerInfo((data, state) => {
			RES_TCP_SERVER_INFO res = data as RES_TCP_SERVER_INFO;
			tcpInfo = (res != null) ? res.Data : null;
			wait = false;
		});
		while (wait)
		{
			yield return null;
		}
		if (!string.IsNullOrEmpty(tcpInfo))
		{
			string[] parts = tcpInfo.Split(':');
			if (parts.Length == 2)
			{
				_tcpNetWork.SetKey(Single<GameInfo>.Instance.User.GameID);
				_tcpNetWork.StartNetWork(parts[0], StringUtil.ConvertToInt32(parts[1]));
			}
		}
		Step(cbStep, eCertStep.FindTCPEnd);

		_logined = true;
		Step(cbStep, eCertStep.AllDone);
		Result(cbResult, true, null);
	}

	private bool DataStepDone(GameCallback_CertificationStep cbStep, GameCallback_Result cbResult, eCertStep success, eCertStep fail, eResType state)
	{
		if (state != eResType.ERROR_SUCCESS)
		{
			Step(cbStep, fail);
			Step(cbStep, eCertStep.GetUserDataFail);
			Result(cbResult, false, state.ToString());
			return false;
		}
		Step(cbStep, success);
		return true;
	}

	private static void Step(GameCallback_CertificationStep cbStep, eCertStep step)
	{
		if (cbStep != null)
		{
			cbStep(step);
		}
	}

	private static void Result(GameCallback_Result cbResult, bool success, string err)
	{
		if (cbResult != null)
		{
			cbResult(success, err);
		}
	}
}
