/*
 * Sets the enforce-security flag on the engine's secured service handlers of one service type and
 * audits each change. A station engine updates every matching handler; any other engine updates
 * only the first. Handlers already at the requested value are skipped. Each change is locked,
 * recorded in a transaction and logged with its old and new values.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class UpdateSecuredServiceHandler : Command
    {
        [DataMember]
        public bool EnforceSecurity { get; set; }

        [DataMember]
        public IEngine Engine { get; set; }

        /// <summary>
        /// Compared with each handler's ServiceType to select the handlers to update.
        /// </summary>
        [DataMember]
        public string ServiceEntityType { get; set; }

        #region Command overloads

        public override void Handle()
        {
            List<ISecuredServiceHandler> securedServiceHandlers = Engine.ServiceHandlers.OfType<ISecuredServiceHandler>().ToList();
            if (securedServiceHandlers != null && securedServiceHandlers.Count > 0)
            {
                StationNode station = Engine as StationNode;
                List<ISecuredServiceHandler> taretSecuredServiceHandlers = new List<ISecuredServiceHandler>();

                if (station != null)
                {
                    taretSecuredServiceHandlers = securedServiceHandlers.Where(x => x.ServiceType == ServiceEntityType).ToList();
                }
                else
                {
                    // Only the first matching handler, if any, is taken; with no match the list
                    // stays empty.
                    taretSecuredServiceHandlers = securedServiceHandlers.Where(x => x.ServiceType == ServiceEntityType).Take(1).ToList();
                }

                foreach (ISecuredServiceHandler securedServiceHandler in taretSecuredServiceHandlers)
                {
                    ServiceHandler serviceHandler = securedServiceHandler as ServiceHandler;

                    if (EnforceSecurity != securedServiceHandler.EnforceSecurity)
                    {
                        // Station records are labelled with the handler's service type, others
                        // with the engine's entity type; in that case the engine must be a
                        // BaseEntity.
                        string serviceType = station != null ? securedServiceHandler.ServiceType : ((BaseEntity)Engine).EntityType;

                        using (TransactionRecord tr = new TransactionRecord("Update", serviceHandler.FullPath, string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Update", serviceType), serviceType, false))
                        {
                            // NewValue holds the bool's string form, "True" or "False".
                            ActionData data = new ActionData { NewValue = EnforceSecurity.ToString(), Entity = serviceHandler.Identifier, EntityType = serviceType };

                            // The lock is taken before the old value is read and the flag is
                            // changed.
                            serviceHandler.LockForModification(serviceHandler.Identifier, "editing the properties");

                            data.OldValue = securedServiceHandler.EnforceSecurity.ToString();
                            data.Attribute = "EnforceSecurity";

                            securedServiceHandler.EnforceSecurity = EnforceSecurity;

                            // Turning enforcement off also clears IsProtected; turning it on
                            // leaves IsProtected as it was.
                            if (!securedServiceHandler.EnforceSecurity)
                            {
                                securedServiceHandler.IsProtected = false;
                            }

                            // Example: requesting true on a handler at false gives OldValue
                            // "False", NewValue "True" and the message "Security Password is
                            // Enabled".
                            data.Message = string.Format(CultureInfo.InvariantCulture, "{0} is {1}", "Security Password", data.NewValue == "True" ? "Enabled" : "Disabled");

                            SvcExecutionContext.Current.AuditProvider.Record(data);

                            tr.Complete = true;
                        }
                    }
                }
            }
        }

        #endregion Command overloads
    }
}
