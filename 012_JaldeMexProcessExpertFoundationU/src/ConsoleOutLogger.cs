/*
 * TextWriter that turns each write into an NLog Trace event on the logger given to the
 * constructor, so text sent to a writer lands in the logging pipeline rather than in a stream.
 * Each call produces one event, formatted with the invariant culture. Char arrays are first turned
 * into strings, and the format overloads pass the format and its arguments to the logger. The
 * WriteLine overloads behave like their Write counterparts, and the async overloads run the same
 * synchronous calls on the thread pool.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using NLog;

namespace JaldeMex.ProcessExpert.FoundationUtils
{
    public class ConsoleOutLogger : TextWriter
    {
        /// <summary>
        /// Receives every event. If the constructor was given null, each write throws
        /// NullReferenceException here.
        /// </summary>
        private readonly Logger targetLogger;

        public ConsoleOutLogger(Logger target)
        {
            targetLogger = target;
        }

        /// <summary>
        /// Only reported to callers. No bytes are encoded, because the text reaches the logger as
        /// strings.
        /// </summary>
        public override System.Text.Encoding Encoding => System.Text.Encoding.UTF8;

        #region Write implementation

        public override void Write(bool value) { targetLogger.Trace(CultureInfo.InvariantCulture, value); }

        public override void Write(char value) { targetLogger.Trace(CultureInfo.InvariantCulture, value); }

        /// <summary>
        /// The whole buffer becomes one message rather than one event per character.
        /// </summary>
        public override void Write(char[] buffer) { targetLogger.Trace(CultureInfo.InvariantCulture, new string(buffer)); }

        /// <summary>
        /// Only count characters starting at index are logged. A range outside the buffer makes the
        /// string constructor throw.
        /// </summary>
        public override void Write(char[] buffer, int index, int count) { targetLogger.Trace(CultureInfo.InvariantCulture, new string(buffer, index, count)); }

        public override void Write(decimal value) { targetLogger.Trace(CultureInfo.InvariantCulture, value); }

        /// <summary>
        /// The logger renders the value with the invariant culture, so 1.5 is logged as "1.5" even
        /// under a culture that uses a decimal comma.
        /// </summary>
        public override void Write(double value) { targetLogger.Trace(CultureInfo.InvariantCulture, value); }

        public override void Write(float value) { targetLogger.Trace(CultureInfo.InvariantCulture, value); }

        public override void Write(int value) { targetLogger.Trace(CultureInfo.InvariantCulture, value); }

        public override void Write(long value) { targetLogger.Trace(CultureInfo.InvariantCulture, value); }

        public override void Write(object value) { targetLogger.Trace(CultureInfo.InvariantCulture, value); }

        public override void Write(string value) { targetLogger.Trace(CultureInfo.InvariantCulture, value); }

        /// <summary>
        /// The logger applies the format, filling {0} with arg0 using the invariant culture.
        /// </summary>
        public override void Write(string format, object arg0) { targetLogger.Trace(CultureInfo.InvariantCulture, format, arg0); }

        public override void Write(string format, object arg0, object arg1) { targetLogger.Trace(CultureInfo.InvariantCulture, format, arg0, arg1); }

        public override void Write(string format, object arg0, object arg1, object arg2) { targetLogger.Trace(CultureInfo.InvariantCulture, format, arg0, arg1, arg2); }

        public override void Write(string format, params object[] arg) { targetLogger.Trace(CultureInfo.InvariantCulture, format, arg); }

        public override void Write(uint value) { targetLogger.Trace(CultureInfo.InvariantCulture, value); }

        public override void Write(ulong value) { targetLogger.Trace(CultureInfo.InvariantCulture, value); }

        #endregion

        #region WriteLine implementation

        /// <summary>
        /// With no value, the newline itself is logged as the message text.
        /// </summary>
        public override void WriteLine() { targetLogger.Trace(CultureInfo.InvariantCulture, Environment.NewLine); }

        /// <summary>
        /// No newline is appended. Each call is already a separate event, so the event boundary
        /// marks the end of the line.
        /// </summary>
        public override void WriteLine(bool value) { targetLogger.Trace(CultureInfo.InvariantCulture, value); }

        public override void WriteLine(char value) { targetLogger.Trace(CultureInfo.InvariantCulture, value); }

        public override void WriteLine(char[] buffer) { targetLogger.Trace(CultureInfo.InvariantCulture, new string(buffer)); }

        public override void WriteLine(char[] buffer, int index, int count) { targetLogger.Trace(CultureInfo.InvariantCulture, new string(buffer, index, count)); }

        public override void WriteLine(decimal value) { targetLogger.Trace(CultureInfo.InvariantCulture, value); }

        public override void WriteLine(double value) { targetLogger.Trace(CultureInfo.InvariantCulture, value); }

        public override void WriteLine(float value) { targetLogger.Trace(CultureInfo.InvariantCulture, value); }

        public override void WriteLine(int value) { targetLogger.Trace(CultureInfo.InvariantCulture, value); }

        public override void WriteLine(long value) { targetLogger.Trace(CultureInfo.InvariantCulture, value); }

        public override void WriteLine(object value) { targetLogger.Trace(CultureInfo.InvariantCulture, value); }

        public override void WriteLine(string value) { targetLogger.Trace(CultureInfo.InvariantCulture, value); }

        public override void WriteLine(string format, object arg0) { targetLogger.Trace(CultureInfo.InvariantCulture, format, arg0); }

        public override void WriteLine(string format, object arg0, object arg1) { targetLogger.Trace(CultureInfo.InvariantCulture, format, arg0, arg1); }

        public override void WriteLine(string format, object arg0, object arg1, object arg2) { targetLogger.Trace(CultureInfo.InvariantCulture, format, arg0, arg1, arg2); }

        public override void WriteLine(string format, params object[] arg) { targetLogger.Trace(CultureInfo.InvariantCulture, format, arg); }

        public override void WriteLine(uint value) { targetLogger.Trace(CultureInfo.InvariantCulture, value); }

        public override void WriteLine(ulong value) { targetLogger.Trace(CultureInfo.InvariantCulture, value); }
        #endregion

        #region WriteAsync implementation

        /// <summary>
        /// Queues the write with Task.Run and returns that task. Calls that are not awaited can
        /// reach the logger out of order.
        /// </summary>
        public override Task WriteAsync(char value) { return Task.Run(() => targetLogger.Trace(CultureInfo.InvariantCulture, value)); }

        public override Task WriteAsync(char[] buffer, int index, int count) { return Task.Run(() => Write(buffer, index, count)); }

        public override Task WriteAsync(string value) { return Task.Run(() => Write(value)); }

        #endregion

        #region WriteLineAsync implementation

        /// <summary>
        /// Delegates to WriteLine(), so it also logs a bare newline.
        /// </summary>
        public override Task WriteLineAsync() { return Task.Run(() => WriteLine()); }

        public override Task WriteLineAsync(char value) { return Task.Run(() => WriteLine(value)); }

        public override Task WriteLineAsync(char[] buffer, int index, int count) { return Task.Run(() => WriteLine(buffer, index, count)); }

        public override Task WriteLineAsync(string value) { return Task.Run(() => WriteLine(value)); }
        #endregion
    }

}
