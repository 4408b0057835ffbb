/*
 * Generates a random number from the secured service of the requested type on the given engine.
 * Execute filters the engine's service handlers to secured ones, takes the first whose service
 * type matches, locks it when it is a service handler, and returns the generated value in a string
 * result.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class GetRandomNumber : StaticTargetCommand
    {
        [DataMember]
        public IEngine Engine { get; set; }

        [DataMember]
        public string ServiceEntityType { get; set; }

        public override Result Execute()
        {
            List<ISecuredServiceHandler> securedServices = Engine.ServiceHandlers.OfType<ISecuredServiceHandler>().ToList();
            string randomNumberGenerated = string.Empty;
            if(securedServices != null && securedServices.Count > 0)
            {
               // Only the first match counts; with secured services present but no match, the
               // result carries an empty string.
               var serviceEntity = securedServices.FirstOrDefault(x => x.ServiceType == ServiceEntityType);
               var item = serviceEntity as ServiceHandler;
               if (item != null)
               {
                   // The lock applies only when the match is also a ServiceHandler; a match of
                   // another type still generates without a lock.
                   item.LockForModification(item.Identifier, "Forgot Password", isMultipleLock:true);
               }
                if (serviceEntity != null)
                {
                     randomNumberGenerated = serviceEntity.GenerateRandomNumber();
                }
                return new ResultObject<string>() { Result = randomNumberGenerated };
            }
            return new ResultObject<string>();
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
