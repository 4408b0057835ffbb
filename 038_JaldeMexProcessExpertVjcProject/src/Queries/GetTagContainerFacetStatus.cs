namespace JaldeMex.ProcessExpert.Vjc.Project.Queries
{
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

    /// <summary>Class for the tag container facet status query</summary>
    [DataContract(Namespace = @"JaldeMex.ProcessExpert.Vjc.Project.Queries")]
    public class GetTagContainerFacetStatus : QueryInfo
    { 
        /// <summary>
        /// Gets or sets TagContainer
        /// </summary>
        [DataMember]
        public TagContainer TagContainer { get; set; }

        /// <summary>Executes the query</summary>
        /// <returns>Execution result</returns>
        public override Result Execute()
        {
            TagContainer tagContainer = this.TagContainer;
            // True when any facet of the container is not in its generated state; TagContainer
            // must be set or this throws.
            bool result = tagContainer.IsAnyFacetNotInGenerationState;

            return new ResultValue<bool> { Result = result, IsSuccess = true };
        }
    }
}
