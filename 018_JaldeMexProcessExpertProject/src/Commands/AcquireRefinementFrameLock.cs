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
    /// A command that targets a single static target, with a free-text purpose attached.
    /// </summary>
    [DataContract(Name="AcquireRefinementFrameLock",Namespace="JaldeMex.ProcessExpert.Project.Commands")]
    public class AcquireRefinementFrameLock:StaticTargetCommand
    {
        private string _purpose;

        #region Operation_Overrides
        /// <summary>
        /// Purpose is not checked here and may be null.
        /// </summary>
        [DataMember(Name = "Purpose")]
        public string Purpose
        {
            get { return _purpose; }
            set { _purpose = value; }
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
