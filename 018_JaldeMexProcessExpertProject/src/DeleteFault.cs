/*
 * Data-contract fault type derived from ServerInternalFault with no members of its own; its
 * constructor only runs the base constructor.
 */
using FoundationEssentials = JaldeMex.ProcessExpert.FoundationEssentials;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Project
{
    [DataContract(Name = "DeleteFault", Namespace = "JaldeMex.ProcessExpert.Project")]
    public class DeleteFault : FoundationEssentials.FaultContracts.ServerInternalFault
    {
        public DeleteFault()
            :base()
        {

        }
    }
}
