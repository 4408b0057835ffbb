using System;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Project;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// The contract name must match what peers send for this command.
    /// </summary>
    [DataContract(
        Name = "ValidateContainerName", 
        Namespace="JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class ValidateContainerName : StaticTargetCommand
    {
        /// <summary>
        /// This defaults to null, and no validation happens in this type itself.
        /// </summary>
        private String _containername; 

        [DataMember(Name = "ContainerName")]
        public String ContainerName
        {
            get { return _containername; }
            set { _containername = value; }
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
