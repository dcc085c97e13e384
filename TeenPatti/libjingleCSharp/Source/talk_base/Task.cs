/*
 * Base for cooperative tasks arranged in a tree and driven by a TaskRunner, which is the root task
 * itself. A task starts in STATE_INIT, and each call to Step runs Process once, which calls the
 * subclass's ProcessStart or ProcessResponse. Each Step either moves the task to a new state or
 * leaves it blocked until Wake is called. Finishing, failing or aborting calls Stop, which aborts
 * the children and reports to the parent, so a child's error surfaces as child_error_. Timeouts
 * are deadlines on the runner's clock, rearmed on each state change and checked at the top of
 * Process.
 */
using System;
using System.Collections.Generic;

namespace libjingleCSharp.Source.talk_base
{
    public abstract class Task : IDisposable
    {
        /// <summary>
        /// Shared counter for UniqueID; the first task built gets 0.
        /// </summary>
        private static int unique_id_seed_ = 0;


        /// <summary>
        /// Multiplier from timeout_seconds_ to the runner's clock, which the timeout math treats as
        /// milliseconds.
        /// </summary>
        const long kSecToMsec = 1000;
		const long kMsecTo100ns = 10000;
		const long kSecTo100ns = 10000000;


        private Task parent_;
        private TaskRunner runner_;

        public enum TaskState {
			STATE_BLOCKED = -1,
			STATE_INIT = 0,
			STATE_START = 1,
			STATE_DONE = 2,
			STATE_ERROR = 3,
			STATE_RESPONSE,
			STATE_NEXT
		}


        /// <summary>
        /// Last non-blocked state returned by Process; STATE_BLOCKED is never stored here.
        /// </summary>
        private TaskState state_;
        
        private bool blocked_;
        private bool done_;
        private bool aborted_;
        /// <summary>
        /// True only while Process runs inside Step; Abort checks it so it can defer finishing
        /// until Process returns.
        /// </summary>
        private bool busy_;
        private bool error_;
        private bool child_error_;

        private long start_time_;
        /// <summary>
        /// Absolute deadline on the runner's clock, or 0 when no timeout is armed.
        /// </summary>
        private long timeout_time_;
        private int timeout_seconds_;
        private bool timeout_suspended_;

        private int unique_id_;


        private HashSet<Task> children_;


        public Task(Task parent)
        {
            state_ = TaskState.STATE_INIT;
            parent_ = parent;
            blocked_ = false;
            done_ = false;
            aborted_ = false;
            busy_ = false;
            error_ = false;
            child_error_ = false;
            start_time_ = 0;
            timeout_seconds_ = 0;
            timeout_suspended_ = false;
            children_ = new HashSet<Task>();
            
            if (parent == null)
            {
                // A task without a parent must itself be a TaskRunner, otherwise this cast throws
                // InvalidCastException.
                runner_ = (TaskRunner)this;
            }
            else
            {
                runner_ = parent.GetRunner();
            }
            if (parent_ != null)
            {
                // Registers with the parent so the parent's Stop aborts this task and the parent's
                // OnChildStopped later removes it.
                parent_.AddChild(this);
            }
            unique_id_ = unique_id_seed_++;
        }
        public event EventHandler Timeout;
        public virtual void Destructor()
        {
            this.Timeout = null;
        }

        protected virtual void SignalTimeout()
        {
            // The delegate is copied first so a handler removed between the null check and the
            // call cannot cause a null invocation.
            EventHandler tempEvent = this.Timeout;
            if (tempEvent != null)
            {
                tempEvent(this, EventArgs.Empty);
            }
        }

        protected abstract TaskState ProcessStart();

        protected virtual TaskState ProcessResponse()
        {
            return TaskState.STATE_DONE;
        }
        protected long CurrentTime()
        {
            return runner_.CurrentTime();
        }
        public long ElapsedTime()
        {
            return CurrentTime() - start_time_;
        }
        
