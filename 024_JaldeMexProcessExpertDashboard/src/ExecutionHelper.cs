/*
 * Collects the active client sessions, summarises them as text, and resolves the log directory
 * from configuration. GetActiveSessionDetails chooses its source by service state. When the
 * service is stopped or its status can't be read, it walks PlatformServiceHub's session manager.
 * Otherwise it takes the list from DataExchangeHandler. IsAnyClientConnected builds on that list,
 * and GetLogPath reads the nlog logPath variable and expands it to a full path.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using NLog;
using JaldeMex.ProcessExpert.Dashboard.DataExchangeManager;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationServices;
using JaldeMex.ProcessExpert.FoundationUtils.Configuration;

namespace JaldeMex.ProcessExpert.Dashboard
{
    public static class ExecutionHelper
    {
        public static List<ClientSessionInfo> GetActiveSessionDetails()
        {
            List<ClientSessionInfo> allSessions = new List<ClientSessionInfo>();

            ExecuteCodeBasedOnServiceRun.ExecuteOneOrAnother(() =>
            {
                    foreach (IClientSession session in PlatformServiceHub.Instance.SessionManager.ActiveSessions)
                    {
                        // Copies only the host, client type, user display name, login id and
                        // connection flag from each live session.
                        ClientSessionInfo item = new ClientSessionInfo
                        {
                            ClientHostName = session.ClientHostName,
                            ClientType = session.ClientType,
                            DisplayName = session.User.DisplayName,
                            LoginId = session.User.LoginId,
                            IsClientConnected = session.IsClientConnected
                        };
                        allSessions.Add(item);
                    }
            },
            () =>
            {
                // Replaces the local list outright, so the returned object is the one
                // GetClientSessionInfo produced.
                allSessions = DataExchangeHandler.GetClientSessionInfo();
            });
            return allSessions;
        }

        /// <summary>
        /// Returns true when more than one session exists, because the console session is assumed
        /// always present. Example: one console session plus one other client on host A with login
        /// b gives a count of 2, so activeUsers becomes "\nMachine Name: A User: b\n". With zero or
        /// one session it returns false and leaves activeUsers unchanged.
        /// </summary>
        public static bool IsAnyClientConnected(ref string activeUsers)
        {
            List<ClientSessionInfo> allSessions = GetActiveSessionDetails();

            string machineName = string.Empty;
            string loginID = string.Empty;
            int sessionCount = allSessions.Count;

            StringBuilder msg3= new StringBuilder();
            msg3.Append("\n");

            //console is always part of the session
            if ( sessionCount > 1 )
            {
                foreach (ClientSessionInfo session in allSessions)
                {
                    // Console sessions are left out of the listing, even though they counted
                    // toward the threshold above.
                    if (session.ClientType != ClientType.Console)
                    {
                        machineName = session.ClientHostName;
                        loginID = session.LoginId;
                        // Formatting uses the current culture, so the text follows the caller's
                        // locale.
                        string output = string.Format(CultureInfo.CurrentCulture, "Machine Name: {0} User: {1}", machineName, loginID);
                        msg3.Append(output);
                        msg3.Append("\n");
                    }
                }
                activeUsers = msg3.ToString();
                return true;
            }
            else
                return false;
        }


        public static string GetLogPath()
        {
            ConfigurationFile configurationFile = new ConfigurationFile();
            string logPath = configurationFile.GetAttributeValue("nlog/variable[@name='logPath']", "value");
            // GetFullPath resolves a relative evaluated value against the process's current
            // directory.
            string path = (System.IO.Path.GetFullPath(configurationFile.Evaluate(logPath)));
            return  path;
        }
    }
}
