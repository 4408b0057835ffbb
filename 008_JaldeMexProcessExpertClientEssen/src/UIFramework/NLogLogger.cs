namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Implements <see cref="ILogger"/> by delegating to the NLog <see cref="NLog.Logger"/>.
    /// </summary>
    internal class NLogLogger : ILogger
    {
        #region Private Fields

        private readonly NLog.Logger logger;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="NLogLogger"/> class.
        /// </summary>
        /// <param name="logger">
        /// NLog logger used to log messages from the application.
        /// </param>
        public NLogLogger(NLog.Logger logger)
        {
            this.logger = logger;
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// Interface for writing to the log.
        /// </summary>
        /// <param name="level"> Will the the write to log for the trace. </param>
        /// <param name="message"> Message for the log. </param>
        /// <param name="args"> Message arguments. </param>
        public void Log(LogLevel level, string message, params object[] args)
        {
            this.logger.Log(this.GetNLogLevel(level), message, args);
        }

        /// <summary>
        /// Interface for writing to the log.
        /// </summary>
        /// <param name="formatProvider">Will the type reporting the trace.</param>
        /// <param name="message"> Message for the log. </param>
        [SuppressMessage("Microsoft.Design", "CA1305:Specify IFormatProvider", Justification = "Supression is OK here. FormatProvider is passed as an argument.")]
        public void Trace(IFormatProvider formatProvider, string message)
        {
            this.logger.Trace(formatProvider, message);
        }

        /// <summary>
        /// Interface for writing to the log.
        /// </summary>
        /// <param name="formatProvider"> Will the the type reporting the trace. </param>
        /// <param name="message"> Message for the log. </param>
        /// <param name="args"> Message arguments. </param>
        public void Trace(IFormatProvider formatProvider, string message, params object[] args)
        {
            this.logger.Trace(formatProvider, message, args);
        }

        /// <summary>
        /// Interface for writing to the log.
        /// </summary>
        /// <param name="message"> Message for the log. </param>
        /// <param name="args"> Message arguments. </param>
        public void Trace(string message, params object[] args)
        {
            this.logger.Trace(message, args);
        }

        /// <summary>
        /// Interface for writing to the log.
        /// </summary>
        /// <param name="level"> Will the the write to log for the trace. </param>
        /// <param name="message"> Message for the log. </param>
        /// <param name="exception">The exception.</param>
        public void LogException(LogLevel level, string message, Exception exception)
        {
            this.logger.LogException(this.GetNLogLevel(level), message, exception);
        }

        /// <summary>
        /// Log the trace exception.
        /// </summary>
        /// <param name="message">The message to log.</param>
        /// <param name="exception">The exception to log.</param>
        public void ErrorException(string message, Exception exception)
        {
            this.logger.ErrorException(message, exception);
        }

        /// <summary>
        /// Interface for writing to the log.
        /// </summary>
        /// <param name="formatProvider"> Will the the type reporting the trace. </param>
        /// <param name="message"> Message for the log. </param>
        public void Warn(IFormatProvider formatProvider, string message)
        {
            this.logger.Warn(formatProvider, message);
        }

        /// <summary>
        /// Interface for writing to the log.
        /// </summary>
        /// <param name="message"> Message for the log. </param>
        public void Info(string message)
        {
            this.logger.Info(message);
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Maps the application's log levels to NLog levels; any unknown value is logged as Trace,
        /// so no message is dropped.
        /// </summary>
        private NLog.LogLevel GetNLogLevel(LogLevel level)
        {
            switch (level)
            {
                case LogLevel.Debug:
                    return NLog.LogLevel.Debug;
                case LogLevel.Trace:
                    return NLog.LogLevel.Trace;
                case LogLevel.Info:
                    return NLog.LogLevel.Info;
                case LogLevel.Warn:
                    return NLog.LogLevel.Warn;
                case LogLevel.Error:
                    return NLog.LogLevel.Error;
                case LogLevel.Fatal:
                    return NLog.LogLevel.Fatal;
                default:
                    return NLog.LogLevel.Trace;
            }
        }

        #endregion Private Methods
    }
}
