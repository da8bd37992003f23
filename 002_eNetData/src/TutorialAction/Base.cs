/*
 * Gives tutorial step actions a shared lifecycle built on one state field that moves between None,
 * InProgress, Finished and Skipped. The state is set through the State property, so subclasses can
 * react in an overridden SetState. Activate moves the step to InProgress, and Skip moves it to
 * Skipped unless it is already Finished. OnExecute refuses to run a step that is skipped, finished
 * or has no tutor. OnUpdate goes on only while the step is InProgress and hides offers on each
 * update. Subclasses extend OnUpdate and SetState and call the base versions.
 */
using System;

namespace TutorialAction
{
    //--------------------------------------------------------------------
    public abstract class Base :
        UserTutorialAction
    {
        /// <summary>
        /// Backing value for the Is* properties, written only through SetState so that overrides
        /// see every change.
        /// </summary>
        private TutorialState m_State;
        public eEventType eventType;

        public bool isTouched;

        public bool isConnectingNetwork;

        public eEventTouchType eventTouchType = eEventTouchType.None;

        public bool isFinishedNetworkProcess = true;
        public bool isCompletedNetworkProcese = true;
        /// <summary>
        /// Copied from the constructor argument, which defaults to 0 when the caller leaves it out.
        /// </summary>
        public int next_tutorial_step = 0;
        public bool isEnabled_SkipBt = true;

        public Base(Tutorial tutor, int next_tutorial_step_ = 0)
        {
            Tutor = tutor;
            // This goes through the virtual SetState, so a subclass override already runs here,
            // before the subclass constructor body.
            State = TutorialState.None;
            Priority = 700 + Index;
            next_tutorial_step = next_tutorial_step_;
        }

        #region interface
        //------------------------------
        public Tutorial Tutor
        {
            get; private set;
        }
        //------------------------------
        public bool IsIdle
        {
            get { return (m_State == TutorialState.None); }
        }
        //------------------------------
        public bool IsActive
        {
            get { return (m_State == TutorialState.InProgress); }
        }
        //------------------------------
        public bool IsFinished
        {
            get { return (m_State == TutorialState.Finished); }
        }
        //------------------------------
        public bool IsSkipped
        {
            get { return (m_State == TutorialState.Skipped); }
        }
        //------------------------------
        public TutorialState State
        {
            get { return m_State; }
            set { SetState(value); }
        }
        //------------------------------
        public Type ScreenType
        {
            get;
            protected set;
        }
        //------------------------------
        public void Activate()
        {
            State = TutorialState.InProgress;
        }
        //------------------------------
        public void Deactivate()
        {
            Terminate();
        }
        //------------------------------
        public void Skip()
        {
            // A finished step stays Finished; any other state, including None or InProgress,
            // becomes Skipped.
            if(IsFinished == false)
            {
                State = TutorialState.Skipped;
            }
        }
        //------------------------------
        #endregion interface
        //------------------------------
        protected override bool OnInitialize()
        {
            if (!base.OnInitialize())
            {
                return false;
            }

            return true;
        }

        //------------------------------
        protected override void OnDeinitialize()
        {
            base.OnDeinitialize();
        }

        //------------------------------
        protected override bool OnExecute()
        {
            // Skipped or finished steps, and steps without a tutor, report that they cannot
            // execute.
            if (IsSkipped)
            {
                return false;
            }

            if (IsFinished)
            {
                return false;
            }

            if (Tutor == null)
            {
                return false;
            }
            return true;
        }

        //------------------------------
        protected override bool OnUpdate()
        {
            if (!base.OnUpdate())
            {
                return false;
            }

            if (State != TutorialState.InProgress)
            {
                return false;
            }

            // Cleared on every update pass while the step is InProgress, so offers stay hidden for
            // the whole step.
            this.TutorialData.ShowOffers = false;
            return true;
        }

        //------------------------------
        protected override void OnTerminate()
        {
            // Only an interrupted step goes back to None and can be activated again; Finished and
            // Skipped results survive termination.
            if (State == TutorialState.InProgress)
            {
                State = TutorialState.None;
            }

            base.OnTerminate();
        }
        //------------------------------

        protected override void SetState(TutorialState state)
        {
            // Assigning the current state again changes nothing here.
            if (m_State == state)
            {
                return;
            }

            m_State = state;
        }
    }
}
