/*
 * Detects a frozen UI thread by posting a small probe to its dispatcher and checking on a
 * 30-second timer whether the probe ran. One shared instance is reached through Instance.
 * Initialize supplies the dispatcher and the freeze callback and starts the timer; nothing is
 * checked before that call. On each tick the monitor posts a probe, waits on the pending one, or
 * resets after a successful run. Once a probe has waited more than 90 seconds, the callback runs
 * once and the timer stops until Initialize is called again.
 */
using System;
using System.Threading;
using System.Timers;
using System.Windows.Threading;

namespace JaldeMex.ProcessExpert.FoundationUtils
{
    public class DispatcherMonitor : IDisposable
    {
        #region Private members
        private static readonly Lazy<DispatcherMonitor> LazyInstance = new Lazy<DispatcherMonitor>(() => new DispatcherMonitor());
        private readonly System.Timers.Timer timer = new System.Timers.Timer(30000); // 30 sec interval
        private volatile bool uiTaskExecuted;
        private volatile bool uiTaskScheduled;
        private DateTime uiTaskScheduleTime;
        private Dispatcher mainThreadDispatcher;
        private Action frozenUiCallback;
        private int threadCount;
        /// <summary>
        /// Initialize increments this, so probes posted before a re-initialization cannot mark the
        /// new cycle as executed.
        /// </summary>
        private int probeGeneration;
        #endregion

        #region Constructor

        private DispatcherMonitor()
        {
            timer.Elapsed += TimerOnElapsed;
        }
        #endregion

        #region Destructor

        ~DispatcherMonitor()
        {
            Dispose(false);
        }
        #endregion

        #region Private methods
        private void TimerOnElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            // Ticks arrive on pool threads. If an earlier tick is still running, this one backs
            // out, so only one tick at a time changes the flags.
            var retVal = Interlocked.Increment(ref threadCount);
            if(retVal > 1)
            {
                Interlocked.Decrement(ref threadCount);
                return;
            }
            if (!uiTaskScheduled)
            {
                if (!uiTaskExecuted && mainThreadDispatcher != null)
                {
                    var generation = probeGeneration;
                    // At Render priority the probe waits behind higher-priority work, so a busy
                    // dispatcher delays it.
                    mainThreadDispatcher.InvokeAsync(
                        () =>
                        {
                            if (generation == probeGeneration)
                            {
                                uiTaskExecuted = true;
                            }
                        }, DispatcherPriority.Render);
                    uiTaskScheduled = true;
                    uiTaskScheduleTime = DateTime.Now;
                }
                
            }
            else if (!uiTaskExecuted)
            {
                // This is only checked on ticks, so with 30-second ticks the callback fires on the
                // third or fourth tick after posting, depending on timer jitter.
                if ((DateTime.Now - uiTaskScheduleTime) > TimeSpan.FromSeconds(90))
                {
                    DispatcherNotResponding();
                    timer.Stop();
                }
            }
            else
            {
                // The probe ran, so both flags are cleared and the next tick posts a fresh one.
                uiTaskExecuted = false;
                uiTaskScheduled = false;
                uiTaskScheduleTime = DateTime.Now;
            }
            Interlocked.Decrement(ref threadCount);
        }
        #endregion

        #region Public Properties
        public static DispatcherMonitor Instance
        {
            get
            {
                return LazyInstance.Value;
            }
        }
        #endregion

        #region Public methods
        public void Initialize(Dispatcher threadDispatcher, Action callback)
        {
            Interlocked.Increment(ref probeGeneration);
            uiTaskExecuted = false;
            uiTaskScheduled = false;
            mainThreadDispatcher = threadDispatcher;
            frozenUiCallback = callback;
            timer.Start();
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "OK here")]
        private void DispatcherNotResponding()
        {
            if(frozenUiCallback != null)
            {
                try
                {
                    frozenUiCallback();
                }
                catch (Exception ex)
                {
                    // Swallowing the exception lets TimerOnElapsed reach its Decrement. An
                    // escaping exception would leave threadCount at 1, and every later tick would
                    // return early.
                    ConsoleManager.WriteToConsole(ex, Loggers.Infrastructure);
                    // Nothing much to do with this exception, let's leave it to the crash handler to take care of this
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        private void Dispose(bool disposing)
        {
            // Only explicit disposal stops the timer. The finalizer path does nothing.
            if(disposing)
            {
                timer.Stop();
                timer.Dispose();
                frozenUiCallback = null;
                mainThreadDispatcher = null;
            }
        }
        #endregion
    }

}
