/*
 * Starts a keyed tutorial dialogue on the tutorial UI once the action is in progress. Finishing is
 * left to TutorialUI_Dialogue.PlayNext, which marks a Dialogue-type active action finished after
 * the last line.
 */
namespace TutorialAction
{
    public class Common_Dialogue : Base
    {
        private bool isExe_InProgress;
        private string dialogKey = "Adventure_DialogueEvent1";

        public Common_Dialogue(Tutorial tutor, int next_tutorial_type, string dialogKey_ = "Adventure_DialogueEvent1")
            : base(tutor, next_tutorial_type)
        {
            this.eventType = eEventType.Dialogue;
            this.dialogKey = dialogKey_;
            if (string.IsNullOrEmpty(this.dialogKey))
            {
                NSDebug.DebugLog("dialogKey is null");
            }
        }

        protected override bool OnUpdate()
        {
            if (!base.OnUpdate())
            {
                return false;
            }
            // Playback starts only once, because isExe_InProgress makes later updates return true
            // without replaying. A missing UI returns false and leaves the flag unset, so the
            // start is tried again on a later update.
            if (!this.isExe_InProgress)
            {
                TutorialState state = this.State;
                if (state != TutorialState.InProgress)
                {
                    return true;
                }
                TutorialUI tutorialUI = Tutorial.GetTutorialUI();
                if (tutorialUI != null)
                {
                    this.isExe_InProgress = true;
                    tutorialUI.dialogue.SetupAndPlay(this.dialogKey);
                }
                else
                {
                    return false;
                }
            }
            return true;
        }
    }

}
