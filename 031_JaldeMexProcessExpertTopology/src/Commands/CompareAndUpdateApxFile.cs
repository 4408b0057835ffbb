/*
 * Asks the deployment service held in Target to compare and update an APX file for a hardware
 * address and engine operation, and returns the boolean answer as a successful result.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "To make it understandable , kept the Participant term")]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class CompareAndUpdateApxFile : StaticTargetCommand
    {
        [DataMember]
        public IEngine Engine
        {
            get;
            set;
        }

        [DataMember]
        public string HardwareAddress
        {
            get;
            set;
        }

        [DataMember]
        public string EngineOperation
        {
            get;
            set;
        }


        public override Result Execute()
        {

            // Target must implement IDeploymentService; any other target makes this cast throw.
            var result = ((IDeploymentService)Target).CompareAndUpdateApxFile(HardwareAddress , EngineOperation);

            // IsSuccess is true whenever the call returns, so a false Result is the service's own
            // answer, not a command failure.
            return new ResultValue<bool> { Result = result, IsSuccess = true };
        }

        public override bool CanExecute()
        {
            return true;
        }

        public override void Initialize()
        {
        }
    }
}
