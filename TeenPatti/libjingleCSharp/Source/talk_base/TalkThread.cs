/*
 * Runs a message loop: Post and PostDelayed put messages into two queues guarded by crit_. Get
 * moves delayed messages that are due into the ready queue and hands them out in order, and
 * Dispatch calls each handler on the looping thread. Between messages the loop waits on the socket
 * server, and Post, PostDelayed and Stop call WakeUp so that wait ends early. Only a thread inside
 * ProcessMessages handles messages: the one Start creates, or any caller of ProcessMessages. Posts
 * made after Stop are dropped.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using libjingleCSharp.Interfaces.talk_base;

namespace libjingleCSharp.Source.talk_base
{
    /// <summary>
    /// A thread with a message queue (libjingle's talk_base::Thread): Post, PostDelayed and Send hand
    /// messages to it, and its loop dispatches them in order to their handlers on this thread.
    /// It waits for messages on its socket server.
    /// </summary>
    public class TalkThread
    {
        /// <summary>
        /// Each OS thread sees its own value: Run sets it for the loop thread, and Current creates
        /// it lazily for other threads.
        /// </summary>
        [ThreadStatic]
        private static TalkThread current_;

        private TalkSocketServer ss_;
        private string name_;
        private Thread thread_;
        /// <summary>
        /// Declared volatile so the loop, Post and Send on other threads see Stop's write without
        /// taking crit_.
        /// </summary>
        private volatile bool stop_;
        /// <summary>
        /// Guards msgq_ and dmsgq_. The socket-server wait and WakeUp both run outside this lock,
        /// so a post never blocks on a sleeping loop.
        /// </summary>
        private object crit_ = new object();
        private List<Message> msgq_ = new List<Message>();
        /// <summary>
        /// Entries with equal trigger times keep their posting order, because PostDelayed inserts
        /// after them.
        /// </summary>
        private List<KeyValuePair<long, Message>> dmsgq_ = new List<KeyValuePair<long, Message>>();   // sorted by trigger time

        public TalkThread(TalkSocketServer ss, string name)
        {
            ss_ = (ss != null) ? ss : new PhysicalSocketServer();
            name_ = name;
        }

        // The TalkThread of the calling thread; a thread that is not a TalkThread gets one wrapping it.
        public static TalkThread Current()
        {
            if (current_ == null)
            {
                // This wrapper is never started, so its messages run only if this same thread
                // calls ProcessMessages.
                current_ = new TalkThread(null, string.Empty);
            }
            return current_;
        }

        public void Start()
        {
            stop_ = false;
            thread_ = new Thread(Run);
            // Background, so a loop that was never stopped does not keep the process alive.
            thread_.IsBackground = true;
            thread_.Name = name_;
            thread_.Start();
        }

        public void Stop()
        {
            stop_ = true;
            ss_.WakeUp();
            // The comparison with the current thread lets a handler on the loop call Stop without
            // joining itself and deadlocking.
            Thread thread = thread_;
            if (thread != null && thread != Thread.CurrentThread)
            {
                thread.Join();
            }
        }

        public bool IsQuitting()
        {
            return stop_;
        }

        public bool IsCurrent()
        {
            return current_ == this;
        }

        private void Run()
        {
            // Runs on the loop thread itself, since current_ is per thread. From here on,
            // IsCurrent is true inside handlers, so Send calls them directly.
            current_ = this;
            ProcessMessages(-1);
        }

        // Dispatches messages for cms milliseconds (-1: until stopped); false once the thread is stopping.
        public virtual bool ProcessMessages(int cms)
        {
            long end = Time.CurrentTime() + cms;
            while (true)
            {
                Message msg;
                // Remaining time, clamped at 0. With cms 100 and 130 ms spent, cmsNext is 0, so
                // Get returns only what is already ready.
                int cmsNext = (cms == -1) ? -1 : (int)Math.Max(0, end - Time.CurrentTime());
                if (!Get(out msg, cmsNext))
                {
                    return !IsQuitting();
                }
                Dispatch(msg);
            }
        }

        private bool Get(out Message msg, int cms)
        {
            long end = Time.CurrentTime() + cms;
            while (!stop_)
            {
                int wait = cms;
                lock (crit_)
                {
                    long now = Time.CurrentTime();
                    // Due delayed messages go to the back of the ready queue, behind messages
                    // already posted.
                    while (dmsgq_.Count > 0 && dmsgq_[0].Key <= now)
                    {
                        msgq_.Add(dmsgq_[0].Value);
                        dmsgq_.RemoveAt(0);
                    }
                    if (msgq_.Count > 0)
                    {
                        msg = msgq_[0];
                        msgq_.RemoveAt(0);
                        return true;
                    }
                    if (cms != -1)
                    {
                        // Recomputed on each pass, because WakeUp can end a wait early. For
                        // example, cms 100 woken after 40 ms leaves a wait of 60.
                        wait = (int)(end - now);
                        if (wait <= 0)
                        {
                            break;
                        }
                    }
                    if (dmsgq_.Count > 0)
                    {
                        int delay = (int)(dmsgq_[0].Key - now);
                        // Sleeps no longer than the time to the earliest delayed message. A wait
                        // of 500 or -1 with a trigger 120 ms away becomes 120.
                        if (wait == -1 || delay < wait)
                        {
                            wait = delay;
                        }
                    }
                }
                ss_.Wait(wait, true);
            }
            // Reached on timeout or stop; any queued messages stay in the queues.
            msg = null;
            return false;
        }

        private void Dispatch(Message msg)
        {
            try
            {
                msg.phandler.OnMessage(msg);
            }
            catch (Exception e)
            {
                // as in Unity, an exception thrown by a handler is logged and the loop goes on
                UnityEngine.Debug.LogException(e);
            }
        }

        private static Message NewMessage(MessageHandler phandler, int id, MessageData pdata)
        {
            Message msg = new Message();
            msg.phandler = phandler;
            // A negative id wraps, so -1 becomes 4294967295; Clear applies the same cast before
            // comparing.
            msg.messageID = (uint)id;
            msg.pdata = pdata;
            return msg;
        }

        public void Post(MessageHandler phandler, int id = 0, MessageData pdata = null)
        {
            if (stop_)
            {
                return;
            }
            lock (crit_)
            {
                msgq_.Add(NewMessage(phandler, id, pdata));
            }
            ss_.WakeUp();
        }

        public void PostDelayed(uint cmsDelay, MessageHandler phandler, int id = 0, MessageData pdata = null)
        {
            if (stop_)
            {
                return;
            }
            long trigger = Time.CurrentTime() + cmsDelay;
            lock (crit_)
            {
                int i = dmsgq_.Count;
                // Scans from the back: a trigger at or after the last queued one is appended at
                // once.
                while (i > 0 && dmsgq_[i - 1].Key > trigger)
                {
                    i--;
                }
                dmsgq_.Insert(i, new KeyValuePair<long, Message>(trigger, NewMessage(phandler, id, pdata)));
            }
            ss_.WakeUp();
        }

        // Runs the handler on this thread and returns when it is done.
        public void Send(MessageHandler phandler, int id = 0, MessageData pdata = null)
        {
            if (stop_)
            {
                return;
            }
            if (IsCurrent())
            {
                // On the loop thread the handler runs at once, ahead of queued messages. Posting
                // and waiting here would deadlock, because this thread would have to run the
                // handler itself.
                phandler.OnMessage(NewMessage(phandler, id, pdata));
                return;
            }
            SendHandler sh = new SendHandler(phandler);
            Post(sh, id, pdata);
            // Polls every 50 ms so that a Stop during the wait lets the caller return, even though
            // the handler did not run.
            while (!sh.done.Wait(50))
            {
                if (stop_)
                {
                    return;
                }
            }
        }

        // Removes the pending messages of a handler: all of them, or those with the given id.
        public void Clear(MessageHandler phandler, int id = -1)
        {
            lock (crit_)
            {
                // Messages posted by Send have the SendHandler wrapper as their handler, so
                // clearing the wrapped handler does not remove them.
                msgq_.RemoveAll(m => m.phandler == phandler && (id == -1 || m.messageID == (uint)id));
                dmsgq_.RemoveAll(d => d.Value.phandler == phandler && (id == -1 || d.Value.messageID == (uint)id));
            }
        }

        private class SendHandler : MessageHandler
        {
            private MessageHandler handler_;
            /// <summary>
            /// Stays set once set, so the caller's next poll sees it even if the handler finished
            /// between polls.
            /// </summary>
            public ManualResetEventSlim done = new ManualResetEventSlim(false);

            public SendHandler(MessageHandler handler)
            {
                handler_ = handler;
            }

            public void OnMessage(Message pmsg)
            {
                try
                {
                    handler_.OnMessage(pmsg);
                }
                finally
                {
                    // Placed in finally so a throwing handler still releases the Send caller;
                    // Dispatch then logs the exception.
                    done.Set();
                }
            }
        }
    }
}
