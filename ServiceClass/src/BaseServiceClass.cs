/*
 * Base for a managed service whose derived classes supply the start, stop, status, setup and
 * watchdog work, while this class runs a repeating watchdog timer. StartWatchService arms the
 * timer. Each tick stops it, runs HandleWathchdogTimer when m_bEnable is set, and rearms it for
 * 5000 ms only while watching is still on. A lock shared by the tick, StartWatchService,
 * StopWatchService and Release keeps the watching flag and the timer consistent, and Release ends
 * with ReleaseService.
 */
using System.ServiceProcess;
using System.Timers;

namespace ServiceClass
{
    public abstract class BaseServiceClass
    {
        #region event handler
        /// <summary>
        /// Stopping the timer first keeps ticks from overlapping while a slow watchdog handler runs
        /// on a thread-pool thread.
        /// </summary>
        void m_watchTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (m_watchTimer != null) m_watchTimer.Stop();
            try
            {
                if(m_bEnable) HandleWathchdogTimer();
            }
            catch
            {
                // An exception from the handler is swallowed, and the return still runs the
                // finally block, so the timer is rearmed as usual.
                return;
            }
            finally
            {
  
                // StopWatchService or Release may have run meanwhile; the checks keep the restart
                // from undoing the stop or throwing then.
                lock (m_timerLock)
                {
                    if (m_bWatching && m_watchTimer != null)
                    {
                        // Each later wait is 5000 ms even if a derived class changed the interval.
                        m_watchTimer.Interval = 5000;
                        m_watchTimer.Start();
                    }
                }
            }
        }
        #endregion
        #region function
        public BaseServiceClass(string serviceName, string serviceDisplayName,
                                string serviceFileName, string serviceSetupFormPath)
        {
            m_strServiceName = serviceName;
            m_strServiceDisplayName = serviceDisplayName;
            m_StrServiceFileName = serviceFileName;
            m_strServiceSetupFormPath = serviceSetupFormPath;
            m_watchTimer = new System.Timers.Timer();
            m_watchTimer.Interval = 5000;
            m_watchTimer.Elapsed += new ElapsedEventHandler(m_watchTimer_Elapsed);
        }
        ~BaseServiceClass()
        {
            if (m_watchTimer != null)
            {
                m_watchTimer.Stop();
                m_watchTimer.Dispose();
                m_watchTimer = null;
            }
        }
        public abstract bool ReadXMLFile();
        public abstract bool StartService();
        public abstract bool StopService();
        public string GetServiceName { get { return m_strServiceName; } }
        public string GetServiceDisplayName { get { return m_strServiceDisplayName; } }
        public abstract void HandleWathchdogTimer();
        public abstract ServiceControllerStatus GetServiceStatus();
        public bool IsShowlist { get { return m_bShow; } }
        /// <summary>
        /// StartWatchService and StopWatchService must not be called after Release, since Release
        /// sets m_watchTimer to null and both use it without a check.
        /// </summary>
        public void StartWatchService()
        {
            lock (m_timerLock)
            {
                m_bWatching = true;
                m_watchTimer.Start();
            }
        }
        public void StopWatchService()
        {
            lock (m_timerLock)
            {
                m_bWatching = false;
                m_watchTimer.Stop();
            }
        }
        public void Release()
        {
            lock (m_timerLock)
            {
                m_bWatching = false;
                if (m_watchTimer != null)
                {
                    m_watchTimer.Stop();
                    m_watchTimer.Dispose();
                    m_watchTimer = null;
                }
            }
            // ReleaseService runs outside the lock, after watching is off and the timer is gone,
            // so no tick can rearm while the derived class tears down.
            ReleaseService();
        }
        #endregion
        #region private function
        /// <summary>
        /// The private parameterless constructor forces derived classes to call the four-argument
        /// one, which creates the timer.
        /// </summary>
        private BaseServiceClass() { }
        public abstract bool DoWhenServiceManagerLoad();
        public abstract bool DoWhenServiceManagerClosed();
        public abstract bool ExecuteSetupDialog();
        protected abstract void ReleaseService();
        #endregion
        #region member variable
        protected string m_strServiceName = "";
        protected string m_strServiceDisplayName = "";
        protected string m_StrServiceFileName = "";
        protected string m_strServiceSetupFormPath = "";
        protected System.Timers.Timer m_watchTimer;
        private readonly object m_timerLock = new object();
        private bool m_bWatching = false;
        protected bool m_bShow = true;
        /// <summary>
        /// Public switch that skips HandleWathchdogTimer on each tick without stopping the timer.
        /// </summary>
        public bool m_bEnable = true;
        #endregion
    }
}
