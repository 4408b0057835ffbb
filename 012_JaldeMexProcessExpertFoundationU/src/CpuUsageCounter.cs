/*
 * Samples machine-wide and own-process CPU load from Windows performance counters on each Refresh
 * call, and raises events when a load pattern lasts over consecutive samples. Three streak
 * counters track high total load, low process share during high total load, and low total load.
 * The private streak properties keep the high and low total streaks from both being nonzero.
 * HighCpuUsageDetected arms a flag that LowCpuUsageAchieved requires and clears, so the low event
 * only follows a high one. The caller sets the sampling rate and must dispose the instance to
 * release the counters.
 */
using System;
using System.Diagnostics;
using System.Security.Permissions;

namespace JaldeMex.ProcessExpert.FoundationUtils
{
    public class CpuUsageCounter : IDisposable
    {
        #region Public events
        public event EventHandler HighCpuUsageDetected;
        public event EventHandler ProcessStarving;
        public event EventHandler LowCpuUsageAchieved;
        #endregion
        #region Private Fields
        /// <summary>
        /// Limits are compared with &gt;, so an event fires one sample after the limit: the 31st
        /// high sample, the 16th starving sample and the 6th low sample.
        /// </summary>
        public const int MaxHighCpuHit = 30;
        public const int MaxLowProcessCpuHit = 15;
        private const int MinLowCpuHit = 5;
        public const float HighCpuUsageThreshold = 75;
        private const float ProcessLowCpuThreshold = 20;
        public const float LowCpuUsageThreshold = 50;

        private PerformanceCounter totalCpuUsageCounter;
        private PerformanceCounter processCpuUsageCounter;
        private float totalCpuUsage;
        private float processCpuUsage;
        private int totalCpuHighHit;
        private int processCpuLowHit;
        private int totalLowCpuHit;
        private bool highCpuUsageAlerted;
        #endregion
        #region Constructor
        [ SecurityPermission(SecurityAction.Demand, UnmanagedCode = true) ]
        public CpuUsageCounter()
        {
            totalCpuUsageCounter = new PerformanceCounter("Processor", "% Processor Time", "_Total");
            processCpuUsageCounter = new PerformanceCounter("Process", "% Processor Time", Process.GetCurrentProcess().ProcessName);
        }
        #endregion
        #region Public Properties
        public float TotalCpuUsage { get { return totalCpuUsage; } }
        public float ProcessCpuUsage { get { return processCpuUsage; } }
        #endregion
        #region Private Properties
        private int TotalCpuHighHit
        {
            get { return totalCpuHighHit; }
            set
            {
                totalCpuHighHit = value;
                // Starting or extending a high streak clears the low streak. Setting 0 leaves the
                // other counter alone.
                if(value > 0)
                    totalLowCpuHit = 0;
            }
        }
        private int TotalLowCpuHit
        {
            get { return totalLowCpuHit; }
            set
            {
                totalLowCpuHit = value;
                if (value > 0)
                    totalCpuHighHit = 0;
            }
        }
        #endregion
        #region Methods
        public void Refresh()
        {
            // Rate counters need two samples, so the first NextValue call after construction
            // normally returns 0.
            totalCpuUsage = totalCpuUsageCounter.NextValue();
            float value = processCpuUsageCounter.NextValue();
            // The per-process counter adds up all cores and can exceed 100. Dividing by the core
            // count puts it on the machine-wide scale, e.g. 160 on 8 cores gives 20.
            processCpuUsage = value / Environment.ProcessorCount;
            // Above 75 counts toward high load and below 50 toward low load. Any value from 50 to
            // 75 resets every streak.
            if (totalCpuUsage > HighCpuUsageThreshold)
            {
                TotalCpuHighHit++;
                // A process under 20 while the machine is busy counts as starving. Any sample at
                // 20 or above ends that streak.
                if (processCpuUsage < ProcessLowCpuThreshold)
                    processCpuLowHit++;
                else
                    processCpuLowHit = 0;
            }
            else if (totalCpuUsage < LowCpuUsageThreshold)
            {
                TotalLowCpuHit++;
                processCpuLowHit = 0;
            }
            else
            {
                TotalCpuHighHit = 0;
                TotalLowCpuHit = 0;
                processCpuLowHit = 0;
            }

            // The streak resets after the event, so sustained high load raises it again every 31
            // samples.
            if (TotalCpuHighHit > MaxHighCpuHit)
            {
                OnHighCpuUsageDetected();
                TotalCpuHighHit = 0;
            }
            if(processCpuLowHit > MaxLowProcessCpuHit)
            {
                OnProcessStarving();
                processCpuLowHit = 0;
            }
            // Low load before any high event never fires. The low streak keeps growing until a
            // high sample resets it.
            if (highCpuUsageAlerted && TotalLowCpuHit > MinLowCpuHit)
            {
                OnLowCpuUsageAchieved();
                TotalLowCpuHit = 0;
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
        #region Protected Methods
        protected virtual void OnLowCpuUsageAchieved()
        {
            // Cleared before the handlers run, so a handler already sees the monitor disarmed.
            highCpuUsageAlerted = false;
            var handler = LowCpuUsageAchieved;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
        protected virtual void OnHighCpuUsageDetected()
        {
            var handler = HighCpuUsageDetected;
            if (handler != null)
                handler(this, EventArgs.Empty);
            // Set after the handlers run, and stays set until a LowCpuUsageAchieved event.
            highCpuUsageAlerted = true;
        }
        protected virtual void OnProcessStarving()
        {
            var handler = ProcessStarving;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
        #endregion
        #region Private Methods
        private void Dispose(bool disposing)
        {
            // The finalizer passes false, in which case nothing is released.
            if(!disposing)
            {
                return;
            }
            if (totalCpuUsageCounter != null)
            {
                totalCpuUsageCounter.Dispose();
                totalCpuUsageCounter = null;
            }
            if (processCpuUsageCounter != null)
            {
                processCpuUsageCounter.Dispose();
                processCpuUsageCounter = null;
            }
        }
        #endregion
        ~CpuUsageCounter()
        {
            Dispose(false);
        }
    }
}
