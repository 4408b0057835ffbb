/*
 * Asks the target system to handle a forgotten offline security password and lets the system fill
 * in a string result.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;


namespace JaldeMex.ProcessExpert.Systems.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems.Commands")]
    public class ForgotOfflineSecurityPassword : StaticTargetCommand
    {
        public override bool CanExecute()
        {
            return true;
        }

        public override Result Execute()
        {
            // The result starts as a failure, so a target that is not a PeSystem yields IsSuccess
            // false with nothing else changed.
            ResultObject<string> result = new ResultObject<string>() { IsSuccess = false };

            var system = Target as PeSystem;


            if (system != null)
            {
                system.ForgotOfflinePassword(result);
            }

            return result;
        }

        public override void Initialize()
        {
            // Do nothing here.
        }
    
    }

}
