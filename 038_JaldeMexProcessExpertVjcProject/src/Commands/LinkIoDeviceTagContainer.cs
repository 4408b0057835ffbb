using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Vjc.Project.Interfaces;
using JaldeMex.ProcessExpert.Core;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Link device tag container command
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class LinkIoDeviceTagContainer : StaticTargetCommand
    {
        /// <summary>
        /// Gets or sets the selected devices.
        /// </summary>
        /// <value>
        /// The selected devices.
        /// </value>
        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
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
            var lT = (TagContainer)this.Target;
            // The container is locked before it is changed so that concurrent edits are blocked;
            // the true flag is passed through to LockForModification.
            lT.LockForModification(lT.Identifier, string.Format(CultureInfo.InvariantCulture, "editing the properties"), true);
            // Devices are attached only after the lock has been taken; reversing these steps would
            // let another session edit the container part way through.
            lT.AttachIoDevices(this.SelectedDevices);
            // Success is not set here; the caller gets a default Result and only an exception
            // reports failure.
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
