using System.Xml.Serialization;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Instantiation;
using PEApp = JaldeMex.ProcessExpert.Application;
using FoundationUtils = JaldeMex.ProcessExpert.FoundationEssentials.Utilities;
using JaldeMex.ProcessExpert.PesysExecution;

namespace JaldeMex.ProcessExpert.Project.Commands
{
    #region Command_Classes
    

    /// <summary>
    /// This command saves the list of expressions into the database.
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    [DataContract(Name="SaveExpressionCommand",Namespace="JaldeMex.ProcessExpert.Project.Commands")]
    public class SaveExpressionCommand:StaticTargetCommandWithArgs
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
    #endregion Command_Classes
}
