using System.Xml.Serialization;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.BaseObject;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using EssentialsUtils = JaldeMex.ProcessExpert.FoundationEssentials.Utilities;
using Pesys = JaldeMex.ProcessExpert.PesysExecution;
using PEApp = JaldeMex.ProcessExpert.Application;


namespace JaldeMex.ProcessExpert.Project.Commands
{
    /// <summary>
    /// Exports the projects found under the given root node.
    /// </summary>
    [DataContract(Name="ExportProjects",Namespace="JaldeMex.ProcessExpert.Project.Commands")]
    public class ExportProjects:StaticTargetCommand
    {
        private NodeItem _rootnodeitem;

        #region Operation_Overrides
        /// <summary>
        /// RootNodeItem chooses the subtree to export and may arrive null. The empty-root case is
        /// left to the handler.
        /// </summary>
        [DataMember(Name="RootNodeItem")]
        public NodeItem RootNodeItem
        {
            get { return _rootnodeitem ; }
            set { _rootnodeitem = value; }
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
}
