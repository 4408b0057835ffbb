using System;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Command object 
    /// </summary>
    [DataContract(Name = "GetCitectActiveProjectCommand", Namespace="JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class GetCitectActiveProjectCommand : StaticTargetCommand
    {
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
