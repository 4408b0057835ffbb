/*
 * Serializable command result that adds validation results and two outcome flags, for analyze
 * errors and for other errors, to the base Result.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Project.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
    public class GenerationResult : Result
    {
        /// <summary>
        /// The list is created here and has a private setter, so callers add to it rather than
        /// replace it and it is never null after construction.
        /// </summary>
        public GenerationResult()
        {
            ValidationResults = new List<ValidationResult>();
        }

        [DataMember]
        public List<ValidationResult> ValidationResults { get; private set; }

        [DataMember]
        public bool CompletedWithAnalyzeErrors { get; set; }

        [DataMember]
        public bool CompletedWithErrors { get; set; }
    }
}
