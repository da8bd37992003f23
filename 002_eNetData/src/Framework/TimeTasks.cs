using ns;

/// <summary>
/// One stamina point per charge interval; IncreaseStamina restarts the task until stamina is full.
/// </summary>
public class TimeTask_Stamina : TimeTask
{
	public TimeTask_Stamina(float remained, float interval) : base(remained, interval) {}

	protected override void OnTimeOut()
	{
		Single<GameInfo>.Instance.User.IncreaseStamina();
	}
}

/// <summary>
/// One conquest ticket per charge interval, until the free recharge cap.
/// </summary>
public class TimeTask_ConquestTicket : TimeTask
{
	public TimeTask_ConquestTicket(float remained, float interval) : base(remained, interval) {}

	protected override void OnTimeOut()
	{
		Single<GameInfo>.Instance.User.IncreaseConquestTicket(1);
	}
}

public class TimeTask_ConquestShield : TimeTask
{
	public TimeTask_ConquestShield(float remained) : base(remained, 0f) {}

	protected override void OnTimeOut()
	{
		Single<MessageSender>.Instance.SendMessage(eMessage.ConquestShieldStop, null);
	}
}

/// <summary>
/// The conquest day ends: the conquest data is fetched again and the screens are told.
/// </summary>
public class TimeTask_ConquestDailyReset : TimeTask
{
	public TimeTask_ConquestDailyReset(float remained) : base(remained, 0f) {}

	protected override void OnTimeOut()
	{
		GameServer.Instance.Request.request_GetGameData(eNetData.Common.eGetGameDataType.CONQUEST, (data, state) => {
			Single<MessageSender>.Instance.SendMessage(eMessage.ResetConquestDailyReward, null);
			Single<MessageSender>.Instance.SendMessage(eMessage.ResetConquestMatchingCount, null);
			Single<MessageSender>.Instance.SendMessage(eMessage.ResetConquestHeroUsing, null);
		});
	}
}

/// <summary>
/// Asks the TCP server for the conquest state list at once and then every SyncInterval seconds.
/// </summary>
public class TimeTask_ConquestSync : TimeTask
{
	public const float SyncInterval = 60f;

	public TimeTask_ConquestSync() : base(0f, SyncInterval) {}

	protected override void OnTimeOut()
	{
		if (GameServer.Instance.TcpNetWork != null)
		{
			GameServer.Instance.TcpNetWork.SendConquestSyncList();
		}
		Restart();
	}
}

/// <summary>
/// Completes the socket gathering slot whose number ends the task name ("SocketGathering_N").
/// </summary>
public class TimeTask_SocketGathering : TimeTask
{
	public TimeTask_SocketGathering(float remained) : base(remained, 0f) {}

	protected override void OnTimeOut()
	{
		string slot = (Name != null) ? Name.Substring(Name.LastIndexOf('_') + 1) : null;
		Single<GameInfo>.Instance.socketGathering.SetGatheringComplete(StringUtil.ConvertToInt32(slot));
	}
}

public class TimeTask_ContentShopReset : TimeTask
{
	public TimeTask_ContentShopReset(float remained, float interval) : base(remained, interval) {}

	protected override void OnTimeOut()
	{
		Single<MessageSender>.Instance.SendMessage(eMessage.ResetContentShop, null);
		Restart();
	}
}

/// <summary>
/// The play-time event period ends: the event is cleared and fetched again, as on a PostError
/// reward answer.
/// </summary>
public class TimeTask_PlayEventReset : TimeTask
{
	public TimeTask_PlayEventReset(float remained, float interval) : base(remained, interval) {}

	protected override void OnTimeOut()
	{
		Single<GameInfo>.Instance.User.PlayTimeEvent.Clear();
		Single<MessageSender>.Instance.SendMessage(eMessage.ResetTimeEvent, null);
		GameServer.Instance.Request.request_GetGameData(eNetData.Common.eGetGameDataType.PLAYTIME_EVENT, (data, state) => { });
		Restart();
	}
}

/// <summary>
/// Server midnight: the daily counters kept on the client start again.
/// </summary>
public class TimeTask_MidnightDailyReset : TimeTask
{
	public TimeTask_MidnightDailyReset(float remained, float interval) : base(remained, interval) {}

	protected override void OnTimeOut()
	{
		Single<GameInfo>.Instance.Friend.ClearDailyFriendRemove();
		Single<GameInfo>.Instance.User.ClearStaminaBuyCount();
		Restart();
	}
}

public class TimeTask_DailyReset : TimeTask
{
	public TimeTask_DailyReset(float remained, float interval) : base(remained, interval) {}

	protected override void OnTimeOut()
	{
		Single<GameInfo>.Instance.Missiont.ResetDailyMissionTime();
		Restart();
	}
}

public class TimeTask_WeeklyReset : TimeTask
{
	public TimeTask_WeeklyReset(float remained, float interval) : base(remained, interval) {}

	protected override void OnTimeOut()
	{
		Single<GameInfo>.Instance.Missiont.ResetWeeklyMissionTime();
		Restart();
	}
}

public class TimeTask_MonthlyReset : TimeTask
{
	public TimeTask_MonthlyReset(float remained, float interval) : base(remained, interval) {}

	protected override void OnTimeOut()
	{
		Single<GameInfo>.Instance.Missiont.ResetMonthlyMissionTime();
		Restart();
	}
}
