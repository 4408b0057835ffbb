using System;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Custom type for updating work on Page in Vjc.Project kernel.
    /// </summary>
    [DataContract(Name = "UpdatePageRefinement", Namespace="JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class UpdatePageRefinement : StaticTargetCommand
    {
        /// <summary>
        /// Both keys default to 0 when they are not sent, so 0 cannot be told apart from "not set".
        /// </summary>
        private Int64 _projectkey;
        private Int64 _containerkey;

        /// <summary>
        /// The key names "ProjectKey" and "ContainerKey" form part of the serialized contract.
        /// </summary>
        [DataMember(Name = "ProjectKey")]
        public Int64 ProjectKey
        {
            get { return _projectkey; }
            set { _projectkey = value; }
        }

        [DataMember(Name = "ContainerKey")]
        public Int64 ContainerKey
        {
            get { return _containerkey; }
            set { _containerkey = value; }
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
