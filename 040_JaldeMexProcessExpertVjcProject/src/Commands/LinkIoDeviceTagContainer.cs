using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Project;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// The contract name must stay equal to the class name that peers expect for this command.
    /// </summary>
    [DataContract(
        Name = "LinkIoDeviceTagContainer", 
        Namespace="JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class LinkIoDeviceTagContainer : StaticTargetCommand
    {
        /// <summary>
        /// This defaults to null; the list may also be empty or repeat a device, since nothing here
        /// filters it.
        /// </summary>
        private List<IoDevice> _selecteddevices; 

        [DataMember(Name = "SelectedDevices")]
        public List<IoDevice> SelectedDevices
        {
            get { return _selecteddevices; }
            set { _selecteddevices = value; }
        }

        /// <summary>
        /// Executes this instance.
        /// </summary>
        /// <returns></returns>
        public override Result Execute()
        {
            throw new NotImplementedException("Not implemented");
        }

        /// <summary>
        /// Determines whether this instance can execute.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance can execute; otherwise, <c>false</c>.
        /// </returns>
        public override Boolean CanExecute()
        {
            throw new NotImplementedException("Not implemented");
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public override void Initialize()
        {
        }
    }
}
