/*
 * Defines a FeedbackReply that adds a single IsPathAvailable flag, serialized under that element
 * name in the feedbacks namespace.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Compare;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Execute;
using JaldeMex.ProcessExpert.FoundationEssentials.InstanceCreation;
using JaldeMex.ProcessExpert.FoundationEssentials.Security;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.Core.Security;

namespace JaldeMex.ProcessExpert.Topology.Source.Commands.Feedbacks
{
    /// <summary>
    /// Feedback reply to get the user operation details.
    /// </summary>
    [DataContract(Name="ExportTopologyCsvFeedbackReply", Namespace="JaldeMex.ProcessExpert.Topology.Source.Commands.Feedbacks")]
    public partial class ExportTopologyCsvFeedbackReply : JaldeMex.ProcessExpert.FoundationEssentials.DataContracts.FeedbackReply
    {
        #region DataContracts Members

        /// <summary>
        /// False by default, which is also the value a receiver sees when the element is omitted,
        /// so an unset flag reads as no path being available.
        /// </summary>
        private bool _ispathavailable;

        [DataMember(Name = "IsPathAvailable")]
        public bool IsPathAvailable
        {
            get { return _ispathavailable; }
            set
            {
                // Stores the flag with no side effect or notification.
                _ispathavailable = value;
            }
        }

        #endregion DataContracts Members
    }
}
