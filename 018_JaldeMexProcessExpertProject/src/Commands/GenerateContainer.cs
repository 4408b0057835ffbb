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
    /// Defines the object structure for generating code for one container. 
    /// </summary>
    /// <remarks>
    /// <para>
    /// Inherits from non-repository command StaticTargetCommand. 
    /// </para>
    /// </remarks>
    /// <threadsafety static="true" instance="false"/>
    [DataContract(Name="GenerateContainer",Namespace="JaldeMex.ProcessExpert.Project.Commands")]
    public class GenerateContainer:StaticTargetCommand
    {
        /// <summary>
        /// Same fields as GenerateMultiContainers but for a single target. Keep the member names
        /// identical so the two can share handling.
        /// </summary>
        private bool _isautoassignment;
        private long _projectkey;
        private long _containerkey;

        #region Operation_Overrides
        /// <summary>
        /// IsAutoAssignment defaults to false, so assignment after generation runs only when it is
        /// requested.
        /// </summary>
        [DataMember(Name = "IsAutoAssignment")]
        public bool IsAutoAssignment
        {
            get { return _isautoassignment; }
            set { _isautoassignment = value; }
        }
        /// <summary>
        /// Gets/Sets ProjectKey.
        /// </summary>
        [DataMember(Name = "ProjectKey")]
        public long ProjectKey
        {
            // A missing ProjectKey deserializes as 0.
            get { return _projectkey; }
            set { _projectkey = value; }
        }
        /// <summary>
        /// Gets/Sets ContainerKey.
        /// </summary>
        [DataMember(Name = "ContainerKey")]
        public long ContainerKey
        {
            // A missing ContainerKey deserializes as 0.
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
