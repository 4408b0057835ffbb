namespace JaldeMex.ProcessExpert.FoundationUtils
{
    /// <summary>
    /// Class holding string and numeric constants.
    /// </summary>
    public static class GlobalConstants
    {
        /// <summary>
        /// Global category in object tree
        /// </summary>
        public const string Global = "Global";

        /// <summary>
        /// System category in object tree
        /// </summary>
        public const string System = "System";
        
        /// <summary>
        /// Systems category in object tree
        /// </summary>
        public const string Systems = "Systems";

        /// <summary>
        /// Configuration key under root location in registry.
        /// </summary>
        private static string configurationKey = @"SOFTWARE\JaldeMex\Common";

        /// <summary>
        /// Shared folder location in object tree
        /// </summary>
        public const string Folder = "Folder";

        /// <summary>
        /// Maximum client connections the server can accept at a time.
        /// </summary>
        public const string MaxConnectionParameter = "maxconn";

        /// <summary>
        /// Invalid session fault reason.
        /// </summary>
        public const string InvalidSessionFaultReason = "InvalidSession";

        /// <summary>
        /// Invalid session fault code.
        /// </summary>
        public const string InvalidSessionFaultCode = "Session";

        /// <summary>
        /// Fault reason if data access is suspended.
        /// </summary>
        public const string DataAccessSuspendedFaultReason = "DataAccessSuspended";

        /// <summary>
        /// Fault code if data access is suspended.
        /// </summary>
        public const string DataAccessSuspendedFaultCode = "DataAccessControl";

        /// <summary>
        /// Code for server internal error.
        /// </summary>
        public const string ServerInternalFaultCode = "InternalError";

        /// <summary>
        /// Gets the client configuration key in root location of registry.
        /// </summary>
        public static string ConfigurationKey
        {
            // This is read-only from outside. The backing field is a static string rather than a
            // const, so its value is read at run time and not copied into calling assemblies.
            get
            {
                // This is a registry subkey path relative to a root hive, with backslash
                // separators as the registry expects.
                return configurationKey;
            }
        }

        /// <summary>
        /// Active root key in client configuration.
        /// </summary>
        public const string ActiveRootKey = "ActiveRoot";

        /// <summary>
        /// Certificate subject name key, which will be used for proxy subject name authentication
        /// </summary>
        public const string CertificateSubjectName = "certificateSubjectName";

        /// <summary>
        /// Security configuration tag
        /// </summary>
        public const string Security = "security";

        /// <summary>
        /// certificate poll interval value
        /// </summary>
        public const string CertificatePollInterval = "pollingInterval";

        /// <summary>
        /// Authentication settings tag
        /// </summary>
        public const string Authentication = "authentication";

        /// <summary>
        /// Authentication type key in authentication configuration
        /// </summary>
        public const string AuthenticationType = "authenticationType";

        /// <summary>
        /// Domain name for proxy authentication
        /// </summary>
        public const string DomainName = "domainName";

        /// <summary>
        /// Domain URL
        /// </summary>
        public const string Domain = "Domain";

        /// <summary>
        /// Root certificate serial number key
        /// </summary>
        public const string RootCertificateSerialNumber = "RootCertificateSerialNumber";
        
        /// <summary>
        /// System server configuration.
        /// </summary>
        public const string SystemServer = "SystemServer";

        /// <summary>
        /// Full stop character.
        /// </summary>
        public const char DotSeperator = '.';

        /// <summary>
        /// VM name.
        /// </summary>
        public const string VMName = "VM";

        /// <summary>
        /// Default registry path where common components store their configuration details
        /// </summary>
        public const string DefaultRegistryPath = @"ECOSTRUXURE HybridDCS";

        /// <summary>
        /// Exception message if free connection is not available because of one of the following reasons.
        /// </summary>
        public const string NoFreeSlotException = "There is no free slot available because of one of the following reasons:\n{0}";

        /// <summary>
        /// Config file audit trail key
        /// </summary>
        public const string AuditTrail = "auditTrail";

        /// <summary>
        /// Path to syslog certificate key
        /// </summary>
        public const string SyslogCertificateFilePath = "SyslogCertificateFilePath";

        /// <summary>
        /// Syslog server certificate subject name key
        /// </summary>
        public const string SyslogServerCertificateSubjectName = "SyslogServerCertificateSubjectName";

        /// <summary>
        /// Syslog certificate subject name key
        /// </summary>
        public const string SyslogCertificateSubjectName = "SyslogCertificateSubjectName";

        /// <summary>
        /// Enable audit trail key
        /// </summary>
        public const string EnableAuditTrail = "enabled";

        /// <summary>
        /// Address of Syslog server
        /// </summary>
        public const string SyslogServerAddress = "syslogServerAddress";

        /// <summary>
        /// Port of syslog server
        /// </summary>
        public const string SyslogServerPort = "syslogServerPort";

        /// <summary>
        /// Key to determine whether to enable or disable audit trail security
        /// </summary>
        public const string EnableAuditTrailSecurity = "securityEnabled";

        /// <summary>
        /// Number of audit events a single connection will retry
        /// </summary>
        public const string RetryCount = "RetryCount";

        /// <summary>
        /// Retry interval between consecutive TLS connection attempts in minutes
        /// </summary>
        public const string SyslogRetryInterval = "syslogRetryInterval";

        /// <summary>
        /// Secure Content tag in config file
        /// </summary>
        public const string SecureContent = "secureContent";

        /// <summary>
        /// Project category of the notifications and audit records.
        /// </summary>
        public const string Project = "Project";

        /// <summary>
        /// Export operation.
        /// </summary>
        public const string Export = "Export";

        /// <summary>
        /// Generate operation.
        /// </summary>
        public const string Generate = "Generate";

        /// <summary>
        /// Regenerate operation.
        /// </summary>
        public const string ReGenerate = "Regenerate";

        /// <summary>
        /// Relink operation.
        /// </summary>
        public const string Relink = "Relink";

        /// <summary>
        /// Reassign operation.
        /// </summary>
        public const string Reassign = "Reassign";

        /// <summary>
        /// Delete operation.
        /// </summary>
        public const string Delete = "Delete";

        /// <summary>
        /// Facet entity name.
        /// </summary>
        public const string Facet = "Facet";

        /// <summary>
        /// Entity name of an operation on several entities.
        /// </summary>
        public const string MultipleEntities = "Multiple Entities";
    }
}
