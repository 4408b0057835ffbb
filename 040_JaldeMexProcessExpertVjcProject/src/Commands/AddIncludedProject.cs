using System;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Command object 
    /// </summary>
    [DataContract(Name = "AddIncludedProject", Namespace="JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class AddIncludedProject : StaticTargetCommand
    {
        /// <summary>
        /// The identifier and the path are independent members, and both default to null.
        /// </summary>
        private string _identifier;
        private string _filepath;

        [DataMember(Name = "Identifier")]
        public string Identifier
        {
            get { return _identifier; }
            set { _identifier = value; }
        }

        /// <summary>
        /// The key is "Filepath" with a lower-case p, matching AddUserFiles.
        /// </summary>
        [DataMember(Name = "Filepath")]
        public string Filepath
        {
            get { return _filepath; }
            set { _filepath = value; }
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
