/*
 * Declares a query on QueryInfo whose only input of its own is a tool slot identity string, null
 * until set.
 */
using System;

using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.FoundationEssentials.OperationContracts;

namespace JaldeMex.ProcessExpert.Project.Queries
{
    /// <summary>
    /// IsToolSlotReleased Query
    /// </summary>
    [DataContract(Name = "IsToolSlotReleased", Namespace = "JaldeMex.ProcessExpert.Project.Queries")]
    public class IsToolSlotReleased : QueryInfo
    {
        #region FEATUREIDEA: 1408035 - Read/Write Access Issue
        private string _toolslotidentity;

        /// <summary>
        /// The member is named toolSlotIdentity, in lower camel case, both in code and on the wire,
        /// so peers must match that exact casing or the value will not bind.
        /// </summary>
        [DataMember(Name = "toolSlotIdentity")]
        public string toolSlotIdentity
        {
            get { return _toolslotidentity; }
            set { _toolslotidentity = value; }
        }
        #endregion

        public override Result Execute()
        {
            throw new NotImplementedException("Not implemented");
        }
    }
}
