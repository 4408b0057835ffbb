using System;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Simple logger interface, similar to the nlog interface.
    /// Should never have to be used directly (least of all to avoid exceptions - since that's what the log manager is for).
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// Minimal logger that mirrors the NLog calls; Log and LogException take the level
        /// explicitly.
        /// </summary>
        void Log(LogLevel level, string message, params object[] args);
        void Trace(IFormatProvider formatProvider, string message);
        void Trace(IFormatProvider formatProvider, string message, params object[] args);
        void Trace(string message, params object[] args);
        void LogException(LogLevel level, string message, Exception exception);
        void ErrorException(string message, Exception exception);
        void Warn(IFormatProvider formatProvider, string message);
        void Info(string message);
    }
}
