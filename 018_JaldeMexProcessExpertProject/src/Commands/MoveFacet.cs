using System.Xml.Serialization;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.BaseObject;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Project.Blocks;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Systems.Database;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Project.Container;
using EssentialsUtils = JaldeMex.ProcessExpert.FoundationEssentials.Utilities;
using Pesys = JaldeMex.ProcessExpert.PesysExecution;
using PEApp = JaldeMex.ProcessExpert.Application;

namespace JaldeMex.ProcessExpert.Project.Commands
{
    /// <summary>
    /// All of this command's input travels in the arguments that StaticTargetCommandWithArgs
    /// carries. It adds no data members of its own.
    /// </summary>
    [DataContract(Name="MoveFacet",Namespace="JaldeMex.ProcessExpert.Project.Commands")]
    public class MoveFacet:StaticTargetCommandWithArgs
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
