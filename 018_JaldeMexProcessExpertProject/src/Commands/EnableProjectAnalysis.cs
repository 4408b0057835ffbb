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
    /// A command that switches project analysis on or off for one target.
    /// </summary>
    [DataContract(Name="EnableProjectAnalysis",Namespace="JaldeMex.ProcessExpert.Project.Commands")]
    public class EnableProjectAnalysis:StaticTargetCommand
    {
        private bool _isenableanalysis;

        #region Operation_Overrides
        /// <summary>
        /// A missing value deserializes as false, which reads the same as a request to disable.
        /// </summary>
        [DataMember(Name = "IsEnableAnalysis")]
        public bool IsEnableAnalysis
        {
            get { return _isenableanalysis; }
            set { _isenableanalysis = value; }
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
