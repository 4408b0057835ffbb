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
    /// A command with no fields of its own. Everything it needs comes from the target that
    /// StaticTargetCommand carries.
    /// </summary>
    [DataContract(Name="GetProjectExportData",Namespace="JaldeMex.ProcessExpert.Project.Commands")]
    public class GetProjectExportData:StaticTargetCommand
    {
        #region Operation_Overrides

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
