using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.FoundationEssentials.DataContracts
{
    /// <summary>
    /// What a command or query returns to its caller.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.DataContracts")]
    [KnownType(nameof(KnownTypes))]
    public partial class Result
    {
        /// <summary>
        /// The commands, queries and results of the loaded assemblies, so that a derived one is known
        /// wherever this type is serialized.
        /// </summary>
        private static IEnumerable<Type> KnownTypes()
        {
            return KnownTypesProvider.GetKnownTypes(null);
        }

        [DataMember]
        public bool IsSuccess { get; set; }

        [DataMember]
        public string ReasonForFailure { get; set; }

        [DataMember]
        public bool CompletedWithWarnings { get; set; }

        /// <summary>How the job ended; the command service fills it in when the job left it unset.</summary>
        [DataMember]
        public ExecutionStatus ExecutionStatus { get; set; }
    }

    public enum ExecutionStatus
    {
        None,
        Success,
        Completed,
        Failure,
        Failed,
        Abort,
        Cancelled,
        UserCancelled
    }

    [DataContract(Name = "ResultObjectOf{0}{#}", Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.DataContracts")]
    public class ResultObject<T> : Result
    {
        [DataMember]
        public T Result { get; set; }
    }

    [DataContract(Name = "ResultObjectListOf{0}{#}", Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.DataContracts")]
    public class ResultObjectList<T> : Result
    {
        [DataMember]
        public List<T> Result { get; set; }
    }

    /// <summary>A result carrying a value (a flag, a number).</summary>
    [DataContract(Name = "ResultValueOf{0}{#}", Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.DataContracts")]
    public class ResultValue<T> : Result
    {
        [DataMember]
        public T Result { get; set; }
    }
}
