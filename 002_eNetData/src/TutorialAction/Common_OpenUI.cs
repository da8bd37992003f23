/*
 * A tutorial step that waits until the UI can be opened. On each in-progress update it checks
 * Tutorial.CanOpenUI, closes the UI while that is false, and marks the active action Finished once
 * it is true. Finishing opens the UI, shows the skip button and, if a step name was given, sets
 * that name.
 */
using UnityEngine;

namespace TutorialAction
{
    public class Common_OpenUI :
        Base
    {
        string _stepName = string.Empty;

        public Common_OpenUI(Tutorial tutor, int next_tutorial_type, string stepName = "") :
            base(tutor, next_tutorial_type)
        {
            _stepName = stepName;
        }

        //------------------------------
        protected override void SetState(TutorialState state)
        {
            // These calls run on every assignment of Finished, before the base duplicate check, so
            // assigning Finished again repeats them.
            if (state == TutorialState.Finished)
            {
                Tutorial.OpenUI();
                Tutorial.ShowBtSkip();
                if (string.IsNullOrEmpty(_stepName) == false)
                {
                    Tutorial.SetStepName(_stepName, true);
                }
            }

            base.SetState(state);
        }

        //------------------------------
        protected override bool OnUpdate()
        {
            if (!base.OnUpdate())
            {
                return false;
            }

            if (Tutorial.CanOpenUI())
            {
                Tutorial.ActiveAction.State = TutorialState.Finished;
            }
            else
            {
                Tutorial.CloseUI();
            }

            return true;
        }
    }
}
