namespace JaldeMex.ProcessExpert.Dashboard.DataExchangeManager
{
    using System;
    using System.Collections.Generic;
    using FoundationEssentials;
    using FoundationEssentials.DataContracts;
    using FoundationEssentials.KernelCommands;
    using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
    using JaldeMex.ProcessExpert.FoundationUtils.Source.Extensibility.AboutDataAccess;
    using JaldeMex.ProcessExpert.Source.FoundationEssentials;

    /// <summary>
    /// The Data exchange Handler
    /// </summary>
    internal static class DataExchangeHandler
    {
        /// <summary>
        /// The client
        /// </summary>
        private static DataExchangeClient client;

        #region Properties
        /// <summary>
        /// Action to be performed when the state of the server changes
        /// </summary>
        public static Action<ServerStatus,string> ServerStateChanged { get; set; }

        /// <summary>
        /// Action to be performed when the platform is busy
        /// </summary>
        public static Action<TerminalUserRoles> SetBusyExecuted { get; set; }

        /// <summary>
        /// Gets or sets the state of the server.
        /// </summary>
        /// <value>The state of the server.</value>
        public static ServerStatus ServerState { get; set; }

        /// <summary>
        /// Gets or sets the maintenance user.
        /// </summary>
        /// <value>The maintenance user.</value>
        public static TerminalUserRoles MaintenanceUser { get; set; }
        #endregion

        /// <summary>
        /// Initializes the data exchange.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="writer">The writer.</param>
        /// <param name="port">The port number</param>
        public static void InitializeDataExchange(IReader reader, IWriter writer, int port)
        {
            // Replaces any earlier client without disposing it; the constructor blocks while
            // connecting and can throw.
            client = new DataExchangeClient(reader, writer, port);
            client.OnStateChanged += OnServerStateChanged;
            client.OnSetBusyExecuted += OnSetBusyExecuted;
        }

        /// <summary>
        /// Closes the TCP client connection
        /// </summary>
        public static void CloseTcpClientConnection()
        {
            // Throws NullReferenceException if InitializeDataExchange was never called; every
            // other member here except SetLoggedInUser has the same precondition.
            client.CloseTcpConnection();
            client.Dispose();
        }

