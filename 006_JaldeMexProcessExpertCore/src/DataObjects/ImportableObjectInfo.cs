using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.ObjectContracts;

namespace JaldeMex.ProcessExpert.Core.DataObjects
{
    // Keep ImportableObjectInfo class to allow import of contracts generated from WSDL: used for backward compatibility !
    [DataContract(Name = "ImportableObjectInfo", Namespace = "JaldeMex.ProcessExpert.Core.DataObjects")]
    public abstract class ImportableObjectInfo
    {
    }
}
