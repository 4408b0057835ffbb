/*
 * Static-target command that carries an engine and a service entity type string; the two data
 * members are its full payload.
 */
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [DataContract(Name = "GetRandomNumber", Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class GetRandomNumber: StaticTargetCommand
    {
        private IEngine _engine;

        /// <summary>
        /// The member has an interface type, so the concrete engine class must be a known type for
        /// serialization.
        /// </summary>
        [DataMember(Name = "Engine")]
        public IEngine Engine
        {
            get { return _engine; }
            set { _engine = value; }
        }

        private string _serviceentitytype;

        /// <summary>
        /// Free-form string, null when omitted; this class does no validation on it.
        /// </summary>
        [DataMember(Name = "ServiceEntityType")]
        public string ServiceEntityType
        {
            get { return _serviceentitytype; }
            set { _serviceentitytype = value; }
        }

        public override void Initialize()
        {
        }
    }
}
