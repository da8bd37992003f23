/*
 * Turns the tutorial UI's touch blocker on or off, then finishes the active action.
 */
namespace TutorialAction
{
    public class Common_SetEnable_TouchBlock : Base
    {
        private bool isEnableTouchBlock = true;

        public Common_SetEnable_TouchBlock(Tutorial tutor, int next_tutorial_type, bool isEnableTouchBlock_)
            : base(tutor, next_tutorial_type)
        {
            this.isEnableTouchBlock = isEnableTouchBlock_;
        }

        protected override bool OnUpdate()
        {
            if (!base.OnUpdate())
            {
                return false;
            }
            TutorialUI tutorialUI = Tutorial.GetTutorialUI();
            if (tutorialUI != null)
            {
                tutorialUI.SetEnableTouchBlock(this.isEnableTouchBlock);
                Tutorial.ActiveAction.State = TutorialState.Finished;
            }
            // Without a tutorial UI nothing is switched and the action is left unfinished, though
            // true is still returned.
            return true;
        }
    }
}
