/*
 * Declares an abstract StaticTargetCommand that carries a project key and a container key as data
 * members named ProjectKey and ContainerKey, so both travel with the serialized command. The keys
 * are plain fields with no validation and no change notification. Each key stays zero when it is
 * never set or when a deserialized message omits it.
 */
using System;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Notification;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationUtils.Security;
using JaldeMex.ProcessExpert.FoundationUtils.Log;
using JaldeMex.ProcessExpert.FoundationUtils.Configuration;
using JaldeMex.ProcessExpert.FoundationEssentails;

namespace JaldeMex.ProcessExpert.Project.Commands
{
	[DataContract(Name = "CloseContainerRefinement", Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
	public abstract class CloseContainerRefinement : StaticTargetCommand
	{
        private long _projectkey;
        [DataMember(Name = "ProjectKey")]
        public long ProjectKey
        {
            get
            {
                return _projectkey;
            }
            set
            {
                // Any value is accepted, including zero or negative keys, and nothing here checks
                // that the project or container exists.
                this._projectkey = value;
            }
        }
        private long _containerkey;
        [DataMember(Name = "ContainerKey")]
        public long ContainerKey
        {
            get
            {
                return _containerkey;
            }
            set
            {
                this._containerkey = value;
            }
        }
		#region Service Command Execution
		public override Result Execute()
        {
            throw new NotImplementedException("Not implemented");
        }

        public override bool CanExecute()
        {
            throw new NotImplementedException("Not implemented");
        }

		/// <summary>
		/// Initialize has an empty body, so calling it leaves both keys as they were set.
		/// </summary>
		public override void Initialize()
		{

		}
		#endregion

	}

}
