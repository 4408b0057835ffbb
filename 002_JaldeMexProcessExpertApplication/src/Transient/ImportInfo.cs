/*
 * Extends ImportableObjectInfo with the path of the file actually used for the import.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Application.Transient
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Transient")]
    public class ImportInfo : JaldeMex.ProcessExpert.Core.DataObjects.ImportableObjectInfo
    {
        [DataMember]
        public string ActualFilepath
        {
            get;
            set;
        }
    }
}
