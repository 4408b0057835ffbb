namespace JaldeMex.ProcessExpert.Vjc.Project.Queries
{
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
    using JaldeMex.ProcessExpert.Project;

    /// <summary>
    /// Initializes a new instance of the <see cref="GetValidatedIdentifier" /> class
    /// </summary>
    [DataContract(Namespace = @"JaldeMex.ProcessExpert.Vjc.Project.Queries")]
    public class GetValidatedIdentifier : QueryInfo
    {
        /// <summary>Gets or sets the VjcProject</summary>
        [DataMember]
        public VjcProject VjcProject { get; set; }

        /// <summary>Gets or sets the SelectedPath</summary>
        [DataMember]
        public string SelectedPath { get; set; }

        /// <summary>
        /// Execute the query
        /// </summary>
        /// <returns>Result</returns>
        public override Result Execute()
        {
            // The target's string form is used as the container name checked against the project
            // and selected path.
            var containerName = this.Target.ToString();
            // The validation outcome is carried inside the result, so the query itself always
            // reports success.
            ValidatedIdentifierInformation result = Cluster.IsValidContainerInfo(this.VjcProject, containerName, this.SelectedPath);
            return new ResultObject<ValidatedIdentifierInformation> { Result = result, IsSuccess = true };
        }
    }
}
