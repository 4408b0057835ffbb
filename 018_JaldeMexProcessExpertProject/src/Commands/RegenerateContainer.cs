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
    /// Defines the object structure for regenerate code for one container. 
    /// </summary>
    /// <remarks>
    /// <para>
    /// Inherits from non-repository command StaticTargetCommand. 
    /// </para>
    /// </remarks>
    /// <threadsafety static="true" instance="false"/>
    [DataContract(Name="RegenerateContainer",Namespace="JaldeMex.ProcessExpert.Project.Commands")]
    public class RegenerateContainer:StaticTargetCommand
    {
        /// <summary>
        /// Both keys deserialize as 0 when missing, and nothing in this type rejects 0.
        /// </summary>
        private long _projectkey;
        private long _containerkey;

        #region Operation_Overrides
        /// <summary>
        /// Gets/Sets ProjectKey.
        /// </summary>
        [DataMember(Name = "ProjectKey")]
        public long ProjectKey
        {
            get { return _projectkey; }
            set { _projectkey = value; }
        }
        /// <summary>
        /// Gets/Sets ContainerKey.
        /// </summary>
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
