/*
 * Serializable static-target command that carries an engine, a hardware address and an engine
 * operation string. The three DataMember properties make up its whole wire payload.
 */
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [DataContract(Name = "CompareAndUpdateApxFile", Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class CompareAndUpdateApxFile: StaticTargetCommand
    {
         private IEngine _engine;

        /// <summary>
        /// IEngine is an interface, so its runtime type has to be registered as a known type for
        /// the data contract serializer.
        /// </summary>
        [DataMember(Name = "Engine")]
        public IEngine Engine
        {
            get { return _engine; }
            set { _engine = value; }
        }

        private string _hardwareaddress;
        
        [DataMember(Name = "HardwareAddress")]
        public string HardwareAddress
        {
            get { return _hardwareaddress; }
            set { _hardwareaddress = value; }
        }

        /// <summary>
        /// This is a free-form string: the class places no limit on which operations it may name,
        /// and it is null when not sent.
        /// </summary>
        private string _engineoperation;
        
        [DataMember(Name = "EngineOperation")]
        public string EngineOperation
        {
            get { return _engineoperation; }
            set { _engineoperation = value; }
        }

        public override void Initialize()
        {
        }
    }
}
