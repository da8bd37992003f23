using System.Collections;
using UnityEngine;

/// <summary>
/// Runs the tutorial: the step reached (kept in the user's data), the active action, and the
/// calls the screens make to the tutorial overlay and to touch steps.
/// </summary>
public class Tutorial : MonoBehaviour
{
	public bool isDebug = false;

	static Tutorial s_instance = null;

	public static Tutorial Instance
	{
		get
		{
			if (s_instance == null)
			{
				GameObject go = new GameObject("Tutorial");
				DontDestroyOnLoad(go);
				s_instance = go.AddComponent<Tutorial>();
			}
			return s_instance;
		}
	}

	public static int Step
	{
		get { return ns.Single<GameInfo>.Instance.User.Tutorial; }
		set { ns.Single<GameInfo>.Instance.User.Tutorial = value; }
	}

	public static TutorialAction.Base ActiveAction
	{
		get { return UserTutorial.Instance.ActiveAction; }
	}

	void Update()
	{
		UserTutorial.Instance.Update();
	}

	public void StartChildCoroutine(IEnumerator routine)
	{
		StartCoroutine(routine);
	}

	/// <summary>
	/// Takes step as reached and registers the actions of the step after it.
	/// </summary>
	public void RegisterAction(int step)
	{
		Step = step;
		ns.Single<GameInfo>.Instance.Tutor.RegisterAction();
	}

	public void RegisterAction_ReqTutorial(int nextStep, bool isPopup, bool isSkipAll)
	{
		UserTutorial.Instance.RegisterAction(new TutorialAction.Common_ReqTutorial(this, nextStep, isPopup, isSkipAll));
	}

	public static TutorialUI GetTutorialUI()
	{
		return UIManager.Instance.FindPopup(eUI.Tutorial) as TutorialUI;
	}

	/// <summary>
	/// Opens the overlay only while a tutorial sequence is registered.
	/// </summary>
	public static void OpenUI()
	{
		if (UserTutorial.hasAction() && GetTutorialUI() == null)
		{
			UIManager.Instance.OpenTutorialUI(new TutorialUI.EventData());
		}
	}

	public static void CloseUI()
	{
		TutorialUI ui = GetTutorialUI();
		if (ui != null)
		{
			UIManager.Instance.ClosePopup(ui);
		}
	}

	/// <summary>
	/// The overlay may open once the player is in the scene of the running step.
	/// </summary>
	public static bool CanOpenUI()
	{
		eScene scene = ns.Single<SceneManager>.Instance.CurrSceneType;
		return scene != eScene.None && scene == ns.Single<GameInfo>.Instance.Tutor.GetSceneType(UserTutorial.Instance.RunStep);
	}

	public static void SetStepName(string stepName, bool isVisible)
	{
		TutorialUI ui = GetTutorialUI();
		if (ui != null)
		{
			ui.SetStepName(stepName, isVisible);
		}
	}

	public static void ShowBtSkip()
	{
		TutorialUI ui = GetTutorialUI();
		if (ui != null)
		{
			ui.ShowBtSkip();
		}
	}

	public static void HideBtSkip()
	{
		TutorialUI ui = GetTutorialUI();
		if (ui != null)
		{
			ui.HideBtSkip();
		}
	}

	public static void SkipAll()
	{
		UserTutorial.Instance.SkipAll();
	}

	static TutorialAction.Base ActiveTouch(TutorialAction.eEventTouchType type)
	{
		TutorialAction.Base action = ActiveAction;
		if (action == null || action.eventType != TutorialAction.eEventType.Touch || action.eventTouchType != type)
		{
			return null;
		}
		return action;
	}

	/// <summary>
	/// A screen reports the result of the request its touch step started.
	/// </summary>
	public static void SetNetworkProcess(TutorialAction.eEventTouchType type, bool isFinished = true, bool isCompleted = true)
	{
		TutorialAction.Base action = ActiveTouch(type);
		if (action != null && action.IsActive)
		{
			action.isFinishedNetworkProcess = isFinished;
			action.isCompletedNetworkProcese = isCompleted;
		}
	}

	/// <summary>
	/// True once per touch step of this type, for the screen to do what the touch stands for: once
	/// the step has finished (the player touched the marked spot), or, when isNeedUITouch is
	/// false, as soon as the step runs; isFinishAction then marks the step touched so it finishes.
	/// A finished step stays active for one frame, so the screens see it.
	/// </summary>
	public static bool IsTouchActionFinished(TutorialAction.eEventTouchType type, bool isNeedUITouch = true, bool isFinishAction = false)
	{
		TutorialAction.Base action = ActiveTouch(type);
		if (action == null || action.isConnectingNetwork)
		{
			return false;
		}
		if (isNeedUITouch ? !action.IsFinished : !action.IsActive)
		{
			return false;
		}
		action.isConnectingNetwork = true;
		if (isFinishAction)
		{
			action.isTouched = true;
		}
		return true;
	}
}
