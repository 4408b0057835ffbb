/*
 * Comparison operators a filter condition can apply, declared as a data contract enum so each
 * value marked EnumMember is serialized by name under the Core.Queries contract namespace.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Core.Queries
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Queries")]
    public enum FilterOperator
    {
        /// <summary>
        /// Values are implicit integers from zero in declaration order (IsEqualTo = 0 through
        /// IsEmpty = 15), so inserting a member renumbers every member after it.
        /// </summary>
        [EnumMember]
        IsEqualTo,

        [EnumMember]
        IsNotEqualTo,

        [EnumMember]
        IsGreaterThan,

        [EnumMember]
        IsGreaterThanOrEqualTo,

        [EnumMember]
        IsLessThan,

        [EnumMember]
        IsLessThanOrEqualTo,

        [EnumMember]
        StartsWith,

        [EnumMember]
        EndsWith,

        [EnumMember]
        Contains,

        [EnumMember]
        DoesNotContain,

        [EnumMember]
        IsNull,

        [EnumMember]
        IsNotNull,

        [EnumMember]
        IsContainedIn,

        [EnumMember]
        IsNotContainedIn,

        [EnumMember]
        IsNotEmpty,

        [EnumMember]
        IsEmpty
    }
}
