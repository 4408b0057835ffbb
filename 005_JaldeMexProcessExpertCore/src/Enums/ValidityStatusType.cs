/*
 * Validity states of an item, with Default, 0, as the valid state and many aliases for names other
 * parts use.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Core.Enums
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Enums")]
    public enum ValidityStatusType
    {
        [EnumMember]
        Default,

        [EnumMember]
        Error,

        [EnumMember]
        Warning,

        // A project whose validity is not reckoned; a container whose children are invalid.
        [EnumMember]
        NotApplicable,

        [EnumMember]
        InvalidByChildren,

        // Other names the parts give the same states.
        None = Default,
        Normal = Default,
        Valid = Default,
        ERROR = Error,
        WARNING = Warning,

        // The supervision project's states of a validated item.
        [EnumMember]
        IsValidadted = 5,

        /// <summary>
        /// IsValidadted, OutOfDate and Undefined are numbered 5, 6 and 7 explicitly; left implicit,
        /// IsValidadted would follow WARNING, 2, and take 3, the value of NotApplicable.
        /// </summary>
        [EnumMember]
        OutOfDate = 6,

        [EnumMember]
        Undefined = 7,
        /// <summary>
        /// ErrorFree, OK, Valid, Normal and None all equal Default, 0.
        /// </summary>
        ErrorFree = Default,
        OK = Default,
        HasError = Error,
        HasWarning = Warning
    }
}
