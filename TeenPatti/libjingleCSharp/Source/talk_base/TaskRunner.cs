using System.Collections.Generic;

namespace libjingleCSharp.Source.talk_base
{
    /// <summary>
    /// The root of a Task tree: steps the started tasks until all of them are blocked, and
    /// wakes those whose timeout has passed so that they time out.
    /// </summary>
    public abstract class TaskRunner : Task
    {
        /// <summary>
        /// Started tasks in start order; done ones are removed at the end of RunTasks.
        /// </summary>
        private List<Task> tasks_ = new List<Task>();

        public TaskRunner()
            : base(null)
        {
        }

        /// <summary>
        /// Hides Task.CurrentTime; every Task reads the time through its runner_, so this is the
        /// clock for the whole tree.
        /// </summary>
        public new abstract long CurrentTime();

        public abstract void WakeTasks();

        protected override TaskState ProcessStart()
        {
            return TaskState.STATE_DONE;
        }

        public void StartTask(Task task)
        {
            tasks_.Add(task);
            UpdateTaskTimeout(task);
            // WakeTasks is left to the subclass, which is expected to arrange a RunTasks call.
            WakeTasks();
        }

        public void RunTasks()
        {
            bool did_run = true;
            // Passes repeat until one steps nothing, since stepping a task can wake one earlier in
            // the list; tasks added meanwhile are reached because Count is read again.
            while (did_run)
            {
                did_run = false;
                for (int i = 0; i < tasks_.Count; ++i)
                {
                    while (!tasks_[i].Blocked())
                    {
                        tasks_[i].Step();
                        did_run = true;
                    }
                }
            }
            // Done tasks are removed only once every task is blocked.
            tasks_.RemoveAll(t => t.IsDone());
        }

        public void PollTasks()
        {
            // A copy is enumerated so that tasks_ may change while tasks are woken.
            foreach (Task task in tasks_.ToArray())
            {
                if (task.TimedOut())
                {
                    // Waking lets the next Step reach Process, which sees the expired timeout.
                    task.Wake();
                }
            }
        }

        // PollTasks looks at every task's timeout, so there is nothing to keep up to date here.
        public void UpdateTaskTimeout(Task task)
        {
        }
    }
}