        public void Start()
        {
            
            // Only a task in STATE_INIT can start; later calls are ignored.
            if (state_ != TaskState.STATE_INIT)
                return;
            start_time_ = CurrentTime();
            this.GetRunner().StartTask(this);
        }
        protected void AddChild(Task task)
        {
            children_.Add(task);
        }
        public TaskRunner GetRunner()
        {
            return runner_;
        }
        public Task GetParent()
        {
            return parent_;
        }
        public virtual Task GetParent(int code)
        {
            return parent_.GetParent(code);
        }
        // Processes pending input and returns whether the task is done
        public void Step()
        {
            
            // This shouldn't happen, but is possible in some conditions.  We
            // want to preserve the ERROR state.
            if (done_)
            {
                blocked_ = true;
                return;
            }
            // An error flagged by Error() is handled here rather than in Process: the state
            // becomes STATE_ERROR and the task stops without running Process again.
            if (error_)
            {
                done_ = true;
                state_ = TaskState.STATE_ERROR;
                blocked_ = true;
                Stop();
                return;
            }
            // busy_ brackets Process so that an Abort made from inside it is only recorded; the
            // deferred Abort(true) below completes it once Process has returned.
            busy_ = true;
            TaskState nextState = Process(state_);
            busy_ = false;
            
            if (aborted_)
            {
                Abort(true);
                return;
            }
            // Blocking keeps state_ and the timeout deadline as they are; any other result becomes
            // the new state and rearms the timeout for it.
            if (nextState == TaskState.STATE_BLOCKED)
            {
                blocked_ = true;
            }
            else
            {
                state_ = nextState;
                blocked_ = false;
                ResetTimeout();
            }
            // Example: ProcessStart returns STATE_DONE, so state_ becomes DONE, ResetTimeout
            // disarms the deadline, and the task stops and stays blocked.
            if (nextState == TaskState.STATE_DONE)
            {
                done_ = true;
            }
            else if (nextState == TaskState.STATE_ERROR)
            {
                done_ = true;
                error_ = true;
            }
            
            if (done_)
            {
                Stop();
                blocked_ = true;
            }
        }
        protected void Error()
        {
            // Ignored once the task is done or already flagged; Wake lets the runner step the task
            // so that Step can turn the flag into STATE_ERROR.
            if (error_ || done_)
                return;
            error_ = true;
            Wake();
        }
        protected virtual string GetStateName(TaskState state)
        {
            switch (state)
            {
                case TaskState.STATE_BLOCKED:
                    return "BLOCKED";
                case TaskState.STATE_INIT:
                    return "INIT";
                case TaskState.STATE_START:
                    return "START";
                case TaskState.STATE_DONE:
                    return "DONE";
                case TaskState.STATE_ERROR:
                    return "ERROR";
                case TaskState.STATE_RESPONSE:
                    return "RESPONSE";
                default:
                    // STATE_NEXT and any other value fall here.
                    return "?? ";
            }
        }
        protected void ResetTimeout()
        {

            // Only working states such as START and RESPONSE can carry a deadline. Example: 30
            // seconds set at time 5000 gives a deadline of 35000; a suspended timeout, zero
            // seconds, or INIT, DONE or ERROR give 0.
            bool has_timeout = (state_ != TaskState.STATE_INIT && state_ != TaskState.STATE_DONE && state_ != TaskState.STATE_ERROR);
            if (timeout_seconds_ > 0 && has_timeout && !timeout_suspended_)
            {
                timeout_time_ = CurrentTime() + timeout_seconds_ * kSecToMsec;
            }
            else
            {
                timeout_time_ = 0;
            }
            // The runner is told after every change, including disarming.
            this.GetRunner().UpdateTaskTimeout(this);
        }
        public void Abort(bool nowake)
        {
            if (done_)
                return;
            aborted_ = true;
            // While Process is running the abort is only recorded and Step finishes it; otherwise
            // the task ends at once as an error, and nowake true skips waking the runner.
            if (!busy_)
            {
                done_ = true;
                blocked_ = true;
                error_ = true;
                Stop();
                if (!nowake)
                    Wake();
            }
        }
        public bool AllChildrenDone()
        {
            int children = children_.Count;
            for (int i = 0; i < children; ++i)
            {
                Task next = children_[i];
                if (!next.IsDone())
                    return false;
            }
            return true;
        }
        public bool AnyChildError()
        {
            return child_error_;
        }


