/*
 * Shows the territory account menu. SetAlarm copies AlarmManager flags onto badge objects, Start
 * enables the assigned buttons, and the click handlers open dialogs through UIManager. Update also
 * fires some of those handlers when the matching tutorial touch action has finished. Conquest
 * takes two steps: OnClick_ReadyConquest stops the main drag's auto drag and passes
 * OnClick_Conquest as its callback. Alarm and button fields may be left unassigned and are
 * null-checked, but contentPanel and _territoryMainDrag are used directly.
 */
using UnityEngine;

/// <summary>
/// 아뎅 버튼과 각각의 우편, 퀘스트, 친구 리스트 등의 버튼 표시
/// </summary>
public class TerritoryUIAccountMenu : MonoBehaviour
{
	public Animator contentPanel;

	public GameObject _menyAlarm;
	public GameObject _heroAlarm;
	public GameObject _itemAlarm;
	public GameObject _cashAlarm;
	public GameObject _achieveAlarm;
	public GameObject _questAlarm;
	public GameObject _friendAlarm;
	public GameObject _heroPersuadeAlarm;

	public UIButton _friendButton;
	public UIButton _achieveButton;
	public UIButton _questButton;
	public UIButton _cashShopButton;
	public UIButton _itemButton;
	public UIButton _heroButton;
	public UIButton _heroPersuadeButton;

	public TerritoryMainDrag _territoryMainDrag;

	/// <summary> 리소스의 알림 표시를 갱신합니다 </summary>
	public void SetAlarm()
	{
		// The hero and item flags are read once and reused, since the menu badge shows when either
		// is set. For example, hero true and item false still light it. The persuade badge is
		// inverted and shows while IsShowHeroPersuade returns false.
		AlarmManager alarm = ns.Single<GameInfo>.Instance.Alarm;
		bool hero = alarm.GetAlarm(eAlarm.Hero_NewEvent);
		bool item = alarm.GetAlarm(eAlarm.Item_NewItem);

		//내 메뉴 경고
		if (this._menyAlarm != null)
			this._menyAlarm.SetActive( (hero || item) );


		if (this._heroAlarm != null) this._heroAlarm.SetActive(hero);
		if (this._itemAlarm != null) this._itemAlarm.SetActive(item);

		if (this._questAlarm != null) this._questAlarm.SetActive(alarm.GetAlarm(eAlarm.Mission_Reward));
		if (this._achieveAlarm != null) this._achieveAlarm.SetActive(alarm.GetAlarm(eAlarm.Achieve_Reward));


		//캐시 알람 매년매월 매주 업데이트 되는 캐시 상품들이 있을때,
		if (this._cashAlarm != null) this._cashAlarm.SetActive(false);

		if (this._friendAlarm != null) this._friendAlarm.SetActive(alarm.GetAlarm(eAlarm.HasInviteUser));

		//장수 설득 팝업 띄우기 전인가?
		if (this._heroPersuadeAlarm != null)
			this._heroPersuadeAlarm.SetActive(alarm.IsShowHeroPersuade() == false);
	}

	/// <summary>
	/// Runs once when the component starts and switches every assigned button to enabled, so they
	/// all begin clickable.
	/// </summary>
	void Start() {
		if (null != this._friendButton) this._friendButton.isEnabled = true;
		if (null != this._achieveButton) this._achieveButton.isEnabled = true;
		if (null != this._questButton) this._questButton.isEnabled = true;
		if (null != this._cashShopButton) this._cashShopButton.isEnabled = true;
		if (null != this._itemButton) this._itemButton.isEnabled = true;
		if (null != this._heroButton) this._heroButton.isEnabled = true;
		if (null != this._heroPersuadeButton) this._heroPersuadeButton.isEnabled = true;
	}

	/// <summary>
	/// Polled every frame: each finished tutorial touch action calls the same handler a real click
	/// would, opening that dialog without user input.
	/// </summary>
	void Update() {

		// 장수 설득 오브젝트는 튜토리얼 중이 아니지만 강제로 눌러진다.
		if (Tutorial.IsTouchActionFinished(TutorialAction.eEventTouchType.Territory_PersuadeTouch)) {
			this.OnClick_HeroPersuadeBtn();
		}

		if (Tutorial.IsTouchActionFinished(TutorialAction.eEventTouchType.Territory_HeroTouch)) {
			this.OnClick_HeroBtn();
		}
		if (Tutorial.IsTouchActionFinished(TutorialAction.eEventTouchType.Territory_ItemTouch)) {
			this.OnClick_ItemBtn();
		}
	}

	/// <summary>
	/// The Animator is enabled before use, and the isHidden bool is flipped, so each call
	/// alternates between hiding and showing the panel.
	/// </summary>
	public void OnClick_ToggleBtn() {
		this.contentPanel.enabled = true;
		this.contentPanel.SetBool("isHidden", !this.contentPanel.GetBool("isHidden"));
	}

	public void OnClick_QuestBtn() {
		UIManager.Instance.OpenMissionDialog();
	}

	public void OnClick_ItemBtn() {
		UIManager.Instance.OpenItemInventory();
	}

	/// <summary> 캐쉬샵 </summary>
	public void OnClick_CashShopBtn() {
		UIManager.Instance.OpenCashShopDialog(eCashShopTab.TAB_CASH);
	}

	public void OnClick_AchieveBtn() {
		UIManager.Instance.OpenMissionAchieve();
	}

	public void OnClick_EventBtn() {
		UIManager.Instance.OpenMissionEvent();
	}

	public void OnClick_FriendBtn() {
		UIManager.Instance.OpenFriendDialog(eFriendPage.FriendList);
	}

	public void OnClick_HeroBtn() {
		UIManager.Instance.OpenHeroInventory();
	}

	public void OnClick_HeroPersuadeBtn() {
		UIManager.Instance.OpenPopup(eUI.HeroPersuade, false);
	}

	/// <summary> 통신없이 컨퀘스트로 이동</summary>
	public void OnClick_Conquest()
	{
		SceneBase scene = ns.Single<SceneManager>.Instance.CurrScene;
		if(scene != null) {
			// UIButton.current is the button raising the current click, if any. Disabling it means
			// it cannot be pressed again while the scene changes.
			UIButton button = UIButton.current;
			if(button != null) {
				button.isEnabled = false;
			}

			//cq씬으로 이동
			scene.ChangeScene(eScene.Conquest, null);
		}
	}

	/// <summary> 컨퀘스트 버튼 클릭시 자동 드래그 중지 </summary>
	public void OnClick_ReadyConquest()
	{
		// OnClick_Conquest is handed over as a callback, so the scene change runs whenever
		// TerritoryMainDrag invokes it, not directly here.
		this._territoryMainDrag.setAutoDrag(false, this.OnClick_Conquest);
	}

	/// <summary> 해상도에 상관없이 버튼 사이즈 유지 </summary>
	public void ResizeMenuBar( float autoScale )
	{
		// A zero scale is skipped to avoid dividing by it.
		if(autoScale != 0)
		{
			// The width is measured against 1280 pixels. For example, Screen.width 1920 gives 1.5;
			// with autoScale 1.5 the scale is 1, and with 0.75 it is 2.
			float width = Screen.width / 1280f;
			float scale = width / autoScale;
			transform.localScale = new Vector3( scale, scale, scale );
		}
	}
};
