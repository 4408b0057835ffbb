/*
 * A fault contract on ServerInternalFault with no added members, told apart from others only by
 * its type.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;

namespace JaldeMex.ProcessExpert.Core.FaultContracts
{
    [DataContract(Name = "OpenSectionEditorFault", Namespace = "JaldeMex.ProcessExpert.Core.FaultContracts")]
    public class OpenSectionEditorFault : ServerInternalFault
    {
    }
}
