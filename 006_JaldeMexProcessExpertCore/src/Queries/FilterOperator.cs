using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Core.Queries
{
    /// <summary>
    /// Defines filter operator types
    /// </summary>
    [DataContract(Name = "FilterOperator", Namespace = "JaldeMex.ProcessExpert.Core.Queries")]
    public enum FilterOperator
    {
        /// <summary>
        /// The is equal to
        /// </summary>
        [EnumMember]
        IsEqualTo,
        /// <summary>
        /// The is not equal to
        /// </summary>
        [EnumMember]
        IsNotEqualTo,
        /// <summary>
        /// The is greater than
        /// </summary>
        [EnumMember]
        IsGreaterThan,
        /// <summary>
        /// The is greater than or equal to
        /// </summary>
        [EnumMember]
        IsGreaterThanOrEqualTo,
        /// <summary>
        /// The is less than
        /// </summary>
        [EnumMember]
        IsLessThan,
        /// <summary>
        /// The is less than or equal to
        /// </summary>
        [EnumMember]
        IsLessThanOrEqualTo,
        /// <summary>
        /// The starts with
        /// </summary>
        [EnumMember]
        StartsWith,
        /// <summary>
        /// The ends with
        /// </summary>
        [EnumMember]
        EndsWith,
        /// <summary>
        /// The contains
        /// </summary>
        [EnumMember]
        Contains,
        /// <summary>
        /// The does not contain
        /// </summary>
        [EnumMember]
        DoesNotContain,
        /// <summary>
        /// The is null
        /// </summary>
        [EnumMember]
        IsNull,
        /// <summary>
        /// The is not null
        /// </summary>
        [EnumMember]
        IsNotNull,
        /// <summary>
        /// The is contained in
        /// </summary>
        [EnumMember]
        IsContainedIn,
        /// <summary>
        /// The is not contained in
        /// </summary>
        [EnumMember]
        IsNotContainedIn,
        /// <summary>
        /// The is not empty
        /// </summary>
        [EnumMember]
        IsNotEmpty,
        /// <summary>
        /// The is empty
        /// </summary>
        [EnumMember]
        IsEmpty
    }
}
