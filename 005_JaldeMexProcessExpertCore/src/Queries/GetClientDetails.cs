/*
 * Lists the users currently connected to the service. It walks the session manager's active
 * sessions and keeps only connected, non-service clients other than the internal session login.
 * For each kept session it copies the login, client type name and host name into a list, which it
 * returns with success set.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Core.Queries
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Queries")]
    public class GetClientDetails : QueryInfo
    {
        /// <summary>
        /// Executes current query.
        /// </summary>
        /// <returns>Result containing enumeration of client details.</returns>
        public override Result Execute()
        {
            var connectedClientDetails = new List<ConnectedClientDetails>();
            foreach (IClientSession clientSession in SvcExecutionContext.Current.ServiceHub.SessionManager.ActiveSessions)
            {
                // A session is kept only if all three checks hold: its type is not Service, its
                // client is connected, and its login is not exactly "InternalSession", compared
                // ordinally and case-sensitively.
                if (clientSession.ClientType != ClientType.Service && clientSession.IsClientConnected && !string.Equals(clientSession.User.LoginId, "InternalSession"))
                {
                    var connectedClientDetail = new ConnectedClientDetails
                    {
                        User = clientSession.User.LoginId,
                        ConnectedClientType = clientSession.ClientType.ToString(),
                        MachineName = clientSession.ClientHostName
                    };

                    connectedClientDetails.Add(connectedClientDetail);
                }
            }

            // An empty list, not null, is returned when no session qualifies.
            return new ResultObject<System.Collections.Generic.IList<ConnectedClientDetails>>
            {
                IsSuccess = true,
                Result = connectedClientDetails
            };
        }
    }
}
