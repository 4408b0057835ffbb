using System;
using System.Diagnostics;
using System.Globalization;
using NLog;

namespace JaldeMex.ProcessExpert.FoundationUtils
{
    /// <summary>
    /// Class to track the execution times of distinct parts of code. 
    /// The measured elapsed values are then logged to the log files.
    /// </summary>
    public class StopwatchLogger
    {
        /// <summary>
        /// Logs elapsed times at Trace level to the "Performance" logger and does nothing when that
        /// level is off.
        /// </summary>
        private readonly string id;
        private readonly long startTick;
        private long lastTick;

        /// <summary>
        /// Each thread keeps its own transaction id, so a value set on one thread is never seen by
        /// another.
        /// </summary>
        [ThreadStatic]
        private static Guid transactionId;

        public static Guid TransactionId
        {
            get { return transactionId; }
            set { transactionId = value; }
        }

        public StopwatchLogger() : this(string.Empty) { }

        public StopwatchLogger(string id)
        {
            // TickCount counts milliseconds, so a 1500 tick difference is logged as 1.5s.
            this.startTick = this.lastTick = Environment.TickCount;
            this.id = id;
        }


        private static readonly Logger Log = LogManager.GetLogger("Performance");

        /// <summary>
        /// Dump the elapsed time since the last trace, or since start or reset
        /// </summary>
        public void Elapsed(string format, params object[] msgArgs)
        {
            if (!Log.IsEnabled(LogLevel.Trace)) return;
            var currTick = Environment.TickCount;
            // The caller's format is placed after the prefix and only then filled with msgArgs, so
            // braces in id would be read as format items too.
            var message = string.Format(CultureInfo.InvariantCulture, "{0} Elapsed {1}s - {2}",id,(currTick - lastTick)/1000.0, format);

            Log.Trace(CultureInfo.InvariantCulture, message, msgArgs);

            this.lastTick = currTick; 
        }

        /// <summary>
        /// Dump the total elapsed time since start or reset
        /// </summary>
        public void Total(string format, params object[] msgArgs)
        {           
            if (!Log.IsEnabled(LogLevel.Trace)) return;
            var currTick = Environment.TickCount;
            var message = string.Format(CultureInfo.InvariantCulture, "{0} Total {1}s - {2}",id, (currTick - startTick) / 1000.0, format);

            Log.Trace(CultureInfo.InvariantCulture, message, msgArgs);

            // Total also moves the Elapsed mark, so a following Elapsed measures from this call.
            this.lastTick = currTick; 
        }

        /// <summary>
        /// Calculate and log the elapsed time since start.
        /// </summary>
        public static void LogTime(long start, string format, params object[] msgArgs)
        {
            if (!Log.IsEnabled(LogLevel.Trace)) return;
            // start must come from Stopwatch.GetTimestamp; for example, at a frequency of
            // 10,000,000 a difference of 25,000 ticks is logged as 2.5ms.
            var elapsed = (Stopwatch.GetTimestamp() - start)/(double) Stopwatch.Frequency * 1000;
            var message = string.Format(
                CultureInfo.InvariantCulture,
                "Duration:{1:0.###}ms, Transaction:{0}, {2}",
                TransactionId == Guid.Empty ? "<not set>" : TransactionId.ToString(),
                elapsed,
                format
                );
             
            Log.Trace(CultureInfo.InvariantCulture, message, msgArgs);
        }
    }
}
