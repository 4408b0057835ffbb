/*
 * Trigger arguments describing two endpoints, each made of an Instance plus an InstanceInterface,
 * split into a source pair and a destination pair. All four are reference-typed data members and
 * each is null until assigned.
 */
namespace JaldeMex.ProcessExpert.Application.Commands
{
    using JaldeMex.ProcessExpert.Instantiation;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    
    /// <summary>
    /// Peers match this type by this contract Namespace and Name.
    /// </summary>
    [DataContract(Namespace="JaldeMex.ProcessExpert.Application.Commands", Name="CreateLinkArgs")]
    public class CreateLinkArgs : CommandTriggerArgs
    {
        #region Attributes
        /// <summary>
        /// Destination pair. The instance and its interface are stored as separate references, and
        /// nothing in this class checks that the interface belongs to that instance.
        /// </summary>
        private Instance _destinationinstance;
        private InstanceInterface _destinationinterface;
        /// <summary>
        /// Source pair, laid out the same way as the destination pair and equally unchecked against
        /// each other.
        /// </summary>
        private Instance _sourceinstance;
        private InstanceInterface _sourceinterface;
        #endregion
    
        #region Properties
            [DataMember(Name="DestinationInstance")]
        public Instance DestinationInstance
        {
            get { return this._destinationinstance; }
            set { this._destinationinstance = value; }
        }
            [DataMember(Name="DestinationInterface")]
        public InstanceInterface DestinationInterface
        {
            get { return this._destinationinterface; }
            set { this._destinationinterface = value; }
        }
            [DataMember(Name="SourceInstance")]
        public Instance SourceInstance
        {
            get { return this._sourceinstance; }
            set { this._sourceinstance = value; }
        }
            [DataMember(Name="SourceInterface")]
        public InstanceInterface SourceInterface
        {
            get { return this._sourceinterface; }
            set { this._sourceinterface = value; }
        }
        #endregion
    }
}
