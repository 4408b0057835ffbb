using System;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Project;

namespace JaldeMex.ProcessExpert.Vjc.Project.Source.Commands
{
    /// <summary>
    /// This namespace differs from the other commands ("Source.Commands"), and peers must use this
    /// exact string.
    /// </summary>
    [DataContract(
        Name = "UpdateAssociatedControlProject", 
        Namespace = "JaldeMex.ProcessExpert.Vjc.Project.Source.Commands")]
    public class UpdateAssociatedControlProject : StaticTargetCommand
    {
        /// <summary>
        /// This defaults to null when the sender omits it.
        /// </summary>
        private JaldeMex.ProcessExpert.Project.Project _controlproject;

        [DataMember(Name = "ControlProject")]
        public JaldeMex.ProcessExpert.Project.Project ControlProject
        {
            get { return _controlproject; }
            set { _controlproject = value; }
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
