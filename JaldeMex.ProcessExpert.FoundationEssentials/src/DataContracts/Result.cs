using System.Collections.Generic;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.FoundationEssentials.DataContracts
{
    /// <summary>
    /// What a command or query returns to its caller.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.DataContracts")]
    public class Result
    {
        [DataMember]
        public bool IsSuccess { get; set; }

        [DataMember]
        public string ReasonForFailure { get; set; }

        [DataMember]
        public bool CompletedWithWarnings { get; set; }
    }

    [DataContract(Name = "ResultObjectOf{0}", Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.DataContracts")]
    public class ResultObject<T> : Result
    {
        [DataMember]
        public T Result { get; set; }
    }

    [DataContract(Name = "ResultObjectListOf{0}", Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.DataContracts")]
    public class ResultObjectList<T> : Result
    {
        [DataMember]
        public List<T> Result { get; set; }
    }

    /// <summary>A result carrying a value (a flag, a number).</summary>
    [DataContract(Name = "ResultValueOf{0}", Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.DataContracts")]
    public class ResultValue<T> : Result
    {
        [DataMember]
        public T Result { get; set; }
    }
}
