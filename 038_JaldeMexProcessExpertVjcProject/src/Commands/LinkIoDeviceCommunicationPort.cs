using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Vjc.Project.Interfaces;
using JaldeMex.ProcessExpert.Core;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Link device port command
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class LinkIoDeviceCommunicationPort : StaticTargetCommand
    {
        /// <summary>
        /// Gets or sets the selected devices.
        /// </summary>
        /// <value>
        /// The selected devices.
        /// </value>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        [DataMember]
        public IList<IoDevice> SelectedDevices { get; set; }

        /// <summary>
        /// Execute the command if can execute return value is true
        /// </summary>
        /// <returns>
        /// Returns the result of the command
        /// </returns>
        public override Result Execute()
        {
            Result result = new Result();
            // A direct cast is used, so a target that is not a CommunicationPort throws
            // InvalidCastException here.
            CommunicationPort port = (CommunicationPort)this.Target;
            // The selected devices are attached to this port; a null or empty list is passed on to
            // AttachIoDevices unchanged.
            port.AttachIoDevices(this.SelectedDevices);

            // The default Result is returned whatever the attach did; only an exception signals
            // failure.
            return result;
        }

        /// <summary>
        /// To determine if command is valid for execution 
        /// </summary>
        /// <returns>
        /// Returns true value if command is valid for execution 
        /// </returns>
        public override bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// Initializes the command.
        /// </summary>
        public override void Initialize()
        {
            IsEnabled = true;
        }
    }
}
