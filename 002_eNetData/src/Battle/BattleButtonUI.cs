/// <summary>
/// A battle UI element that is a button: Init hooks its click up to BattleUI.OnClick_BattleUI
/// with the button's object as sender.
/// </summary>
public class BattleButtonUI : BattleUI_Element
{
	public override void Init(BattleUI battleUI, BUIElementArgs args = null)
	{
		base.Init(battleUI, args);
		InitBunttenEvent();
	}

	protected virtual void InitBunttenEvent()
	{
		UIEventTrigger uiEventTrigger = gameObject.AddComponent<UIEventTrigger>();
		EventDelegate eventDelegate = new EventDelegate();
		eventDelegate.target = _battleUI;
		eventDelegate.methodName = "OnClick_BattleUI";
		eventDelegate.parameters[0] = new EventDelegate.Parameter(gameObject, string.Empty);
		uiEventTrigger.onClick.Add(eventDelegate);
	}
}
