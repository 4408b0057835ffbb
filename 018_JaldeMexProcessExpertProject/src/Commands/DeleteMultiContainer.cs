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
    /// A multi-target delete command that also names a single container.
    /// </summary>
    [DataContract(Name="DeleteMultiContainer",Namespace="JaldeMex.ProcessExpert.Project.Commands")]
    public class DeleteMultiContainer:StaticMultitargetCommand
    {
        private long _containerkey;

        #region Operation_Overrides
        /// <summary>
        /// A missing ContainerKey deserializes as 0, and this type does not reject it.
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
