/*
 * Makes the command that creates a supervision service. Create casts the command's Target to
 * ComputerHardware and passes a factory to that hardware's Create method, which builds a
 * SupervisionService from the hardware and the template identifier.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Topology.Commands;

namespace JaldeMex.ProcessExpert.Callenix.Topology.Commands
{
    [DataContract(Name = "CreateSupervisionService", Namespace = "JaldeMex.ProcessExpert.Callenix.Topology.Commands")]
    public class CreateSupervisionService : CreateServiceHandler
    {
        public override string HardwareFamilyValue => "Supervision";

        public override string UserCanceledMsg => "Create Supervision Service cancelled";

        public override JaldeMex.ProcessExpert.Topology.ServiceHandler Create()
        {
            // The explicit cast throws InvalidCastException when Target is not ComputerHardware.
            var target = (JaldeMex.ProcessExpert.Topology.ComputerHardware)Target;
            // The SupervisionService constructor uses the identifier as both Identifier and
            // DisplayName.
            return target.Create(hardware => new SupervisionService(hardware, TemplateInfo.Identifier));
        }
    }
}
