/// <summary>
/// Game option popup opened from the menu bar: the sound, music, push and chat alarm switches
/// (kept in LocalDB and saved to the server), the language choice, the coupon, the help and the
/// account withdrawal; the coupon and withdrawal buttons show as the client data allows.
/// </summary>
public class GameOptionUI : wUIPopup
{
	/// <summary>
	/// The option types sent with request_GameOption.
	/// </summary>
	public enum eOption
	{
		SoundEffect = 1,
		BGM,
		PushMessage,
		AlarmMessage,
	}

	public UIToggle _soundEffect;
	public UIToggle _bgm;
	public UIToggle _pushMessage;
	public UIToggle _alarmMessage;
	public UIButton _btCoupon;
	public UIButton _btWithdraw;

	public GameOptionUI() : base(eUI.GameOption) {}

	public override void OnOpen(params object[] parameters)
	{
		base.OnOpen(parameters);

		_btCoupon.gameObject.SetActive(ns.Single<ClientData>.Instance.UseCoupon);
		_btWithdraw.gameObject.SetActive(ns.Single<ClientData>.Instance.ShowDeleteAccountButton);
		RefreshUI();
	}

	public override void OnRefreshUI()
	{
		base.OnRefreshUI();

		LocalOptionData option = ns.Single<LocalDB>.Instance.Option;
		_soundEffect.value = option.SoundEffect;
		_bgm.value = option.BGM;
		_pushMessage.value = option.PushMessage;
		_alarmMessage.value = option.AlarmMessage;
	}

	/// <summary>
	/// The switch is turned and saved locally at once; the server keeps it for the next login.
	/// </summary>
	void SaveOption(eOption type, bool value)
	{
		GameServer.Instance.Request.request_GameOption((int)type, value ? 1 : 0);
		RefreshUI();
	}

	public void OnClick_SoundEffect()
	{
		LocalOptionData option = ns.Single<LocalDB>.Instance.Option;
		option.SoundEffect = !option.SoundEffect;
		SoundManager.Instance.SetEffectVolume(option.SoundEffect ? 1f : 0f);
		SaveOption(eOption.SoundEffect, option.SoundEffect);
	}

	public void OnClick_BGM()
	{
		LocalOptionData option = ns.Single<LocalDB>.Instance.Option;
		option.BGM = !option.BGM;
		SoundManager.Instance.SetBGMVolume(PlayerPrefsManager.GetBGMVolume());
		SaveOption(eOption.BGM, option.BGM);
	}

	public void OnClick_PushMessage()
	{
		LocalOptionData option = ns.Single<LocalDB>.Instance.Option;
		option.PushMessage = !option.PushMessage;
		SaveOption(eOption.PushMessage, option.PushMessage);
	}

	public void OnClick_AlarmMessage()
	{
		LocalOptionData option = ns.Single<LocalDB>.Instance.Option;
		option.AlarmMessage = !option.AlarmMessage;
		SaveOption(eOption.AlarmMessage, option.AlarmMessage);
	}

	public void OnClick_Language()
	{
		UIManager.Instance.OpenLanguageSelection();
	}

	public void OnClick_Coupon()
	{
		UIManager.Instance.OpenPopup(eUI.Coupon);
	}

	public void OnClick_Help()
	{
		UIManager.Instance.OpenPopup(eUI.Help_Old);
	}

	/// <summary>
	/// Asks first; a withdrawn account's local data is cleared and the game goes back to the intro,
	/// where the id is a new one.
	/// </summary>
	public void OnClick_Withdraw()
	{
		UIManager.Instance.OpenMessageBox2(StringUtil.GetString("Pop_Warning"), StringUtil.GetString("Option_WithdrawAsk"),
			delegate
			{
				GameServer.Instance.Request.request_Withdraw(delegate(object data, eNetData.Common.eResType state)
				{
					if (state != eNetData.Common.eResType.ERROR_SUCCESS)
					{
						return;
					}
					ns.Single<LocalDB>.Instance.Cleanup();
					GameServer.Instance.OnLogout();
				});
			},
			delegate {});
	}

	public void OnClick_Close()
	{
		UIManager.Instance.ClosePopup(this);
	}
}
