/*
 * Defines a serializable static-target command whose only payload is a purpose string, exchanged
 * under the contract name and namespace given in its DataContract attribute.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Columns;
using JaldeMex.ProcessExpert.FoundationEssentials.Compare;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Execute;
using JaldeMex.ProcessExpert.FoundationEssentials.InstanceCreation;
using JaldeMex.ProcessExpert.FoundationEssentials.Repository;
using JaldeMex.ProcessExpert.FoundationEssentials.Security;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [DataContract(Name = "AcquireConfigurationFrameLock", Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public partial class AcquireConfigurationFrameLock : JaldeMex.ProcessExpert.FoundationEssentials.Commands.StaticTargetCommand
    {

        #region DataContract Members

        /// <summary>
        /// Specfies the lock requested for
        /// </summary>
        private string _purpose;

        /// <summary>
        /// Specifies the lock requested for
        /// </summary>
        [DataMember(Name = "Purpose")]
        public string Purpose
        {
            get { return _purpose; }
            set
            {
                // The setter stores the value as given and makes no check, so null or empty is
                // accepted and a receiver must handle a missing purpose.
                _purpose = value;
            }
        }
        #endregion

        /// <summary>
        /// Overrides the base hook with no work, so Purpose is left exactly as the sender set it.
        /// </summary>
        public override void Initialize()
        {
        }
    }
}
