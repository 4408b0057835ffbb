/*
 * Command data for an import: a string naming the import file and a NodeItem root, both
 * serialized, on top of StaticTargetCommand. It only stores these values, and its Initialize body
 * is empty.
 */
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
    [DataContract(Name="ImportProjects",Namespace="JaldeMex.ProcessExpert.Project.Commands")]
    public class ImportProjects:StaticTargetCommand
    {
        /// <summary>
        /// Stored exactly as given with no path or existence check; it is null when the sender
        /// omits it.
        /// </summary>
        private string _importfile;
        private NodeItem _rootnodeitem;

        #region Operation_Overrides
        [DataMember(Name="ImportFile")]
        public string ImportFile
        {
            get { return _importfile; }
            set { _importfile = value; }
        }
        /// <summary>
        /// The whole NodeItem value is serialized with the command, so its type must itself be
        /// serializable by the data contract serializer.
        /// </summary>
        [DataMember(Name="RootNodeItem")]
        public NodeItem RootNodeItem
        {
            get { return _rootnodeitem; }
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
