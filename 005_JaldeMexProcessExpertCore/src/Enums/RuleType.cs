/*
 * Rules for IO definition fields and template elements, numbered implicitly from Optional, 0,
 * through Component, 11, then explicitly from Hidden, 12. Aliases map the template names for a
 * port's side onto Fired and Always.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Core.Enums
{
    /// <summary>
    /// This enumeration describes valid values for an IO definition field rule.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Enums")]
    public enum RuleType
    {
        /// <summary>
        /// binding relation with component rule. Optional rule implies that some optional field defined.
        /// The optional types are defined by the rule policy. Default is string/optional.
        /// the optional binding relation allows both, one or two ends of the binding to have the same attribute (tag or path)
        /// </summary>
        [EnumMember]
        Optional,

        /// <summary>
        /// Specifies that the binding relation with component rule is required.
        /// The required relations allow both, one or two ends of the binding to have the same attribute (tag or path).
        /// the rule policy specifies the matching attributes to be defined.
        /// </summary>
        [EnumMember]
        Required,

        /// <summary>
        /// Prohibit binding relation with component rule. Prohibit rule implies that only one of the
        /// binding ends has any non-null optional field If both binding, one end has at least one
        /// optional field and the other is null or not specified, error should be generated.
        /// the prohibited binding relations allows only one ends of the binding to have the attribute (tag or path).
        /// </summary>
        [EnumMember]
        Prohibited,

        // The templates' own rules: when an element shows or fires, and the sides of a rule table.
        [EnumMember]
        None,

        /// <summary>
        /// Always is 4 and Fired is 5; the side aliases below resolve to these two numbers.
        /// </summary>
        [EnumMember]
        Always,

        [EnumMember]
        Fired,

        [EnumMember]
        Defer,

        [EnumMember]
        Visible,

        [EnumMember]
        DefaultNO,

        /// <summary>
        /// A is 9 and B is 10 here, not the 0 and 1 of RoleType.A and RoleType.B.
        /// </summary>
        [EnumMember]
        A,

        [EnumMember]
        B,

        [EnumMember]
        Component,

        // A port's side as its LeftRight holds it: a left role's port is Fired, a right one's Always.
        Left = Fired,
        Right = Always,
        /// <summary>
        /// Set explicitly because the member before, Right, equals Always, 4; left implicit, Hidden
        /// would take 5 and equal Fired.
        /// </summary>
        [EnumMember]
        Hidden = 12,
        [EnumMember]
        ReadOnly = 13,
        // The template editor's names for a port's side.
        MAY = Right,
        /// <summary>
        /// MAY and INPUT map to Always, 4, while MUST_BE, OUTPUT, Input, SELECT and ToBlock map to
        /// Fired, 5, so INPUT and Input parse to different values.
        /// </summary>
        MUST_BE = Left,
        INPUT = Right,
        OUTPUT = Left,
        Input = Left,
        SELECT = Left,
        ToBlock = Left,
        ToEDBlock = Right,
        /// <summary>
        /// UserChecked is 14, following ReadOnly, 13.
        /// </summary>
        UserChecked = 14
    }
}
