/*
 * Data-contract subclass of ServerInternalFault with no extra members, whose constructor only
 * calls the base constructor.
 */
using FoundationEssentials = JaldeMex.ProcessExpert.FoundationEssentials;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Project
{
    [DataContract(Name = "GenerationFault", Namespace = "JaldeMex.ProcessExpert.Project")]
    public class GenerationFault : FoundationEssentials.FaultContracts.ServerInternalFault
    {
        public GenerationFault()
            :base()
        {

        }
    }
}
