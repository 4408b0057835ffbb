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
    /// Reads import data from a file before the import itself runs.
    /// </summary>
    [DataContract(Name="GetProjectImportData",Namespace="JaldeMex.ProcessExpert.Project.Commands")]
    public class GetProjectImportData:StaticTargetCommand
    {
        private string _importfile;

        #region Operation_Overrides
        /// <summary>
        /// The file reference is sent as plain text, and no existence or format check is done here.
        /// </summary>
        [DataMember(Name="ImportFile")]
        public string ImportFile
        {
            get { return _importfile; }
            set { _importfile = value; }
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
