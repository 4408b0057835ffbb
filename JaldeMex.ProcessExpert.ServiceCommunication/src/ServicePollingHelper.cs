// Calls OnPoll at a fixed interval on a timer thread until stopped; a failing poll is traced and
// the polling goes on.
using System;
using System.Diagnostics;
using System.Timers;

namespace JaldeMex.ProcessExpert.ServiceCommunication
{
    public abstract class ServicePollingHelper : IDisposable
    {
        private readonly Timer timer;

        protected ServicePollingHelper(double pollingInterval)
        {
            this.timer = new Timer(pollingInterval) { AutoReset = true };
            this.timer.Elapsed += (sender, e) => this.Poll();
        }

        public abstract void OnPoll();

        public void Start()
        {
            this.timer.Start();
        }

        public void Stop()
        {
            this.timer.Stop();
        }

        public void Dispose()
        {
            this.timer.Dispose();
        }

        private void Poll()
        {
            try
            {
                this.OnPoll();
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Polling failed: " + ex.Message);
            }
        }
    }
}
