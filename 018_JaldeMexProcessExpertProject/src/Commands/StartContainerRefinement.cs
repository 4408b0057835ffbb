/*
 * Declares an abstract StaticTargetCommand that carries ProjectKey and ContainerKey as serialized
 * data members. Neither key is validated or change-notified, and each keeps the default of zero
 * when it is unset or absent from a deserialized message. Being abstract, the class is only used
 * through derived types.
 */
using System;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.Commands;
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
	[DataContract(Name = "StartContainerRefinement", Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
	public abstract class StartContainerRefinement : StaticTargetCommand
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
                // The key is stored as given, so a zero or negative value or a key for no existing
                // project passes through unchecked.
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
		/// Initialize has an empty body here, so calling it changes neither key.
		/// </summary>
		public override void Initialize()
		{

		}
		#endregion

	}

}
