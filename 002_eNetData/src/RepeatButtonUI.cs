/*
 * Battle button that shows the adventure repeat count and hides itself permanently when repeat
 * mode is off. Clicking opens a confirmation; on OK it turns repeat mode off, resets the count to
 * 1 and hides.
 */
using UnityEngine;

using eNet = eNetData;
using eCommon = eNetData.Common;

public class RepeatButtonUI : BattleButtonUI
{
	public UILabel _repeatCount;
	public override void Init(BattleUI battleUI, BUIElementArgs args = null)
	{
		base.Init(battleUI, args);

		if (!ns.Single<GameInfo>.Instance.Adventure.IsRepeatBattle) {
			this.SetPermanantHide(true);
		}
		else {
			_repeatCount.text = ns.Single<GameInfo>.Instance.Adventure.RepeatBattleCount.ToString();
		}
	}

	public override void OnClick_BattleUI(object sender) {
		base.OnClick_BattleUI(sender);
		
		// Cancel does nothing, so repeat mode stays on until OK is chosen.
		UIManager.Instance.OpenMessageBox2(StringUtil.GetString("Warning"), StringUtil.GetString("Battle_Repeat_BattleEndAsk"),
			new MessageBoxOkCallback( () => {
				ns.Single<GameInfo>.Instance.Adventure.IsRepeatBattle = false;
				ns.Single<GameInfo>.Instance.Adventure.RepeatBattleCount = 1;
				this.SetPermanantHide(true);
			}), new MessageBoxCancelCallback( () => {}));
	}
}
