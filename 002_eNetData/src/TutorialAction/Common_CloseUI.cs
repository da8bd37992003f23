/*
 * Finishes the tutorial's active action once the base update passes; on reaching the finished
 * state, it clears the step name, hides the skip button and closes the UI.
 */
namespace TutorialAction {
public class Common_CloseUI: TutorialAction.Base {

	public Common_CloseUI(Tutorial tutor,int next_tutorial_type):base(tutor,next_tutorial_type) {

	}

	protected override void SetState(TutorialState state) {
		if(state == TutorialState.Finished) {
			Tutorial.SetStepName(string.Empty,false);
			Tutorial.HideBtSkip();
			Tutorial.CloseUI();
		}
		// The cleanup above runs before the base class records the new state.
		base.SetState(state);
	}

	protected override bool OnUpdate() {
		if(!base.OnUpdate()) return false;
		Tutorial.ActiveAction.State=TutorialState.Finished;
		return true;
	}
}
}
