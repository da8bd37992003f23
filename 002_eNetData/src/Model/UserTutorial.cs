using System;
using System.Collections.Generic;

/// <summary>
/// One step of a tutorial sequence. Update initializes the action once, then runs OnUpdate, which
/// goes on only while OnExecute allows it.
/// </summary>
public abstract class UserTutorialAction
{
	static int s_count = 0;
	bool _initialized = false;

	protected UserTutorialAction()
	{
		Index = s_count++;
	}

	public int Index { get; private set; }
	public int Priority { get; set; }
	public UserTutorialData TutorialData { get { return UserTutorial.Instance.Data; } }

	public bool Update()
	{
		if (!_initialized)
		{
			if (!OnInitialize())
			{
				return false;
			}
			_initialized = true;
		}
		return OnUpdate();
	}

	public void Terminate()
	{
		OnTerminate();
	}

	protected virtual bool OnInitialize() { return true; }
	protected virtual void OnDeinitialize() { }
	protected virtual bool OnExecute() { return true; }
	protected virtual bool OnUpdate() { return OnExecute(); }

	protected virtual void OnTerminate()
	{
		if (_initialized)
		{
			_initialized = false;
			OnDeinitialize();
		}
	}

	protected abstract void SetState(TutorialState state);
}

/// <summary>
/// The registered actions of the running tutorial step: one active action at a time, the next one
/// made only when the active one is finished or skipped. Game state, as the other ns singletons.
/// </summary>
public class UserTutorial : ns.ISingleton
{
	UserTutorialData _data = new UserTutorialData();
	List<Func<TutorialAction.Base>> _queue = new List<Func<TutorialAction.Base>>();
	int _generation = 0;

	public static UserTutorial Instance
	{
		get { return ns.Single<UserTutorial>.Instance; }
	}

	public int CurStep;
	public int RunStep { get; private set; }
	public UserTutorialData Data { get { return _data; } }
	public TutorialAction.Base ActiveAction { get; private set; }

	public static bool hasAction()
	{
		return Instance.ActiveAction != null || Instance._queue.Count > 0;
	}

	/// <summary>
	/// Queues the actions of the step after the current one (or after debugStep in debug), in
	/// priority order, followed by the request that reports the step to the server.
	/// </summary>
	public void RegisterAction(bool isDebug, int debugStep)
	{
		int curStep = isDebug ? debugStep : CurStep;
		int nextStep = ns.Single<GameInfo>.Instance.Tutor.GetNextStep(curStep);
		if (nextStep == -1)
		{
			return;
		}

		Clear();
		RunStep = nextStep;
		Tutorial tutor = Tutorial.Instance;
		foreach (Tutorial_ActionInfo info in ns.Single<GameInfo>.Instance.Tutor.GetTutorial_ActionInfoList(nextStep))
		{
			_queue.Add(() => CreateAction(tutor, info, nextStep));
		}
		_queue.Add(() => new TutorialAction.Common_ReqTutorial(tutor, nextStep));
		Next();
	}

	/// <summary>
	/// Replaces whatever runs now with one server request for the given step.
	/// </summary>
	public void RegisterAction(TutorialAction.Base action)
	{
		Clear();
		SetActive(action);
	}

	public void SkipAll()
	{
		if (ActiveAction != null)
		{
			ActiveAction.Skip();
			ActiveAction.Terminate();
		}
		Clear();
	}

	/// <summary>
	/// An action found finished or skipped is replaced by the next one; one that finishes during
	/// this update stays active until the next, so the screens can see it finished.
	/// </summary>
	public void Update()
	{
		TutorialAction.Base action = ActiveAction;
		if (action == null)
		{
			return;
		}
		if (action.IsFinished || action.IsSkipped)
		{
			action.Terminate();
			Next();
			return;
		}
		action.Update();
	}

	void Clear()
	{
		++_generation;
		_queue.Clear();
		ActiveAction = null;
	}

	void Next()
	{
		ActiveAction = null;
		if (_queue.Count == 0)
		{
			return;
		}
		Func<TutorialAction.Base> make = _queue[0];
		_queue.RemoveAt(0);
		int generation = _generation;
		TutorialAction.Base action = make();
		// Making an action may register a new sequence; that one wins.
		if (generation == _generation)
		{
			SetActive(action);
		}
	}

	void SetActive(TutorialAction.Base action)
	{
		ActiveAction = action;
		if (action != null)
		{
			action.Activate();
		}
	}

	/// <summary>
	/// event_type is a TutorialAction.eEventType; event_key carries the action's argument: step
	/// name, dialogue key, delay in seconds, touch type (name or number) or touch block 1/0.
	/// </summary>
	static TutorialAction.Base CreateAction(Tutorial tutor, Tutorial_ActionInfo info, int nextStep)
	{
		string key = info.event_key;
		switch ((TutorialAction.eEventType)info.event_type)
		{
		case TutorialAction.eEventType.OpenUI:
			return new TutorialAction.Common_OpenUI(tutor, nextStep, key ?? string.Empty);
		case TutorialAction.eEventType.Dialogue:
			return new TutorialAction.Common_Dialogue(tutor, nextStep, key);
		case TutorialAction.eEventType.DelayTime:
			return new TutorialAction.Common_DelayTime(tutor, nextStep, float.Parse(key, System.Globalization.CultureInfo.InvariantCulture));
		case TutorialAction.eEventType.Touch:
			return new TutorialAction.Common_Touch(tutor, nextStep, (TutorialAction.eEventTouchType)Enum.Parse(typeof(TutorialAction.eEventTouchType), key));
		case TutorialAction.eEventType.TouchBlock:
			return new TutorialAction.Common_SetEnable_TouchBlock(tutor, nextStep, key != "0");
		default:
			return new TutorialAction.Common_CloseUI(tutor, nextStep);
		}
	}
}
