/*
 * Lets other threads hand work to Unity's main thread. RunOnUiThread queues an action under a
 * lock, and Update takes actions one at a time under the same lock until the queue is empty.
 */
using System;
using System.Collections.Generic;

namespace TeenPatti.Helpers
{
    //runs on the main thread, in its next Update, what a download thread hands it
    public class MainThreadHelper : MonoSingleton<MainThreadHelper>
    {
        private readonly Queue<Action> actions_ = new Queue<Action>();

        public void RunOnUiThread(Action action)
        {
            lock (actions_)
            {
                actions_.Enqueue(action);
            }
        }

        void Update()
        {
            while (true)
            {
                Action action;
                lock (actions_)
                {
                    if (actions_.Count == 0)
                    {
                        return;
                    }
                    action = actions_.Dequeue();
                }
                // The action runs outside the lock, so producer threads aren't blocked while it
                // runs. Actions queued meanwhile run in this same Update, because the loop checks
                // the count again. An exception ends this Update and leaves the rest for the next
                // frame.
                action();
            }
        }
    }
}
