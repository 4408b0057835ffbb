/*
 * Command data for generating several containers in one call, derived from
 * StaticMultitargetCommand rather than the single-target base. It carries an auto-assignment flag,
 * a project key and a container key as serialized members, with no validation or behavior of its
 * own.
 */
using System.Xml.Serialization;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Instantiation;
using PEApp = JaldeMex.ProcessExpert.Application;
using FoundationUtils = JaldeMex.ProcessExpert.FoundationEssentials.Utilities;

namespace JaldeMex.ProcessExpert.Project.Commands
{
    #region Command_Classes
    
    /// <summary>
    /// The contract Name and Namespace, not the C# type name, identify this command on the wire, so
    /// changing them breaks existing senders and receivers.
    /// </summary>
    [DataContract(Name="GenerateMultiContainers",Namespace="JaldeMex.ProcessExpert.Project.Commands")]
    public class GenerateMultiContainers:StaticMultitargetCommand
    {
        private bool _isautoassignment;
        private long _projectkey;
        /// <summary>
        /// Holds one container key even though the command is multi-target; it arrives as 0 when
        /// not set.
        /// </summary>
        private long _containerkey;

        #region Operation_Overrides
        [DataMember(Name = "IsAutoAssignment")]
        public bool IsAutoAssignment
        {
            get { return _isautoassignment; }
            set { _isautoassignment = value; }
        }
        [DataMember(Name = "ProjectKey")]
        public long ProjectKey
        {
            get { return _projectkey; }
            set { _projectkey = value; }
        }
        [DataMember(Name = "ContainerKey")]
        public long ContainerKey
        {
            get { return _containerkey; }
            set { _containerkey = value; }
        }

        /// <summary>
        /// Initializes this instance.
        /// This inherited this.Initialize(), currently will do nothing for command objects
        /// It is required to call base.Initialize() from any derived class.
        /// </summary>
        public override void Initialize()
        {
        }
        #endregion Operation_Overrides
    }
    #endregion Command_Classes
}
