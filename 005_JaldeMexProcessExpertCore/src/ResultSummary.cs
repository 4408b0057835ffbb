/*
 * Serializable data contract that reports an outcome as a message plus whether it completed with
 * warnings.
 */
namespace JaldeMex.ProcessExpert.Core
{
    using System.Runtime.Serialization;

    [DataContract(Name = "ResultSummary", Namespace = "JaldeMex.ProcessExpert.Core")]
    public class ResultSummary
    {
        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public bool CompletedWithWarnings { get; set; }
    }
}
