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
    /// A single-target command that asks for automatic generation.
    /// </summary>
    [DataContract(Name="AutoGenerate",Namespace="JaldeMex.ProcessExpert.Project.Commands")]
    public class AutoGenerate:StaticTargetCommand
    {
        private bool _autogeneratecontainers;

        /// <summary>
        /// When AutoGenerateContainers is not sent it is false, so containers are generated only on
        /// an explicit true.
        /// </summary>
        [DataMember(Name="AutoGenerateContainers")]
        public bool AutoGenerateContainers
        {
            get { return _autogeneratecontainers; }
            set { _autogeneratecontainers = value; }
        }

        /// <summary>
        /// Initializes this instance.
        /// This inherited this.Initialize(), currently will do nothing for command objects
        /// It is required to call base.Initialize() from any derived class.
        /// </summary>
        public override void Initialize()
        {
        }
    }
}
