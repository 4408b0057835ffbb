/*
 * Declares an abstract StaticTargetCommand whose serialized form carries ProjectKey and
 * ContainerKey under those data member names. Both setters store the value directly, without
 * validation or PropertyChanged, because this type is a command rather than an Entity. Each key is
 * zero until it is assigned or read from a message that contains it.
 */
using System;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.CommandCategories;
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
	[DataContract(Name = "SaveContainerRefinement", Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
	public abstract class SaveContainerRefinement : StaticTargetCommand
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
                // Zero, negative and unknown keys are stored as given, and no lookup of the
                // project happens here.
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
		/// Initialize does nothing, so the keys keep whatever values were assigned before it is
		/// called.
		/// </summary>
		public override void Initialize()
		{

		}
		#endregion

	}

}
