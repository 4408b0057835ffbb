using System.Xml.Serialization;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.BaseObject;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using EssentialsUtils = JaldeMex.ProcessExpert.FoundationEssentials.Utilities;
using Pesys = JaldeMex.ProcessExpert.PesysExecution;


namespace JaldeMex.ProcessExpert.Project.Commands
{
    /// <summary>
    /// A single-target command that asks for automatic assignment.
    /// </summary>
    [DataContract(Name="AutoAssign",Namespace="JaldeMex.ProcessExpert.Project.Commands")]
    public class AutoAssign:StaticTargetCommand
    {
        private bool _autoassignfacets;

        #region Operation_Overrides
        /// <summary>
        /// When AutoAssignFacets is not sent it is false, so facets are assigned only on an
        /// explicit true.
        /// </summary>
        [DataMember(Name="AutoAssignFacets")]
        public bool AutoAssignFacets
        {
            get { return _autoassignfacets; }
            set { _autoassignfacets = value; }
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
