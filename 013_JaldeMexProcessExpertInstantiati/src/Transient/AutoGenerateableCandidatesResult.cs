namespace JaldeMex.ProcessExpert.Instantiation.Transient
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

    /// <summary>
    /// Data contract of AutoGenerate Able Candidates
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation.Transient")]
    public class AutoGenerateableCandidatesResult : Result
    {
        /// <summary>
        /// Gets or sets the list of AutoGenerateable Candidates
        /// </summary>
        [DataMember]
        public IList<long> AutoGenerateableCandidates { get; set; }

        /// <summary>
        /// Gets or sets LinkedCandidates
        /// </summary>
        [DataMember]
        public IList<long> LinkedCandidates { get; set; }
    }
}
