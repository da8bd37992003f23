/*
 * Counts a delay down on each allowed update, using unscaled or scaled frame time, and marks the
 * active tutorial action finished once the delay reaches zero.
 */
using UnityEngine;

namespace TutorialAction
{
    public class Common_DelayTime : Base
    {
        private float delayTime = 5f;
        public bool ignoreTimeScale;

        public Common_DelayTime(Tutorial tutor, int next_tutorial_type, float delayTime_ = 0f)
            : base(tutor, next_tutorial_type)
        {
            // The constructor's default of 0 replaces the field's 5, so an action built without a
            // delay finishes on its first counted update.
            this.delayTime = delayTime_;
        }

        protected override bool OnUpdate()
        {
            if (!base.OnUpdate())
            {
                return false;
            }
            this.delayTime -= this.ignoreTimeScale ? RealTime.deltaTime : UnityEngine.Time.deltaTime;
            if (this.delayTime > 0f)
            {
                return false;
            }
            Tutorial.ActiveAction.State = TutorialState.Finished;
            return true;
        }
    }
}
