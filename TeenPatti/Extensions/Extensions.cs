/*
 * Adds an IsStarted flag to System.Timers.Timer that reflects whether Start or Stop was last
 * called through this class. The methods hide rather than override the base ones, so starting the
 * timer through a Timer reference or through Enabled leaves the flag unchanged.
 */
#region header

using System.Timers;

#endregion //header



namespace TeenPatti.Extensions
{
    /// <summary>
    ///     Timer with state management.
    /// </summary>
    public class TimerEx : Timer
    {
        #region Constructors and Finalizers

        public TimerEx()
        {
            this.IsStarted = false;
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///     <see cref="TimerEx" /> started status.
        /// </summary>
        public bool IsStarted { get; protected set; }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        ///     Re-start `<see cref="TimerEx" />.
        /// </summary>
        public void ReStart()
        {
            // Stopping first when the timer is running makes the interval count again from now.
            if (this.IsStarted)
            {
                this.Stop();
            }

            this.Start();
        }

        ///<see cref="Timer.Start" />
        public new void Start()
        {
            // The flag is set before base.Start runs.
            this.IsStarted = true;
            base.Start();
        }

        ///<see cref="Timer.Stop" />
        public new void Stop()
        {
            this.IsStarted = false;
            base.Stop();
        }

        #endregion
    }
}
