/*
 * Defines template states as a data contract with nine EnumMember values, from NotApproved (0) to
 * Unlocked (8). Each alias serializes under the member that shares its value.
 */
using System;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization
{
    [DataContract(Name = "StateType", Namespace = "JaldeMex.ProcessExpert.Templatization")]
    public enum StateType
    {
        [EnumMember]
        NotApproved,
        [EnumMember]
        Approved,
        // The topology's names for an approved template.
        ApprovedForProduction = Approved,
        ApprovedForEngineering = Approved,
        /// <summary>
        /// Deprecated comes after ApprovedForEngineering (1), so it takes 2, and the following
        /// members count on to Unlocked (8).
        /// </summary>
        [EnumMember]
        Deprecated,
        [EnumMember]
        Obsolete,
        [EnumMember]
        Standard,
        [EnumMember]
        Active,
        [EnumMember]
        DeprecatedControlled,
        [EnumMember]
        Deferred,
        [EnumMember]
        Unlocked,
        Available = Approved,
        Draft = NotApproved,
        // The template editor's names for the states.
        New = NotApproved,
        Development = NotApproved,
        UnderDevelopment = NotApproved,
        Redacted = NotApproved,
        Closed = NotApproved,
        Released = Approved,
        Usable = Approved,
        OnlyUsable = Approved,
        Current = Active,
        /// <summary>
        /// Modified comes after Current (5), so it takes 6 and equals DeprecatedControlled.
        /// </summary>
        Modified
    }
}