        /// <summary>
        /// Called when [set busy executed].
        /// </summary>
        /// <param name="role">The role.</param>
        private static void OnSetBusyExecuted(TerminalUserRoles role)
        {
            SetBusyExecuted?.Invoke(role);
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="args">The arguments.</param>
        /// <returns>True if the command is executed successfully.</returns>
        public static bool ExecuteCommand(params string[] args)
        {
            return client.ExecuteCommand(args);
        }

        /// <summary>
        /// Executes the blocking command.
        /// </summary>
        /// <param name="args">The arguments.</param>
        /// <returns>True if the blocking command is executed successfully.</returns>
        public static bool ExecuteBlockingCommand(string[] args)
        {
            return client.ExecuteBlockingCommand(args);
        }

        /// <summary>
        /// Requests the completion.
        /// </summary>
        /// <param name="args">The arguments.</param>
        /// <returns>The completion of the command</returns>
        public static string RequestCompletion(string[] args)
        {
            return client.RequestCompletion(args);
        }

        /// <summary>
        /// Sets the maintenance user.
        /// </summary>
        /// <param name="role">The role</param>
        internal static void SetMaintenanceUser(TerminalUserRoles role)
        {
            client.AddExchangeTransfer(DataExchange.ExchangeType.SetMaintenanceUser, role);
        }

        /// <summary>
        /// Gets the maintenance user.
        /// </summary>
        /// <returns>The maintenance user</returns>
        internal static TerminalUserRoles GetMaintenanceUser()
        {
            // Also caches the reply in MaintenanceUser; this call blocks until the server answers.
            MaintenanceUser = client.GetMaintenanceUser();
            return MaintenanceUser;
        }

        /// <summary>
        /// Sets the logged in user.
        /// </summary>
        /// <param name="user">The user</param>
        internal static void SetLoggedInUser(IUser user)
        {
            if (user != null)
            {
                // Null-conditional, so unlike the other members this one does nothing before
                // initialization instead of throwing.
                client?.AddExchangeTransfer(DataExchange.ExchangeType.LastAuthenticateUser, user);
            }
        }

        /// <summary>
        /// Called when the [server state changes].
        /// </summary>
        /// <param name="serverState">State of the server.</param>
        /// <param name="message">The message</param>
        private static void OnServerStateChanged(object serverState, string message)
        {
            // Called on the client's reading thread, so ServerStateChanged subscribers run off the
            // UI thread.
            ServerState = (ServerStatus)serverState;
            ServerStateChanged?.Invoke(ServerState, message);
        }

        /// <summary>
        /// Checks the server status.
        /// </summary>
        public static void CheckServerStatus()
        {
            client.CheckServerStatus();
        }

        /// <summary>
        /// Gets the platform service hub server start count
        /// </summary>
        /// <returns>The server start count as a long</returns>
        public static long GetPlatformServiceHubServerStartCount()
        {
            return client.GetPlatformServiceHubServerStartCount();
        }

        /// <summary>
        /// Gets the application license data.
        /// </summary>
        /// <returns>The Application License Data object containing the application license data.</returns>
        public static ApplicationLicenseData GetApplicationLicenseData()
        {
            return client.GetApplicationLicenseData();
        }

        /// <summary>
        /// Gets the current capacity details of Supported taxonomy types.
        /// </summary>
        /// <returns>List of <see cref="SystemInstanceCountDetails"/>s </returns>
        public static List<SystemInstanceCountDetails> GetSystemInstanceCountDetails()
        {
            return client.GetSystemInstanceCountDetails();
        }

        /// <summary>
        /// Gets the AutoBackup details.
        /// </summary>
        /// <returns>AutoBackupDetails object</returns>
        public static AutoBackupDetails GetAutoBackupDetails()
        {
            return client.GetAutoBackupDetails();
        }

        /// <summary>
        /// Updates the PE System backup schedule.
        /// </summary>
        /// <param name="scheduleWrapper">The back up schedule wrapper.</param>
        /// <param name="peSystemWrapper">Pe System to which schedule is applied.</param>
        /// <param name="isNew">Is new boolean.</param>
        /// <returns>Apply status message.</returns>
        public static string UpdateBackupSchedule(BackupScheduleWrapper scheduleWrapper, PeSystemWrapper peSystemWrapper, bool isNew)
        {
            return client.UpdateBackupSchedule(scheduleWrapper, peSystemWrapper, isNew);
        }

        /// <summary>
        /// Gets the client session information.
        /// </summary>
        /// <returns>The client information</returns>
        public static List<ClientSessionInfo> GetClientSessionInfo()
        {
            return client.GetClientSessionInfo();
        }

        /// <summary>
        /// Triggers the authenticate for client.
        /// </summary>
        /// <param name="status">Authentication trigger status</param>
        public static void TriggerAuthenticateForClient(string status)
        {
            client.TriggerAuthenticateForClient(status);
        }

        /// <summary>
        /// Set the visibility state by target by name and flag value.
        /// </summary>
        /// <param name="targetName">target name</param>
        /// <param name="isVisible">visible status</param>
        public static void SetUserInfoState(string targetName, bool isVisible)
        {
            client.SetUserInfoState(targetName,isVisible);
        }

        /// <summary>
        /// Set the Maintenance mode state by target by name and flag value to share with server for further reference.
        /// </summary>
        /// <param name="targetName">target name</param>
        /// <param name="isVisible">visible status</param>
        public static void SetMaintenanceModeState(string targetName, bool isVisible)
        {
            client.SetMaintenanceModeState(targetName, isVisible);
        }
    }
}
