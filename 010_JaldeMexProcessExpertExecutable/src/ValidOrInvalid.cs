namespace JaldeMex.ProcessExpert.Executable
{
    /// <summary>
    /// Result of validation.
    /// </summary>
    public enum ValidOrInvalid
    {
        /// <summary>
        /// Used to indicate that the validation is successful.
        /// </summary>
        Valid = 0,

        /// <summary>
        /// Used to indicate that the topology instance is not valid.
        /// </summary>
        InvalidTopology = 1,

        /// <summary>
        /// Used to indicate that the project facet is not valid.
        /// </summary>
        InvalidProjectFacet = 2,

        /// <summary>
        /// Used to indicate that the validation is failed.
        /// </summary>
        Invalid = 3,
        /// <summary>
        /// Used to indicate that the project facet does not exist.
        /// </summary>
        ProjectFacetDoesNotExist = 4,
        /// <summary>
        /// Used to indicate that the topology instance does not exist.
        /// </summary>
        TopologyDoesNotExist = 5,

        /// <summary>
        /// Used to indicate that the mapping already exist but one of value is duplicate
        /// </summary>
        Duplicate = 6
    }
}
