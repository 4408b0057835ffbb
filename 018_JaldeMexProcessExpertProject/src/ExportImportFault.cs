/*
 * Serializable fault derived from ServerInternalFault that adds no data; the parameterless
 * constructor just defers to the base class.
 */
using FoundationEssentials = JaldeMex.ProcessExpert.FoundationEssentials;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Project
{
    [DataContract(Name = "ExportImportFault", Namespace = "JaldeMex.ProcessExpert.Project")]
    public class ExportImportFault : FoundationEssentials.FaultContracts.ServerInternalFault
    {
        public ExportImportFault()
            :base()
        {

        }
    }
}
