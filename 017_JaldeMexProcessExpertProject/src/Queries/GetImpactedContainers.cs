namespace JaldeMex.ProcessExpert.Project.Queries
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
    using JaldeMex.ProcessExpert.FoundationUtils;
    using JaldeMex.ProcessExpert.Project.Source.Helper;

    /// <summary>
    /// Represents query for getting impacted containers.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Queries")]
    public class GetImpactedContainers : QueryInfo
    {
        /// <summary>
        /// Gets or sets ModifiedInstances.
        /// </summary>
        [DataMember]
        public IList<long> ModifiedInstances { get; set; }

        /// <summary>
        /// Gets or sets OpenInstances.
        /// </summary>
        [DataMember]
        public IList<long> OpenInstances { get; set; }

        /// <summary>
        /// Gets or sets Deleted Instances.
        /// </summary>
        [DataMember]
        public IList<long> DeletedInstances { get; set; }

        /// <summary>
        /// Gets or sets linked instances
        /// </summary>
        [DataMember]
        public IList<long> LinkedInstances { get; set; }

        /// <summary>
        /// Executes the service.
        /// </summary>
        /// <returns>
        /// Result of the service.
        /// </returns>
        public override Result Execute()
        {
            // Containers for modified, open and linked instances come from one helper call;
            // deleted instances need their own lookup and are appended afterwards.
            IList<Container> impactedContainers = ProjectHelper.GetGeneratableContainers(
             this.ModifiedInstances,
             this.OpenInstances,
             this.LinkedInstances);

            // This appends to the list the helper returned, so that list must be modifiable.
            impactedContainers.AddRange(ProjectHelper.GetGeneratableContainersForDeletedInstances(this.DeletedInstances));

            // A container reached through more than one instance list appears once; for example
            // keys 5, 7, 5 become 5, 7.
            var result = impactedContainers.Select(c => c.Key).Distinct().ToList();

            return new ResultObject<List<long>>
            {
                IsSuccess = true,
                Result = result
            };
        }
    }
}
