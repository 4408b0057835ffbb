/*
 * Trigger arguments that pair an existing InterfaceLink with a destination Instance and
 * InstanceInterface. All three are reference-typed data members and each is null until set.
 */
namespace JaldeMex.ProcessExpert.Application.Commands
{
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.Instantiation;
    using System.Runtime.Serialization;
    
    /// <summary>
    /// Peers match this type by this contract Namespace and Name.
    /// </summary>
    [DataContract(Namespace="JaldeMex.ProcessExpert.Application.Commands", Name="MoveLinkArgs")]
    public class MoveLinkArgs : CommandTriggerArgs
    {
        #region Attributes
        /// <summary>
        /// Destination pair. The interface is stored separately from the instance, and no check
        /// here ties the two together.
        /// </summary>
        private Instance _destinationinstance;
        private InstanceInterface _destinationinterface;
        /// <summary>
        /// Unlike CreateLinkArgs, there is no source pair. Only the link itself and the new
        /// destination are carried.
        /// </summary>
        private InterfaceLink _link;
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
            [DataMember(Name="Link")]
        public InterfaceLink Link
        {
            get { return this._link; }
            set { this._link = value; }
        }
        #endregion
    }
}
