namespace JaldeMex.ProcessExpert.FoundationUtils
{
    using global::NLog;

    /// <summary>
    /// Provider class for lazy loading loggers.
    /// </summary>
    public static class Loggers
    {
        /// <summary>
        /// Server logger name
        /// </summary>
        public const string ServerLoggerName = "Server";

        /// <summary>
        /// Infrastructure logger name
        /// </summary>
        public const string InfrastructureLoggerName = "Infrastructure";

        /// <summary>
        /// Client logger name
        /// </summary>
        public const string ClientLoggerName = "Client";

        /// <summary>
        /// Notification logger name
        /// </summary>
        public const string NotificationLoggerName = "Notifications";

        /// <summary>
        /// Object Store logger name
        /// </summary>
        public const string ObjectStoreLoggerName = "ObjectStore";

        /// <summary>
        /// Data Access logger name
        /// </summary>
        public const string DataAccessLoggerName = "DataAccess";

        /// <summary>
        /// Communication logger name
        /// </summary>
        public const string CommunicationLoggerName = "Communication";
        
        /// <summary>
        /// AuditTrail logger name
        /// </summary>
        public const string AuditTrailLoggerName = "AuditTrail";

        /// <summary>
        /// AuditTrailFailure logger name
        /// </summary>
        public const string AuditTrailFailureLoggerName = "AuditTrailFailure";

        /// <summary>
        /// These are cached per name on first use. Without a lock, two threads racing may each
        /// fetch a logger, and both results are the same NLog logger for that name.
        /// </summary>
        private static Logger serverLogger;
        private static Logger infrastructureLogger;
        private static Logger clientLogger;
        private static Logger objectStoreLogger;
        private static Logger dataAccessLogger;
        private static Logger notificationLogger;
        private static Logger communicationLogger;
        private static Logger auditTrailLogger;
        private static Logger auditTrailFailureLogger;

        /// <summary>
        /// Gets an instance of Server logger.
        /// </summary>
        public static Logger Server
        {
            get
            {
                // The first access creates the logger and later calls reuse it. The same pattern
                // is used in every property below.
                return serverLogger ?? (serverLogger = LogManager.GetLogger(ServerLoggerName));
            }
        }

        /// <summary>
        /// Gets an instance of Infrastructure logger.
        /// </summary>
        public static Logger Infrastructure
        {
            get
            {
                return infrastructureLogger ?? (infrastructureLogger = LogManager.GetLogger(InfrastructureLoggerName));
            }
        }

        /// <summary>
        /// Gets an instance of Client logger.
        /// </summary>
        public static Logger Client
        {
            get
            {
                return clientLogger ?? (clientLogger = LogManager.GetLogger(ClientLoggerName));
            }
        }

        /// <summary>
        /// Gets an instance of Notifications logger.
        /// </summary>
        public static Logger Notifications
        {
            get
            {
                return notificationLogger ?? (notificationLogger = LogManager.GetLogger(NotificationLoggerName));
            }
        }

        /// <summary>
        /// Gets an instance of Object Store logger.
        /// </summary>
        public static Logger ObjectStore
        {
            get
            {
                return objectStoreLogger ?? (objectStoreLogger = LogManager.GetLogger(ObjectStoreLoggerName));
            }
        }

        /// <summary>
        /// Gets an instance of Data Access logger.
        /// </summary>
        public static Logger DataAccess
        {
            get
            {
                return dataAccessLogger ?? (dataAccessLogger = LogManager.GetLogger(DataAccessLoggerName));
            }
        }

        /// <summary>
        /// Gets an instance of Communication logger.
        /// </summary>
        public static Logger Communication
        {
            get
            {
                return communicationLogger ?? (communicationLogger = LogManager.GetLogger(CommunicationLoggerName));
            }
        }

        /// <summary>
        /// Gets an instance of audit trail logger.
        /// </summary>
        public static Logger AuditTrail
        {
            get
            {
                return auditTrailLogger ?? (auditTrailLogger = LogManager.GetLogger(AuditTrailLoggerName));
            }
        }

        /// <summary>
        /// Gets an instance of audit trail failure logger.
        /// </summary>
        public static Logger AuditTrailFailure
        {
            get
            {
                return auditTrailFailureLogger ?? (auditTrailFailureLogger = LogManager.GetLogger(AuditTrailFailureLoggerName));
            }
        }
    }
}
