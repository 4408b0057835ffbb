/*
 * Data-contract fault class derived from ServerInternalFault that declares no members; its
 * constructor simply runs the base constructor.
 */
using FoundationEssentials = JaldeMex.ProcessExpert.FoundationEssentials;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Project
{
    [DataContract(Name = "SaveRefineFault", Namespace = "JaldeMex.ProcessExpert.Project")]
    public class SaveRefineFault : FoundationEssentials.FaultContracts.ServerInternalFault
    {
        public SaveRefineFault()
            :base()
        {

        }
    }
}