        protected virtual TaskState Process(TaskState state)
        {
            // STATE_NEXT, STATE_BLOCKED or any unlisted state yields this error default.
            TaskState next = TaskState.STATE_ERROR;  // Default to error.
            if (TimedOut())
            {
                // The deadline is cleared before OnTimeout so it cannot fire again; OnTimeout's
                // result becomes the next state, and listeners hear of the timeout afterwards.
                ClearTimeout();
                next = OnTimeout();
                SignalTimeout();
            }
            else
            {
                switch (state)
                {
                    case TaskState.STATE_INIT:
                        next = TaskState.STATE_START;
                        break;
                    case TaskState.STATE_START:
                        next = ProcessStart();
                        break;
                    case TaskState.STATE_RESPONSE:
                        next = ProcessResponse();
                        break;
                    case TaskState.STATE_DONE:
                    case TaskState.STATE_ERROR:
                        // A finished task only blocks.
                        next = TaskState.STATE_BLOCKED;
                        break;
                }
            }
            return next;
        }
        protected void ClearTimeout()
        {
            timeout_time_ = 0;
            GetRunner().UpdateTaskTimeout(this);
        }
        protected void SuspendTimeout()
        {
            if (!timeout_suspended_)
            {
                // Suspending and resuming both rearm through ResetTimeout, so resuming starts a
                // fresh full period from the current time rather than continuing the old one.
                timeout_suspended_ = true;
                ResetTimeout();
            }
        }
        protected void ResumeTimeout()
        {
            if (timeout_suspended_)
            {
                timeout_suspended_ = false;
                ResetTimeout();
            }
        }
        // OnTimeout is called after a timeout expires, but before SignalTimeout
        // is called on listening objects.  By default, this method returns
        // STATE_DONE, so the timeout implies the completion of the task.
        protected virtual TaskState OnTimeout()
        {
            return TaskState.STATE_DONE;
        }
        protected virtual void Stop()
        {
            // Children are aborted before the parent is told; the parent records an error from
            // this task and then drops it from its children.
            AbortAllChildren();
            parent_.OnChildStopped(this);
        }
        private void OnChildStopped(Task task)
        {
            if (task.HasError())
            {
                child_error_ = true;
            }
            children_.Remove(task);
        }
        private bool HasError()
        {
            return GetState() == TaskState.STATE_ERROR;
        }
        public TaskState GetState()
        {
            return state_;
        }
        public bool Blocked()
        {
            return blocked_;
        }
        internal bool IsDone()
        {
            return done_;
        }
        public int UniqueID { get { return unique_id_; } }
        public bool TimedOut()
        {
            // All three must hold: a positive timeout length, an armed deadline and a current time
            // strictly past it.
            return timeout_seconds_ > 0 && timeout_time_ > 0 && CurrentTime() > timeout_time_;
        }
        public void Wake()
        {
            if (done_)
                return;
            // Only a blocked task that is not done is woken; the runner is then asked to run its
            // tasks.
            if (blocked_)
            {
                blocked_ = false;
                GetRunner().WakeTasks();
            }
        }
        protected void AbortAllChildren()
        {
            if (children_.Count > 0)
            {
                foreach (Task task in children_)
                {
                    // Each child is aborted with nowake true, so aborting children does not itself
                    // wake the runner.
                    task.Abort(true);
                }
            }
        }

        public long get_timeout_time()
        {
            return timeout_time_;
        }
        public void set_timeout_seconds(int timeout_seconds)
        {
            // The new length takes effect at once: ResetTimeout rearms from the current time if
            // the state allows a deadline.
            timeout_seconds_ = timeout_seconds;
            ResetTimeout();
        }
        public void Dispose()
        {
        }
    }
}
